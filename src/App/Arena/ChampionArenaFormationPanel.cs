namespace Dalnoro.App.Arena
{
	using System.Collections.Generic;
	using System.Reflection;
	using Dalnoro.App.Fight;
	using Dalnoro.App.Prefs;
	using Dalnoro.App.Property;
	using Dalnoro.App.Util;
	using Dalnoro.Defined;
	using Dalnoro.Hotfix;
	using Dalnoro.Mount;
	using UnityEngine;

	/// <summary>
	/// The champion arena formation, opened with a FightParam: three squads ("Container/Item0".."Item2",
	/// saved as formations 23 to 25), the hero picker ("HeroList"), the power of all squads
	/// ("FightPowerLabel"), the skip-fight toggle, "GoButton" saving the squads and "Title/CloseButton".
	/// </summary>
	public class ChampionArenaFormationPanel : MonoBehaviour
	{
		/// <summary>The module whose closing may have changed a squad's pet.</summary>
		public const string PetPanel = "ChampionPetFightSettingPanel";

		FightParam _fightParam;
		ToggleButton _skipFightBtn;
		HeroSelectSubPanel _heroSelectSubPanel;
		UILabel _fightLabel;
		List<ArenaChampionFormationItem> _items = new List<ArenaChampionFormationItem>();

		void Awake()
		{
			_fightLabel = transform.Find("FightPowerLabel").GetComponent<UILabel>();
			_skipFightBtn = transform.Find("SkipFightBtn").GetComponent<ToggleButton>();
			_heroSelectSubPanel = transform.Find("HeroList").GetComponent<HeroSelectSubPanel>();
			for (int i = 0; i < 3; i++)
			{
				_items.Add(transform.Find("Container/Item" + i).GetComponent<ArenaChampionFormationItem>());
			}
			UIEventListener.Get(transform.Find("GoButton").gameObject).onClick = go => ArenaManager.championHandler.RegSave3Formation();
			UIEventListener.Get(transform.Find("Title/CloseButton").gameObject).onClick = go => UIManager.HideModule(gameObject.name);
			UIEventListener.Get(_skipFightBtn.gameObject).onClick = OnSkipBtnClick;
		}

		public void Init(object obj = null, bool isResume = false)
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result, obj, isResume))
			{
				return;
			}
			_fightParam = obj as FightParam;
			FuncOpenTipsDefinition def = FuncOpenTipsDefined.GetInstance().GetDefinition((uint)_fightParam.SkipFuncId());
			_skipFightBtn.gameObject.SetActive(def != null && (def.isVisible || LevelOpenVerify.IsOpen(def)));
			_fightParam.isSkipFight = _skipFightBtn.selected = PrefsManager.GetFightFuncSkip(_fightParam.SkipSaveType());
			RefreshFormation();
			_fightLabel.text = ArenaManager.championHandler.GetRealTimeFightPower().ToString();
		}

		void OnEnable()
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result))
			{
				return;
			}
			foreach (ArenaChampionFormationItem item in _items)
			{
				item.OnDragModelOut += PositionPanel_OnDragModelOut;
				item.OnDragReplacing += PositionPanel_OnDragReplacing;
			}
			ArenaManager.championHandler.OnFormationSave += OnFormatioSave;
			UIManager.AddEventListener(PetPanel, "OnClose", OnPetClose);
		}

		void OnDisable()
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result))
			{
				return;
			}
			foreach (ArenaChampionFormationItem item in _items)
			{
				item.OnDragModelOut -= PositionPanel_OnDragModelOut;
				item.OnDragReplacing -= PositionPanel_OnDragReplacing;
			}
			ArenaManager.championHandler.OnFormationSave -= OnFormatioSave;
			UIManager.RemoveEventListener(PetPanel, "OnClose", OnPetClose);
		}

		// Shows the saved squads again.
		void RefreshFormation()
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result))
			{
				return;
			}
			for (int i = 0; i < _items.Count; i++)
			{
				_items[i].Init(FightManager.formationHandler.GetFormation(23 + i), i + 1);
			}
		}

		// Once the squads are saved they are shown as saved.
		void OnFormatioSave()
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result))
			{
				return;
			}
			RefreshFormation();
			UIManager.ShowFloatTips(LangDefined.GetText("保存阵容成功"));
			// In fight mode the saved squads go on to the fight.
			if (!_fightParam.isSaveMode)
			{
				FightManager.tempFightParam = _fightParam;
				_fightParam.goCallBack?.Invoke(_fightParam);
			}
		}

		// The toggle flips only when skipping the way's fights is open; otherwise the skip is off.
		void OnSkipBtnClick(GameObject go)
		{
			FuncOpenTipsDefinition def = FuncOpenTipsDefined.GetInstance().GetDefinition((uint)_fightParam.SkipFuncId());
			_skipFightBtn.selected = def != null && LevelOpenVerify.IsOpen(def, true) && !_skipFightBtn.selected;
			_fightParam.isSkipFight = _skipFightBtn.selected;
		}

		void OnPetClose(object obj)
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result, obj))
			{
				return;
			}
			RefreshFormation();
		}

		// Takes the squads being set from what the squads show, and shows their power.
		void LoadHeroListFromUI()
		{
			ChampionHandler handler = ArenaManager.championHandler;
			for (int i = 0; i < _items.Count; i++)
			{
				List<ArenaChampionFormationHeroIcon> icons = _items[i].GetIcons();
				for (int j = 0; j < icons.Count; j++)
				{
					handler.tempHeroList[i * ChampionHandler.TeamSize + j] = icons[j].heroInfo;
				}
				handler.tempPetInfo[i] = _items[i].petInfo;
			}
			_fightLabel.text = handler.GetRealTimeFightPower().ToString();
		}

		bool IsHeroChoose(HeroInfo heroInfo)
		{
			return ArenaManager.championHandler.tempHeroList.Contains(heroInfo);
		}

		// A placed hero comes out; another goes to the first empty slot.
		void OnHeroChoose(HeroInfo heroInfo)
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result, heroInfo))
			{
				return;
			}
			int free = ArenaManager.championHandler.tempHeroList.IndexOf(null);
			if (IsHeroChoose(heroInfo))
			{
				ClearHero(heroInfo);
			}
			else if (free != -1)
			{
				InsertHero(heroInfo, free, true);
			}
		}

		/// <summary>Puts the hero in the slot; the hero that was there goes to the hero's old slot, if it had one.</summary>
		void InsertHero(HeroInfo heroInfo, int cellIndex, bool needRefresh)
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result, heroInfo, cellIndex, needRefresh))
			{
				return;
			}
			List<HeroInfo> list = ArenaManager.championHandler.tempHeroList;
			HeroInfo old = list[cellIndex];
			int index = list.IndexOf(heroInfo);
			if (index != -1)
			{
				list[index] = old;
				if (needRefresh)
				{
					GetIcon(index).Init(old);
				}
			}
			list[cellIndex] = heroInfo;
			if (needRefresh)
			{
				GetIcon(cellIndex).Init(heroInfo);
			}
			_fightLabel.text = ArenaManager.championHandler.GetRealTimeFightPower().ToString();
		}

		/// <summary>Empties the hero's slot.</summary>
		void ClearHero(HeroInfo heroInfo)
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result, heroInfo))
			{
				return;
			}
			int index = ArenaManager.championHandler.tempHeroList.IndexOf(heroInfo);
			if (index != -1)
			{
				GetIcon(index).Init();
				ArenaManager.championHandler.tempHeroList[index] = null;
			}
		}

		ArenaChampionFormationHeroIcon GetIcon(int cellIndex)
		{
			return _items[cellIndex / ChampionHandler.TeamSize].GetIcons()[cellIndex % ChampionHandler.TeamSize];
		}

		// A hero dropped on another slot moves there.
		int PositionPanel_OnDragReplacing(object source, object target)
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result, source, target))
			{
				return (int)result;
			}
			ArenaChampionFormationHeroIcon icon = (ArenaChampionFormationHeroIcon)target;
			int team = _items.FindIndex(i => i.GetIcons().Contains(icon));
			InsertHero(((ArenaChampionFormationHeroIcon)source).heroInfo, team * ChampionHandler.TeamSize + _items[team].GetIcons().IndexOf(icon), true);
			return 0;
		}

		// A hero dragged off the squads leaves them.
		void PositionPanel_OnDragModelOut(object model)
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result, model))
			{
				return;
			}
			HeroInfo heroInfo = ((ArenaChampionFormationHeroIcon)model).heroInfo;
			if (heroInfo != null)
			{
				ClearHero(heroInfo);
			}
		}
	}
}
