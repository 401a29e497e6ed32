namespace Dalnoro.App.Fight
{
	/// <summary>A hero's place in a saved formation.</summary>
	public class FightPositionInfo
	{
		public uint uid;
		public uint unitId;
		/// <summary>The fight cell the place stands for (UnitFightPlace).</summary>
		public int cellIndex;
	}
}
