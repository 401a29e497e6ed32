/*
 * Adjusts the fight setup panel by replacing FightSettingPanel2 methods. Many replacements run the
 * panel's own method through a __Hotfix_ field, then add or override behaviour chosen by
 * FightParam.fightWayType: which heroes are offered, their order, the fight power total and the
 * skip button. Awake stores the panel in _panel and the FightSettingPanel2Ex of its Extend child
 * in _extend, which Init and the HERO_LEGEND branches read, so Awake must run first. OnEnable and
 * OnDisable add and remove handlers that refresh fight power after formation, immortal array or
 * pet saves. isNotAddRepeat decides whether two heroes of one unitId may be fielded together.
 */
using DG.Tweening;
using Qingame.Utils.ui;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dalnoro.App;
using Dalnoro.App.Activity;
using Dalnoro.App.Audio;
using Dalnoro.App.EasyDropDown;
using Dalnoro.App.FairArena;
using Dalnoro.App.Fight;
using Dalnoro.App.HeroLimited;
using Dalnoro.App.HeroPathPVE;
using Dalnoro.App.HotswapClasses;
using Dalnoro.App.Net;
using Dalnoro.App.Property;
using Dalnoro.App.SnowZone;
using Dalnoro.App.UI;
using Dalnoro.App.Util;
using Dalnoro.Defined;
using Dalnoro.Module;
using Dalnoro.Mount;

