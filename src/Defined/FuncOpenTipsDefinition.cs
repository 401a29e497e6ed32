namespace Dalnoro.Defined
{
	/// <summary>A function's record in the FuncOpenTips table: the player level that opens it.</summary>
	public class FuncOpenTipsDefinition
	{
		public uint id;
		/// <summary>True when the function shows before it opens.</summary>
		public bool isVisible;
		public int openLevel;
	}
}
