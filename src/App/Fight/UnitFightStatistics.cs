namespace Dalnoro.App.Fight
{
	using System.Collections.Generic;

	/// <summary>What a unit of a fight did: the hurt it took and the heal it got.</summary>
	public class UnitFightStatistics
	{
		public readonly byte cellIndex;
		public long hurt;
		public long heal;
		/// <summary>Objects that the hotfix code passes along.</summary>
		public Dictionary<string, object> emptyHotObject;

		readonly FightLogInfo _log;
		FightUnitInfo _unit;
		bool _isGetInfo;

		public UnitFightStatistics(FightLogInfo log, byte cellIndex)
		{
			_log = log;
			this.cellIndex = cellIndex;
		}

		/// <summary>The unit on the cell, taken from the log the first time it is read.</summary>
		public FightUnitInfo heroInfo
		{
			get
			{
				if (!_isGetInfo)
				{
					_unit = _log.GetUnit(cellIndex);
					_isGetInfo = true;
				}
				return _unit;
			}
		}
	}
}