namespace Dalnoro.Hotfix
{
    /// <summary>
    /// Holds only static members; each [wxb.ReplaceFunction] method takes the FightSettingPanel2 as
    /// its first parameter and stands in for the panel's method of the same name.
    /// </summary>
    [wxb.ReplaceType(typeof(FightSettingPanel2))]
	[wxb.AutoInitAndRelease]
	class HotFightSettingPanel2
    {
		/// <summary>
		/// Raised at the end of OnDisable, after the save handlers are removed; null when nobody
		/// listens.
		/// </summary>
		public static Action OnFightSettingPanel2Close;
		/// <summary>
		/// Each __Hotfix_ field is how a replacement calls the panel's own method of that name, so
		/// the replacement decides whether that method runs and in what order.
		/// </summary>
		private static wxb.Hotfix __Hotfix_Awake;
		private static wxb.Hotfix __Hotfix_Init;
		private static wxb.Hotfix __Hotfix_HeroSet;
		private static wxb.Hotfix __Hotfix_HeroSort;
		private static wxb.Hotfix __Hotfix_UpdateFightPower;
		private static wxb.Hotfix __Hotfix_OnEnable;
		private static wxb.Hotfix __Hotfix_OnDisable;
		private static wxb.Hotfix __Hotfix_OnSaveButtonClick;
		private static wxb.Hotfix __Hotfix_SetAutoFightBtnState;
		private static wxb.Hotfix __Hotfix_HeroSubPanel_OnDragModelOut;
		private static wxb.Hotfix __Hotfix_HeroListPanel_OnItemSelecting;
		private static wxb.Hotfix __Hotfix_HeroListPanel_OnItemSelect;
		[wxb.ReplaceFunction]
		public static void Awake(FightSettingPanel2 source)
		{
			// Set before the panel's own Awake so the save handlers can refresh this panel;
			// OnEnable sets it again and OnDisable clears it.
			_panel = source;
        	__Hotfix_Awake.Invoke(source);
			// The camp tab bar loses its TabBarAnimation and starts on the first tab.
			TabBar _campTabBar = ClassPrivateTool.GetPrivateField(source, "_campTabBar") as TabBar;
			UnityEngine.Object.Destroy(_campTabBar.GetComponent<TabBarAnimation>());
			_campTabBar.SelectIndex = 0;
			// Adds or reuses the extension on the Extend child; its _listTabBar picks the Hero
			// Legend list in GetFightHeroList and HeroSort.
			_extend = source.transform.Find("Extend").GetOrAddHotfixItemComponent<FightSettingPanel2Ex>();
			_extend.sourcePanel = source;
		}
		[wxb.ReplaceFunction]
		static List<HeroInfo> GetFightHeroList(FightSettingPanel2 source, FightParam p) {
			// Builds the offered heroes itself without calling the panel's own method: each listed
			// mode asks its manager, and any other mode gets
			// HotfixHeroManager.GetCanFightHeroList.
			if (p.fightWayType == (uint)FightWayType.SNOW_ZONE) {
                return SnowZoneManager.GetFightList();
            } else if (p.fightWayType == (uint)FightWayType.SAND_GREEN) {
                return SandGreenManager.GetFightList();
            } else if (p.fightWayType == (uint)FightWayType.FAIR_ARENA || p.fightWayType == (uint)FightWayType.ARENA) {
				return FairArenaManager.heroList;
			} else if (p.fightWayType == (uint)FightWayType.TIME_LIMIT_BOSS) {
				// The extraInfo is read as an ActivityInfo whose id picks the boss's hero list;
				// the out value is dropped.
				ActivityInfo info = p.extraInfo as ActivityInfo;
				return HotfixActivityManager.activityTimeLimitBossHandler.GetHeroList(info.id, out _);
			}  else if (p.fightWayType == (uint)FightWayType.HERO_PATH) {
				// Heroes marked isDie on the hero path have their uid added to the panel's
				// deathList, while the list returned is still the usual can-fight list.
				foreach(var v in HeroPathManager.GetMyHeroList()) {
					if (v.isDie) {
						if (v.info != null) {
							source.deathList.Add(v.info.uid);
						}
					}
				}
				return HotfixHeroManager.GetCanFightHeroList();
			} else if (p.fightWayType == (uint)FightWayType.HERO_PATH_PVE) {
				List<HeroInfo> sourceList = new List<HeroInfo>();
				List<HeroInfo> list = HotfixHeroManager.GetCanFightHeroList();
				for (int i = 0; i < list.Count; i++) {
					// Keeps a hero only if its level reaches heroPathHeroLevelLimit and
					// HeroPathPVEManager does not count it dead; with a limit of 40 a level 39
					// hero is left out and a level 40 one kept. The manager's added alive heroes
					// are appended after.
					if (list[i].level >= ProjectDefined.GetInstance().heroPathHeroLevelLimit && 
					        !HeroPathPVEManager.IsHeroDie(list[i].uid)) {
						sourceList.Add(list[i]);
					}
				}
				sourceList.AddRange(HeroPathPVEManager.GetAddAliveHeros());
				return sourceList;
			} else if (p.fightWayType == (uint)FightWayType.NEW_MYSTERY_AREA) {
                return NewMysteryAppendManager.GetCanFightHeroList();
			} else if (p.fightWayType == (uint)FightWayType.HERO_LEGEND) {
				// Tab 0 of the extension's list tab bar offers heroes that can fight the level
				// node kept in emptyHotObject under HeroLegend; any other tab offers the added
				// heroes.
				if (_extend._listTabBar.SelectIndex == 0) {
					HeroLegendLevelNodeDefintion d = (HeroLegendLevelNodeDefintion)p.emptyHotObject["HeroLegend"];
					return HeroLegendManager.GetAllCanFightHero(d);
				} else {
					return HeroLegendManager.GetAllAddHero();
				}
        	}
			return HotfixHeroManager.GetCanFightHeroList();
		}
		[wxb.ReplaceFunction]
		static void HeroSet(FightSettingPanel2 source, List<HeroInfo> list, FightParam p) {
			// The panel's own HeroSet runs first; for TIME_LIMIT_BOSS each recommended hero then
			// gets 100 added to its sort value, so a sort of 5 becomes 105.
			__Hotfix_HeroSet.Invoke(source, list, p);
			if (p.fightWayType == (uint)FightWayType.TIME_LIMIT_BOSS) {
				for (int i = 0; i < list.Count; i++) {
					HeroInfo heroInfo = list[i];
					if (heroInfo.GetRecommend()) {
						heroInfo.sort += 100;
					}
				}
			}
		}
		[wxb.ReplaceFunction]
		static void HeroSort(FightSettingPanel2 source, List<HeroInfo> list, FightParam p) {
			// The arenas sort with FairArenaManager.HeroSort in place of the panel's own sort.
			if (p.fightWayType == (uint)FightWayType.FAIR_ARENA || p.fightWayType == (uint)FightWayType.ARENA) {
				list.Sort(FairArenaManager.HeroSort);
			} else if (p.fightWayType == (uint)FightWayType.HERO_LEGEND && _extend._listTabBar.SelectIndex == 1) {
				__Hotfix_HeroSort.Invoke(source, list, p);
				List<HeroInfo> otherHeroes = new List<HeroInfo>();
				List<HeroInfo> usedFriendHeroes = new List<HeroInfo>();
				for (int i = 0; i < list.Count; i++)
				{
					uint roleId = list[i].GetHeroLegendRoleId();
					if (roleId != 0 && HeroLegendManager.helpHeroData.usedFriend.Contains(roleId)) {
						usedFriendHeroes.Add(list[i]);
					}
					else {
						otherHeroes.Add(list[i]);
					}
				}
				// Refilled in place, so the caller's list object holds the new order.
				list.Clear();
				list.AddRange(otherHeroes);
				list.AddRange(usedFriendHeroes);
			} else {
				__Hotfix_HeroSort.Invoke(source, list, p);
			}
		}
		private static FightSettingPanel2 _panel;
		[wxb.ReplaceFunction]
		public static void Init(FightSettingPanel2 source, object obj = null, bool isResume = false) {
			// The panel's own Init runs first; its _fightParam is then read back by reflection.
			__Hotfix_Init.Invoke(source, obj, isResume);

			FightParam param = ClassPrivateTool.GetPrivateField(source, "_fightParam") as FightParam;
			// Time-limited boss heroes with a fixed activity slot are inserted into the fight
			// setting at that slot.
			if (param != null && param.fightWayType == (uint)FightWayType.TIME_LIMIT_BOSS) {
				ActivityInfo info = param.extraInfo as ActivityInfo;
				foreach (var v in HotfixActivityManager.activityTimeLimitBossHandler.GetHeroList(info.id, out _)) {
					if (v.IsActivityFix()) {
						FightManager.fightSetting.InsertUnit((uint)FightWayType.TIME_LIMIT_BOSS, v.GetActivityFixPos(), v);
					}
				}
			} 

			// Title and honor displays under ExtendGrid are set for this fight mode.
			source.transform.Find("ExtendGrid").SetFightSettingTitleAndHonor(source.transform.Find("ExtendGrid/TitleShowExtend"), source.transform.Find("ExtendGrid/HonorShowExtend"), param.fightWayType);

			_extend.Init(param);
		}
		public static FightSettingPanel2Ex _extend;
		[wxb.ReplaceFunction]
		public static void UpdateFightPower(FightSettingPanel2 source, byte type) {
			FightParam _fightParam = ClassPrivateTool.GetPrivateField(source, "_fightParam") as FightParam;
			if (_fightParam != null && type == 1) {
				List<HeroInfo> list = FightManager.fightSetting.heroList;
				// Uses loadSourceFightType when it is not 0, otherwise fightWayType: a
				// loadSourceFightType of 0 with a fightWayType of SNOW_ZONE gives SNOW_ZONE.
				int way = _fightParam.loadSourceFightType == 0 ? _fightParam.fightWayType : _fightParam.loadSourceFightType;
				// Paired with ResetPower below, so every total in these branches, the panel's own
				// one included, is computed between the two calls for the same way.
				NewPetCalculateUtil.CalPetPower(way);
				// Modes share managers: GUILD_FIGHT totals like SNOW_ZONE, GUILD_FIGHT_MAP like
				// SAND_GREEN and ARENA like FAIR_ARENA; each writes into the private
				// _fightPowerLabel.
				if (_fightParam.fightWayType == (uint)FightWayType.SNOW_ZONE || _fightParam.fightWayType == (uint)FightWayType.GUILD_FIGHT) {
					(ClassPrivateTool.GetPrivateField(source, "_fightPowerLabel") as UILabel).text = SnowZoneManager.GetAllFightPower (list).ToString();		
				} else if (_fightParam.fightWayType == (uint)FightWayType.SAND_GREEN || _fightParam.fightWayType == (uint)FightWayType.GUILD_FIGHT_MAP) {
					(ClassPrivateTool.GetPrivateField(source, "_fightPowerLabel") as UILabel).text = SandGreenManager.GetAllFightPower (list).ToString();		
				} else if (_fightParam.fightWayType == (uint)FightWayType.FAIR_ARENA || _fightParam.fightWayType == (uint)FightWayType.ARENA) {
					(ClassPrivateTool.GetPrivateField(source, "_fightPowerLabel") as UILabel).text = FairArenaManager.GetAllFightPower (list, _fightParam.fightWayType).ToString();
				} else if (_fightParam.fightWayType == (uint)FightWayType.HERO_PATH_PVE) {
					(ClassPrivateTool.GetPrivateField(source, "_fightPowerLabel") as UILabel).text = HeroPathPVEManager.GetAllFightPower(FightManager.fightSetting.heroList).ToString();
				} else if (_fightParam.fightWayType == (uint)FightWayType.NEW_MYSTERY_AREA) {
                    (ClassPrivateTool.GetPrivateField(source, "_fightPowerLabel") as UILabel).text = NewMysteryAppendManager.GetAllFightPower(FightManager.fightSetting.heroList).ToString();
				} else if (_fightParam.fightWayType == (uint)FightWayType.HERO_LEGEND) {
					(ClassPrivateTool.GetPrivateField(source, "_fightPowerLabel") as UILabel).text = HeroLegendManager.GetAllFightPower(FightManager.fightSetting.heroList).ToString();
				} else {
					__Hotfix_UpdateFightPower.Invoke(source, type);
				}
				NewPetCalculateUtil.ResetPower(way);
			} else {
				__Hotfix_UpdateFightPower.Invoke(source, type);
			}
		}
		[wxb.ReplaceFunction]
		static void OnEnable(FightSettingPanel2 source) {
			// Each += here has a matching -= in OnDisable; _panel is the panel the handlers
			// refresh.
			_panel = source;
			__Hotfix_OnEnable.Invoke(source);
			FightManager.formationHandler.OnFormationSave += OnSaveSuccess;
			ImmortalArrayManager.OnReqSaveFormation += OnImmortalArraySave;
			
			HotPetFightSettingHandler.OnPetSaveLoad += OnPetSaveLoad;
		}
		
