namespace Dalnoro.App.Fight
{
	using System.Collections;
	using System.Collections.Generic;
	using Dalnoro.App.Net;
	using Dalnoro.App.Pet;
	using Dalnoro.App.Prefs;
	using Dalnoro.App.UI;
	using Dalnoro.App.Unit;
	using Qingame.Sproto;
	using Qingame.Utils;
	using UnityEngine;

	/// <summary>The line-up being set, the saved formations, and the fights: their scene, statistics and logs.</summary>
	public static class FightManager
	{
		public static readonly FightSettingHandler fightSetting = new FightSettingHandler();
		public static readonly FormationHandler formationHandler = new FormationHandler();
		/// <summary>The FightParam of the fight about to start.</summary>
		public static FightParam tempFightParam;
		public static readonly FightSubSceneHandler fightSubSceneHandler = new FightSubSceneHandler();
		public static readonly FightStatisticsHandler fightStatisticsHandler = new FightStatisticsHandler();
		/// <summary>The logs of the fights played since login, oldest first.</summary>
		public static readonly List<FightLogInfo> fightLogs = new List<FightLogInfo>();

		public static void OnLogin(SpObject reply)
		{
			formationHandler.OnLogin(reply);
			fightLogs.Clear();
			tempFightParam = null;
		}

		/// <summary>
		/// Fights the param's fight way on the server and plays the reply in one go: its units on the
		/// scene, then the statistics screen over the fight. The choice to skip the way's fights is kept.
		/// </summary>
		public static void StartFight(FightParam param)
		{
			tempFightParam = param;
			PrefsManager.SetFightFuncSkip(param.SkipSaveType(), param.isSkipFight);
			SpObject args = new SpObject();
			args.Insert("fightWayType", param.fightWayType);
			NetManager.Send("fight", args, reply =>
			{
				if (reply["errorCode"].AsInt() != 0)
				{
					Debug.LogError("FightManager: no fight for the fight way " + param.fightWayType);
					return;
				}
				PlayFight(param, reply);
			});
		}

		static void PlayFight(FightParam param, SpObject reply)
		{
			FightLogInfo log = new FightLogInfo { fightUnitList = new List<FightUnitInfo>(), fightPetList = new List<FightUnitInfo>(), startInfoList = new List<BaseFightInfo>(), fightRoundList = new List<BaseFightInfo>() };
			List<FightUnitMobile> fighters = new List<FightUnitMobile>();
			for (int i = 0; i < reply["units"].Count; i++)
			{
				log.fightUnitList.Add(FightUnitInfo.CreateFromProto(reply["units"][i]));
			}
			for (int i = 0; i < reply["records"].Count; i++)
			{
				log.fightUnitList.Add(FightUnitInfo.CreateFromTable(JsonUtil.jsonDecode(reply["records"][i].AsString()) as Hashtable));
			}
			foreach (FightUnitInfo unit in log.fightUnitList)
			{
				fighters.Add(new FightUnitMobile { skinId = unit.skinId, cellIndex = unit.cellIndex });
			}
			for (int i = 0; i < reply["pets"].Count; i++)
			{
				SpObject pet = reply["pets"][i];
				FightUnitInfo unit = FightUnitInfo.CreateFromProto(pet);
				log.fightPetList.Add(unit);
				fighters.Add(new FightPetMobile { skinId = unit.skinId, cellIndex = unit.cellIndex, petInfo = new PetInfo { uid = (ulong)pet["uid"].AsLong(), petId = pet["petId"].AsUInt(), showId = pet["showId"].AsUInt() } });
			}
			for (int i = 0; i < reply["log"].Count; i++)
			{
				log.fightRoundList.Add(LogEntry(reply["log"][i]));
			}
			fightLogs.Add(log);
			if (!fightSubSceneHandler.fightScene)
			{
				fightSubSceneHandler.fightScene = new GameObject("FightScene").AddComponent<FightScene>();
			}
			fightSubSceneHandler.fightScene.SetFighters(fighters);
			fightSubSceneHandler.Show(param);
			// The fight's end: its statistics, on a screen over the fight.
			fightStatisticsHandler.Clear();
			fightStatisticsHandler.fightLogInfo = log;
			fightStatisticsHandler.Calculation();
			fightSubSceneHandler.Hide();
			UIManager.ShowModule("FightStatisticsPanel");
		}

		// A log entry of the reply ("hp" a hp change, "die" a death, else an action or a round) with the entries it leads to.
		static BaseFightInfo LogEntry(SpObject entry)
		{
			string kind = entry["kind"].AsString();
			BaseFightInfo info = kind == "hp" ? new FightHpChangeInfo { hpChange = entry["hp"].AsInt() } : kind == "die" ? new FightDieInfo() : new BaseFightInfo();
			info.cellIndex = (byte)entry["cellIndex"].AsInt();
			SpObject sub = entry["sub"];
			if (sub != null)
			{
				info.subList = new List<BaseFightInfo>();
				for (int i = 0; i < sub.Count; i++)
				{
					info.subList.Add(LogEntry(sub[i]));
				}
			}
			return info;
		}
	}
}
