namespace Dalnoro.Defined
{
	/// <summary>An entry of a gem-swap activity: its tab's name and the currency it costs.</summary>
	public class ActivityGemReplaceDefinition : ActivityChildDefinition
	{
		public string name;
		public uint costId;
	}
}