		/// <summary>
		/// Adapts the argument-less immortal array event to OnSaveSuccess.
		/// </summary>
		static void OnImmortalArraySave() {
			OnSaveSuccess(null);
		}

		[wxb.ReplaceFunction]
		static void OnDisable(FightSettingPanel2 source) {
			// Cleared first, so a handler firing during or after the panel's own OnDisable does
			// nothing.
			_panel = null;
			__Hotfix_OnDisable.Invoke(source);
			FightManager.formationHandler.OnFormationSave -= OnSaveSuccess;
			ImmortalArrayManager.OnReqSaveFormation -= OnImmortalArraySave;
			HotPetFightSettingHandler.OnPetSaveLoad -= OnPetSaveLoad;
			if (OnFightSettingPanel2Close != null) {
				OnFightSettingPanel2Close();
			}
		}
		/// <summary>
		/// Both save handlers call the panel's private UpdateFightPower with type 1, the type whose
		/// branches total the fight power, and skip when no panel is enabled.
		/// </summary>
		private static void OnPetSaveLoad() {
			if (_panel != null) {
				ClassPrivateTool.CallPrivateMethod(_panel, "UpdateFightPower", new object[] { (byte)1 });
			}
		}
		private static void OnSaveSuccess(FightSettingInfo info) {
			if (_panel != null) {
				ClassPrivateTool.CallPrivateMethod(_panel, "UpdateFightPower", new object[]{(byte)1});
			}
		}
        [wxb.ReplaceFunction]
        public static void OnSaveButtonClick(FightSettingPanel2 source, GameObject go)
        {
        	// After the panel's own save, a passHotData entry snowSave of "1" also hands the fight
        	// param to goCallBack when one is set.
        	__Hotfix_OnSaveButtonClick.Invoke(source, go);
			FightParam _fightParam = ClassPrivateTool.GetPrivateField(source ,"_fightParam") as FightParam;
			string snowSave = null;
			if (_fightParam.passHotData.TryGetValue("snowSave", out snowSave) && snowSave == "1") {
				if (_fightParam.goCallBack != null) {
					_fightParam.goCallBack(_fightParam);
				}
			}
		}
		[wxb.ReplaceFunction]
		public static void SetAutoFightBtnState(FightSettingPanel2 source) {
			// In save mode, after the panel's own update, the skip-fight button is hidden for snow
			// zone, sand green and three guild fight modes.
			__Hotfix_SetAutoFightBtnState.Invoke(source);
			FightParam _fightParam = ClassPrivateTool.GetPrivateField(source, "_fightParam") as FightParam;
			if (_fightParam.isSaveMode) {
				ToggleButton _skipFightBtn = ClassPrivateTool.GetPrivateField(source, "_skipFightBtn") as ToggleButton;
				if (_fightParam.fightWayType == (uint)FightWayType.SNOW_ZONE || _fightParam.fightWayType == (uint)FightWayType.GUILD_FIGHT_HIDE || _fightParam.fightWayType == (uint)FightWayType.GUILD_FIGHT_HIDE_MAP ||
					_fightParam.fightWayType == (uint)FightWayType.SAND_GREEN || _fightParam.fightWayType == (uint)FightWayType.GUILD_FIGHT_PUNISH) {
					_skipFightBtn.gameObject.SetActive(false);
				}
			}
		}

