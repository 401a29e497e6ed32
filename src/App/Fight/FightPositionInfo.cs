namespace Dalnoro.App.Fight
{
	/// <summary>A hero's place in a saved formation.</summary>
	public class FightPositionInfo
	{
		public ulong uid;
		public uint unitId;
	}
}
