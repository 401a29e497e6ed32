namespace Dalnoro.App.Fight
{
	using System.Collections.Generic;
	using System.Linq;
	using Dalnoro.App.UI;
	using Dalnoro.Defined;
	using Dalnoro.Hotfix;
	using UnityEngine;

	/// <summary>
	/// The statistics screen, shown over the fight at its end: a row a cell of each side ("Attack",
	/// "Defend") with its unit's hurt and heal, and a "Dead" mark on a hero that died. Opened with an
	/// earlier fight's log, it shows that fight's statistics. Its close shows the fight's scene again.
	/// </summary>
	public class FightStatisticsPanel : MonoBehaviour
	{
		void Awake()
		{
			UIEventListener.Get(transform.Find("CloseBtn").gameObject).onClick = OnCloseClick;
		}

		public void Init(object obj = null, bool isResume = false)
		{
			FightStatisticsHandler handler = FightManager.fightStatisticsHandler;
			FightLogInfo log = obj as FightLogInfo;
			foreach (string tag in new[] { "Attack", "Defend" })
			{
				Transform side = transform.Find(tag);
				foreach (Transform row in side.Cast<Transform>().ToList())
				{
					Destroy(row.gameObject);
				}
				Dictionary<byte, UnitFightStatistics> map = log == null || log == handler.fightLogInfo ? handler.GetUnitFightStatistics(tag) : HotFightStatisticsHandler.GetOtherStatistics(tag, log);
				foreach (UnitFightStatistics statistics in map.Values.OrderBy(s => s.cellIndex))
				{
					GameObject row = new GameObject("Cell" + statistics.cellIndex);
					row.transform.SetParent(side, false);
					FightUnitInfo unit = statistics.heroInfo;
					string name = unit == null ? "" : unit.heroInfo != null ? LangDefined.GetText("hero_" + unit.heroInfo.unitId) : unit.monsterId != 0 ? LangDefined.GetText("monster_" + unit.monsterId) : "宠物";
					string power;
					if (unit != null && unit.heroInfo != null && unit.heroInfo.passHotData.TryGetValue("recordFightPower", out power))
					{
						name += " 战力" + power;
					}
					row.AddComponent<UILabel>().text = name + " 承受伤害" + statistics.hurt + " 治疗" + statistics.heal;
					if (unit != null && unit.heroInfo != null && unit.heroInfo.GetHeroFightDie())
					{
						new GameObject("Dead").transform.SetParent(row.transform, false);
					}
				}
			}
		}

		// Closing drops the fight's statistics (the hotfix keeps them) and shows the fight's scene again.
		void OnCloseClick(GameObject go)
		{
			UIManager.HideModule(gameObject.name);
			FightManager.fightStatisticsHandler.Clear();
			FightManager.fightSubSceneHandler.Show(gameObject.name);
		}
	}
}