		[wxb.ReplaceFunction]
		private static void HeroSubPanel_OnDragModelOut(FightSettingPanel2 source, HeroPositionItem model) {
			// A Hero Legend added hero cannot be dragged out: the panel's own handler is skipped
			// for it.
			if (model.heroInfo != null && model.heroInfo.GetHeroLegendAddHero()) {
				return;
			}
			__Hotfix_HeroSubPanel_OnDragModelOut?.Invoke(source, model);
		}

		/// <summary>
		/// When true, two heroes with the same unitId but different uids cannot be fielded
		/// together; it gates the selection check and all three IsRepeatAndNotAdd overloads.
		/// </summary>
		public static bool isNotAddRepeat = true;
		[wxb.ReplaceFunction]
		private static bool HeroListPanel_OnItemSelecting(FightSettingPanel2 source, HeroInfo info, bool needAlert) {
			///需求变更 改为不允许上阵
			if (isNotAddRepeat) {
				// Rejects the hero if the lineup holds one with its unitId and another uid:
				// selecting unitId 7 uid 2 while unitId 7 uid 1 is fielded returns false, with a
				// tip when needAlert. The same uid passes, and only then does the panel's own
				// check decide.
				foreach (HeroInfo heroInfo in FightManager.fightSetting.heroList) {
					if (heroInfo.unitId == info.unitId && heroInfo.uid != info.uid) {
						if (needAlert) {
							UIManager.ShowFloatTips(LangDefined.GetText("同一队伍不能上阵重复英雄"));
						}
						return false;
					}
				}
			}
			return (bool)__Hotfix_HeroListPanel_OnItemSelecting.Invoke(source, info, needAlert);
		}
		/// <summary>
		/// All three overloads apply one rule: false when the flag is off or either side is null,
		/// true only for equal unitId and different uid.
		/// </summary>
		public static bool IsRepeatAndNotAdd(FightPositionInfo info1, FightPositionInfo info2) {
			if (!isNotAddRepeat) {
				return false;
			}
			if (info1 != null && info2 != null && info1.unitId == info2.unitId && info1.uid != info2.uid) {
				return true;
			}
			return false;
		}
		public static bool IsRepeatAndNotAdd(FightPositionInfo info1, HeroInfo info2) {
			if (!isNotAddRepeat) {
				return false;
			}
			if (info1 != null && info2 != null && info1.unitId == info2.unitId && info1.uid != info2.uid) {
				return true;
			}
			return false;
		}
		public static bool IsRepeatAndNotAdd(HeroInfo info1, HeroInfo info2) {
			if (!isNotAddRepeat) {
				return false;
			}
			if (info1 != null && info2 != null && info1.unitId == info2.unitId && info1.uid != info2.uid) {
				return true;
			}
			return false;
		}
    }
}
