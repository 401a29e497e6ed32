namespace Dalnoro.App.Fight
{
	using System.Collections.Generic;

	/// <summary>A saved formation of a fight way: its heroes in place order, and its pet.</summary>
	public class FightSettingInfo
	{
		public int fightWayType;
		public List<FightPositionInfo> list = new List<FightPositionInfo>();
		public ulong petUid;
		/// <summary>The pet as a place, where a screen keeps it so (a throne arena team).</summary>
		public List<FightPositionInfo> petList = new List<FightPositionInfo>();
	}
}
