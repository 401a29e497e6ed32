namespace Dalnoro.App.Fight
{
	using System.Collections.Generic;
	using System.Reflection;

	/// <summary>
	/// The statistics of a fight, worked out from its log: a UnitFightStatistics a cell, kept by the
	/// tag of the cell's side ("Attack" for cells below DefendCellStart, "Defend" for the others).
	/// </summary>
	public class FightStatisticsHandler
	{
		public const byte DefendCellStart = 10;

		public FightLogInfo fightLogInfo;
		/// <summary>True once the log has been worked out.</summary>
		public bool isCalculationStatistics;

		Dictionary<string, Dictionary<byte, UnitFightStatistics>> _tagMap = new Dictionary<string, Dictionary<byte, UnitFightStatistics>>();

		/// <summary>Works out the statistics of the log once.</summary>
		public void Calculation()
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result))
			{
				return;
			}
			if (isCalculationStatistics || fightLogInfo == null)
			{
				return;
			}
			foreach (List<BaseFightInfo> list in new[] { fightLogInfo.startInfoList, fightLogInfo.fightRoundList })
			{
				foreach (BaseFightInfo info in list ?? new List<BaseFightInfo>())
				{
					Count(info);
				}
			}
			isCalculationStatistics = true;
		}

		void Count(BaseFightInfo info)
		{
			FightHpChangeInfo hp = info as FightHpChangeInfo;
			if (hp != null)
			{
				UnitFightStatistics statistics = GetUnitFightStatistics(hp.cellIndex, false);
				if (hp.hpChange > 0)
				{
					statistics.heal += hp.hpChange;
				}
				else
				{
					statistics.hurt -= hp.hpChange;
				}
			}
			foreach (BaseFightInfo sub in info.subList ?? new List<BaseFightInfo>())
			{
				Count(sub);
			}
		}

		/// <summary>Drops the log and its statistics, for the next fight.</summary>
		public void Clear()
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result))
			{
				return;
			}
			fightLogInfo = null;
			isCalculationStatistics = false;
			_tagMap = new Dictionary<string, Dictionary<byte, UnitFightStatistics>>();
		}

		/// <summary>The statistics of a side's cells by their index; empty for a side without any.</summary>
		public Dictionary<byte, UnitFightStatistics> GetUnitFightStatistics(string tag)
		{
			Dictionary<byte, UnitFightStatistics> map;
			return _tagMap.TryGetValue(tag, out map) ? map : new Dictionary<byte, UnitFightStatistics>();
		}

		// The cell's statistics; when it has none, a new one unless isGet (then null).
		UnitFightStatistics GetUnitFightStatistics(byte cellIndex, bool isGet)
		{
			string tag = cellIndex < DefendCellStart ? "Attack" : "Defend";
			Dictionary<byte, UnitFightStatistics> map;
			if (!_tagMap.TryGetValue(tag, out map))
			{
				map = _tagMap[tag] = new Dictionary<byte, UnitFightStatistics>();
			}
			UnitFightStatistics statistics;
			if (!map.TryGetValue(cellIndex, out statistics) && !isGet)
			{
				statistics = map[cellIndex] = new UnitFightStatistics(fightLogInfo, cellIndex);
			}
			return statistics;
		}
	}
}
