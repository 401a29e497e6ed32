namespace Dalnoro.App.Fight
{
	using System.Collections.Generic;

	/// <summary>The log of a fight: its units and pets (each on a cell), the entries before the rounds and those of the rounds.</summary>
	public class FightLogInfo
	{
		public List<FightUnitInfo> fightUnitList;
		public List<FightUnitInfo> fightPetList;
		public List<BaseFightInfo> startInfoList;
		public List<BaseFightInfo> fightRoundList;

		/// <summary>The unit or pet on the cell, or null.</summary>
		public FightUnitInfo GetUnit(byte cellIndex)
		{
			foreach (List<FightUnitInfo> list in new[] { fightUnitList, fightPetList })
			{
				FightUnitInfo unit = list != null ? list.Find(u => u.cellIndex == cellIndex) : null;
				if (unit != null)
				{
					return unit;
				}
			}
			return null;
		}
	}
}
