namespace Dalnoro.App.Fight
{
	using System.Collections.Generic;
	using System.Reflection;
	using Dalnoro.App.Property;
	using Dalnoro.App.UI;
	using Dalnoro.App.Util;
	using Dalnoro.Defined;
	using Dalnoro.Hotfix;
	using Dalnoro.Mount;
	using UnityEngine;

	/// <summary>
	/// The line-up screen, opened with a FightParam: the heroes the fight way lets the player field
	/// ("HeroList", a click places or takes off a hero), the line-up ("Positions", a hero dragged
	/// off leaves it), its power, and the save and close buttons.
	/// </summary>
	public class FightSettingPanel2 : MonoBehaviour
	{
		TabBar _campTabBar;
		FightParam _fightParam;
		UILabel _fightPowerLabel;
		ToggleButton _skipFightBtn;
		Transform _heroGrid;
		HeroPositionItem[] _positions;

		/// <summary>The uids of the heroes that have died in the fight way; they cannot be placed.</summary>
		public List<ulong> deathList = new List<ulong>();

		void Awake()
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result))
			{
				return;
			}
			_campTabBar = transform.Find("CampTabBar").GetComponent<TabBar>();
			_fightPowerLabel = transform.Find("FightPower").GetComponent<UILabel>();
			_skipFightBtn = transform.Find("SkipFightBtn").GetComponent<ToggleButton>();
			_heroGrid = transform.Find("HeroList");
			_positions = new HeroPositionItem[FightSettingHandler.MaxHeroCount];
			for (int i = 0; i < _positions.Length; i++)
			{
				HeroPositionItem item = transform.Find("Positions/Pos" + i).GetComponent<HeroPositionItem>();
				UIEventListener.Get(item.gameObject).onDragEnd = go => HeroSubPanel_OnDragModelOut(item);
				_positions[i] = item;
			}
			UIEventListener.Get(transform.Find("SaveBtn").gameObject).onClick = OnSaveButtonClick;
			UIEventListener.Get(transform.Find("CloseBtn").gameObject).onClick = go => UIManager.HideModule(gameObject.name);
		}

		/// <summary>Shows the fight way's heroes and its saved line-up; without a FightParam, an ordinary fight's.</summary>
		public void Init(object obj = null, bool isResume = false)
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result, obj, isResume))
			{
				return;
			}
			_fightParam = obj as FightParam ?? new FightParam { fightWayType = (int)FightWayType.NORMAL };
			deathList.Clear();
			FightManager.fightSetting.Load(_fightParam.fightWayType, RefreshHeroList());
			RefreshPositions();
			UpdateFightPower(1);
			SetAutoFightBtnState();
		}

		/// <summary>Shows the heroes the fight way lets the player field, in their order, and returns them.</summary>
		public List<HeroInfo> RefreshHeroList()
		{
			List<HeroInfo> list = GetFightHeroList(_fightParam);
			HeroSet(list, _fightParam);
			HeroSort(list, _fightParam);
			foreach (Transform child in _heroGrid)
			{
				Destroy(child.gameObject);
			}
			foreach (HeroInfo hero in list)
			{
				GameObject item = new GameObject("Hero" + hero.uid);
				item.transform.SetParent(_heroGrid, false);
				item.AddComponent<UILabel>().text = LangDefined.GetText("hero_" + hero.unitId) + " Lv" + hero.level;
				if (deathList.Contains(hero.uid))
				{
					new GameObject("Dead").transform.SetParent(item.transform, false);
				}
				UIEventListener.Get(item).onClick = go => HeroListPanel_OnItemSelect(hero);
			}
			return list;
		}

		List<HeroInfo> GetFightHeroList(FightParam p)
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result, p))
			{
				return (List<HeroInfo>)result;
			}
			return HotfixHeroManager.GetCanFightHeroList();
		}

		// Dead heroes get the lowest sort value, so they list last.
		void HeroSet(List<HeroInfo> list, FightParam p)
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result, list, p))
			{
				return;
			}
			foreach (HeroInfo hero in list)
			{
				hero.sort = deathList.Contains(hero.uid) ? -1 : 0;
			}
		}

		// By sort value, then power, highest first, then by uid.
		void HeroSort(List<HeroInfo> list, FightParam p)
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result, list, p))
			{
				return;
			}
			list.Sort((a, b) => a.sort != b.sort ? b.sort.CompareTo(a.sort) : a.fightPower != b.fightPower ? b.fightPower.CompareTo(a.fightPower) : a.uid.CompareTo(b.uid));
		}

		/// <summary>Shows the line-up's power: its heroes' power and the pet power being counted.</summary>
		void UpdateFightPower(byte type)
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result, type))
			{
				return;
			}
			long power = NewPetCalculateUtil.petPower;
			foreach (HeroInfo hero in FightManager.fightSetting.heroList)
			{
				power += hero.fightPower;
			}
			_fightPowerLabel.text = power.ToString();
		}

		void OnEnable()
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result))
			{
				return;
			}
			FightManager.fightSetting.OnChange += OnLineupChange;
		}

		void OnDisable()
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result))
			{
				return;
			}
			FightManager.fightSetting.OnChange -= OnLineupChange;
		}

		void OnLineupChange()
		{
			RefreshPositions();
			UpdateFightPower(1);
		}

		void RefreshPositions()
		{
			List<HeroInfo> heroes = FightManager.fightSetting.heroList;
			for (int i = 0; i < _positions.Length; i++)
			{
				_positions[i].heroInfo = i < heroes.Count ? heroes[i] : null;
				_positions[i].GetComponent<UILabel>().text = i < heroes.Count ? LangDefined.GetText("hero_" + heroes[i].unitId) : "";
			}
		}

		/// <summary>Saves the line-up as the fight way's formation.</summary>
		void OnSaveButtonClick(GameObject go)
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result, go))
			{
				return;
			}
			FightManager.formationHandler.SaveFormation(FightManager.fightSetting.ToFormation());
		}

		// The skip-fight toggle shows on every fight way.
		void SetAutoFightBtnState()
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result))
			{
				return;
			}
			_skipFightBtn.gameObject.SetActive(true);
		}

		void HeroSubPanel_OnDragModelOut(HeroPositionItem model)
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result, model))
			{
				return;
			}
			if (model.heroInfo != null)
			{
				FightManager.fightSetting.RemoveUnit(model.heroInfo);
			}
		}

		// A pick takes a placed hero off the line-up, and places another one when it may be placed.
		void HeroListPanel_OnItemSelect(HeroInfo info)
		{
			FightSettingHandler setting = FightManager.fightSetting;
			if (setting.heroList.Exists(h => h.uid == info.uid))
			{
				setting.RemoveUnit(info);
			}
			else if (HeroListPanel_OnItemSelecting(info, true))
			{
				setting.InsertUnit((uint)_fightParam.fightWayType, setting.heroList.Count, info);
			}
		}

		/// <summary>Whether the hero may be placed: not a dead one, and not in a full line-up.</summary>
		bool HeroListPanel_OnItemSelecting(HeroInfo info, bool needAlert)
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result, info, needAlert))
			{
				return (bool)result;
			}
			string tip = deathList.Contains(info.uid) ? "英雄已阵亡" : FightManager.fightSetting.heroList.Count >= FightSettingHandler.MaxHeroCount ? "上阵英雄已满" : null;
			if (tip != null && needAlert)
			{
				UIManager.ShowFloatTips(LangDefined.GetText(tip));
			}
			return tip == null;
		}
	}
}
