/*
 * Extends fight statistics by replacing FightStatisticsHandler's Calculation and Clear.
 * Calculation makes an entry for every unit and pet cell, tags each entry with its handler, marks
 * heroes that died and clears the mark when a later heal reaches them, then runs the handler's own
 * counting. Clear saves a handler holding the fight's log and side maps into lastList before the
 * handler's own Clear resets it, and AddOther adds a handler for another log; GetOtherHandler and
 * GetOtherStatistics find them by log. Die flags live in each HeroInfo's passHotData.
 */
using System.Collections.Generic;
using Dalnoro.App.Fight;
using Dalnoro.App.HotswapClasses;
using Dalnoro.App.Property;
using System;

namespace Dalnoro.Hotfix
{
    [wxb.ReplaceType(typeof(FightStatisticsHandler))]
    [wxb.AutoInitAndRelease]
    class HotFightStatisticsHandler
    {
        private static wxb.Hotfix __Hotfix_Calculation;
        private static wxb.Hotfix __Hotfix_Clear;
        /// <summary>
        /// Before each add, one entry is dropped from the front only when more than MaxNum are
        /// held, so lastList keeps at most 11 handlers, oldest first.
        /// </summary>
        static int MaxNum = 10;
		public static List<FightStatisticsHandler> lastList = new List<FightStatisticsHandler>();
		/// <summary>
		/// Runs only before the log is counted; it walks the start infos and then the rounds in
		/// order, since a heal only clears a death seen earlier.
		/// </summary>
		public static void HotfixCalculationHeroDie(FightStatisticsHandler handler) {
			if (!handler.isCalculationStatistics && handler.fightLogInfo != null && handler.fightLogInfo.fightRoundList != null) {
                for (int i = 0; i < handler.fightLogInfo.startInfoList.Count; i++) {
					HotfixFightDieInfo(handler, handler.fightLogInfo.startInfoList[i]);
				}
				for (int i = 0; i < handler.fightLogInfo.fightRoundList.Count; i++) {
					HotfixFightDieInfo(handler, handler.fightLogInfo.fightRoundList[i]);
				}
			}
		}

		/// <summary>
		/// Cells seen dying and not healed since, within one walk; Calculation empties it before
		/// and after.
		/// </summary>
		public static Dictionary<int, bool> heroDieDict = new Dictionary<int, bool>();
		static void HotfixFightDieInfo(FightStatisticsHandler handler, BaseFightInfo baseFightInfo) {
			if (baseFightInfo != null) {
				if (baseFightInfo is FightDieInfo) {
					FightDieInfo fightDieInfo = baseFightInfo as FightDieInfo;
					// With isGet false the cell's statistics are created when missing.
					UnitFightStatistics unitFightStatistics = HotfixGetUnitFightStatistics(handler, fightDieInfo.cellIndex, false);
					if (unitFightStatistics != null) {
						FightUnitInfo fightUnitInfo = unitFightStatistics.heroInfo;
						if (fightUnitInfo != null && fightUnitInfo.heroInfo != null)
						{
							fightUnitInfo.heroInfo.SetHeroFightDie(true);
							heroDieDict[fightDieInfo.cellIndex] = true;
						}
					}
				} else if (baseFightInfo is FightHpChangeInfo) {
					FightHpChangeInfo fightHpChangeInfo = baseFightInfo as FightHpChangeInfo;
					// A positive hp change on a cell in heroDieDict clears the flag and the entry:
					// a death at cell 3 then +50 hp at cell 3 leaves the hero not dead, while a
					// death alone leaves it dead.
					if (fightHpChangeInfo.hpChange > 0 && heroDieDict.ContainsKey(fightHpChangeInfo.cellIndex)) {
						UnitFightStatistics unitFightStatistics = HotfixGetUnitFightStatistics(handler, fightHpChangeInfo.cellIndex, false);
						if (unitFightStatistics != null) {
							FightUnitInfo fightUnitInfo = unitFightStatistics.heroInfo;
							if (fightUnitInfo != null && fightUnitInfo.heroInfo != null) {
								fightUnitInfo.heroInfo.SetHeroFightDie(false);
							}
						}
						heroDieDict.Remove(fightHpChangeInfo.cellIndex);
					}
				}
				// Sub-infos are walked after their parent, depth first.
				if (baseFightInfo.subList != null) {
					for (int i = 0; i < baseFightInfo.subList.Count; i++)
					{
						HotfixFightDieInfo(handler, baseFightInfo.subList[i]);
					}
				}
			}
		}

		[wxb.ReplaceFunction]
		public static void Calculation(FightStatisticsHandler handler) {
			try {
				heroDieDict.Clear();
				if (!handler.isCalculationStatistics && handler.fightLogInfo != null) {
					// Pre-creating entries for every unit and pet cell gives statistics even to
					// units with no hp change.
					if (handler.fightLogInfo.fightUnitList != null) {
						for (int i = 0; i < handler.fightLogInfo.fightUnitList.Count; i++) {
							HotfixGetUnitFightStatistics(handler, handler.fightLogInfo.fightUnitList[i].cellIndex, false);
						}
					}
					if (handler.fightLogInfo.fightPetList != null) {
						for (int i = 0; i < handler.fightLogInfo.fightPetList.Count; i++) {
							HotfixGetUnitFightStatistics(handler, handler.fightLogInfo.fightPetList[i].cellIndex, false);
						}
					}
				}
				// Every entry, old or new, gets its handler under Handler in emptyHotObject and
				// _isGetInfo reset to false.
				Dictionary<string, Dictionary<byte, UnitFightStatistics>> tagMap = ClassPrivateTool.GetPrivateField(handler, "_tagMap") as Dictionary<string, Dictionary<byte, UnitFightStatistics>>;
				foreach (KeyValuePair<string, Dictionary<byte, UnitFightStatistics>> tagPair in tagMap) {
					foreach (KeyValuePair<byte, UnitFightStatistics> unitPair in tagPair.Value) {
						if (unitPair.Value.emptyHotObject == null)
						{
							unitPair.Value.emptyHotObject = new Dictionary<string, object>();
						}
						unitPair.Value.emptyHotObject["Handler"] = handler;
						//使从新获取heroInfo
						ClassPrivateTool.SetPrivateField(unitPair.Value, "_isGetInfo", false);
					}
				}

				// Runs before the handler's own Calculation, which sets isCalculationStatistics
				// and would stop this walk.
				HotfixCalculationHeroDie(handler);
				heroDieDict.Clear();
			} catch {}
			
			// An exception in the steps above is swallowed, so the handler's own counting still
			// runs.
			__Hotfix_Calculation.Invoke(handler);
		}
		[wxb.ReplaceFunction]
		public static void Clear(FightStatisticsHandler handler) {
			if (handler.fightLogInfo != null) {
				if (lastList.Count > MaxNum) {
					lastList.RemoveAt(0);
				}
				// The snapshot shares the per-side maps rather than copies; the handler's own
				// Clear then gives the handler a new _tagMap, leaving those maps to the snapshot.
				FightStatisticsHandler newHandler = new FightStatisticsHandler();
				newHandler.fightLogInfo = handler.fightLogInfo;
				newHandler.isCalculationStatistics = handler.isCalculationStatistics;

				Dictionary<string, Dictionary<byte, UnitFightStatistics>> tagMap = ClassPrivateTool.GetPrivateField(handler, "_tagMap") as Dictionary<string, Dictionary<byte, UnitFightStatistics>>;
				Dictionary<string, Dictionary<byte, UnitFightStatistics>> newTagMap = ClassPrivateTool.GetPrivateField(newHandler, "_tagMap") as Dictionary<string, Dictionary<byte, UnitFightStatistics>>;
				foreach (KeyValuePair<string, Dictionary<byte, UnitFightStatistics>> tagPair in tagMap) {
					newTagMap[tagPair.Key] = tagPair.Value;
				}
				lastList.Add(newHandler);
			}
			__Hotfix_Clear.Invoke(handler);
		}
		/// <summary>
		/// Registers a not yet calculated handler for a log; GetOtherStatistics does not itself run
		/// Calculation on it.
		/// </summary>
		public static void AddOther(FightLogInfo fightLogInfo) {
			if (fightLogInfo != null) {
				if (lastList.Count > MaxNum) {
					lastList.RemoveAt(0);
				}
				FightStatisticsHandler newHandler = new FightStatisticsHandler();
				newHandler.fightLogInfo = fightLogInfo;
				newHandler.isCalculationStatistics = false;
				lastList.Add(newHandler);
			}
		}
		/// <summary>
		/// Calls the handler's private GetUnitFightStatistics by reflection.
		/// </summary>
		static UnitFightStatistics HotfixGetUnitFightStatistics(FightStatisticsHandler handler, byte cellIndex, bool isGet) {
			return ClassPrivateTool.CallPrivateMethod(handler, "GetUnitFightStatistics", new object[] { cellIndex, isGet }) as UnitFightStatistics;
		}
		public static Dictionary<byte, UnitFightStatistics> GetOtherStatistics(String tag, FightLogInfo fightLogInfo) {
			FightStatisticsHandler handler = GetOtherHandler (fightLogInfo);
			if (handler != null) {
				return handler.GetUnitFightStatistics(tag);
			}
			return new Dictionary<byte, UnitFightStatistics>();
		}

		/// <summary>
		/// Returns the first, so oldest, entry whose fightLogInfo == the given log, or null.
		/// </summary>
		public static FightStatisticsHandler GetOtherHandler(FightLogInfo fightLogInfo) {
			for (int i = 0; i < lastList.Count; i++) {
				if (lastList[i].fightLogInfo == fightLogInfo) {
					return lastList[i];
				}
			}
			return null;
		}
	}

	public static class HotFightStatisticsHandlerUtil {
		public static void SetHeroFightDie(this HeroInfo heroInfo, bool isDie) {
			// GetHeroFightDie is true only for a stored "1".
			heroInfo.passHotData["HeroFightDie"] = isDie ? "1" : string.Empty;
		}
		public static bool GetHeroFightDie(this HeroInfo heroInfo) {
			string heroFightDie;
			return heroInfo.passHotData.TryGetValue("HeroFightDie", out heroFightDie) && heroFightDie == "1";
		}
	}
}
