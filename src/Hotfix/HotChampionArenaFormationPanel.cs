/*
 * Replaces methods of the champion-arena formation panel through the wxb hotfix attributes, and
 * each __Hotfix_ field is invoked to run the panel's own method of that name before or after the
 * added steps. Hero placement works on ArenaManager.championHandler.tempHeroList as one flat list
 * of slots split into three teams by the ChampionArena ranges. The panel's _items hold one
 * formation item per team, so a slot index divided by ChampionHandler.TeamSize picks the item to
 * refresh. Private panel fields and methods are reached by name through ClassPrivateTool. OnEnable
 * and OnDisable bracket the static _panel reference and the pet-drag subscription, and Init
 * installs a repeat handle whose check is built on GetFreeIndex.
 */
using System;
using System.Collections.Generic;
using Dalnoro.App;
using Dalnoro.App.Arena;
using Dalnoro.App.Fight;
using Dalnoro.App.Pet;
using Dalnoro.App.Property;
using Dalnoro.App.Util;
using Dalnoro.Defined;
using Dalnoro.Module;
using Dalnoro.MountEx;

using wxb;

using UnityEngine;

namespace Dalnoro.Hotfix
{
	/// <summary>
	/// Static-only: every replacement takes the panel instance as its first parameter, and state
	/// shared between calls lives in static fields, so one panel at a time is tracked.
	/// </summary>
	[AutoInitAndRelease]
	[ReplaceType(typeof(ChampionArenaFormationPanel))]
	internal class HotChampionArenaFormationPanel
	{
		/// <summary>
		/// Set in OnEnable and cleared in OnDisable; OnDragPetReplacing reads it because the drag
		/// event passes only the two pet icons, not the panel.
		/// </summary>
		private static ChampionArenaFormationPanel _panel;

		/// <summary>
		/// Each is invoked with the same arguments as the replacement to run the panel's own method
		/// for that name.
		/// </summary>
		private static wxb.Hotfix __Hotfix_Init;
		private static wxb.Hotfix __Hotfix_OnPetClose;
		private static wxb.Hotfix __Hotfix_OnFormatioSave;
		private static wxb.Hotfix __Hotfix_OnDisable;
		private static wxb.Hotfix __Hotfix_OnEnable;
		private static wxb.Hotfix __Hotfix_InsertHero;
		private static wxb.Hotfix __Hotfix_ClearHero;
		private static wxb.Hotfix __Hotfix_RefreshFormation;
		private static wxb.Hotfix __Hotfix_PositionPanel_OnDragModelOut;

		/// <summary>
		/// Inclusive first and last slot indices of team 1 in tempHeroList; ChampionArena2 and
		/// ChampionArena3 cover the next two runs of six slots, and GetFreeIndex and IsCanAdd read
		/// each as [start, end] with &lt;=.
		/// </summary>
		public static List<int> ChampionArena1 = new List<int>() { 0, 5 };

		public static List<int> ChampionArena2 = new List<int>() { 6, 11 };

		public static List<int> ChampionArena3 = new List<int>() { 12, 17 };

		[ReplaceFunction]
		private static void Init(ChampionArenaFormationPanel panel, object obj, bool isResume)
		{
			// Installed before the panel's own Init runs, so anything it builds already sees the
			// arena-specific repeat check; OnDisable resets it to null.
			HeroChooseListItemRepeatHandle.itemRepeatHandle = new HeroChooseListItemRepeatHandle_ChampionArenaFormationPanel();
			__Hotfix_Init.Invoke(panel, obj, isResume);

			FightParam fightParam = ClassPrivateTool.GetPrivateField(panel, "_fightParam") as FightParam;
			if (fightParam != null)
			{
				HotfixUIUtil.SetFightSettingTitle(panel.transform.Find("TitleShowExtend"), fightParam.fightWayType, (int)Dalnoro.Enums.HotfixEnum.FightWayType.Arena);
			}
			Dalnoro.Mount.ToggleButton _skipFightBtn = ClassPrivateTool.GetPrivateField(panel, "_skipFightBtn") as Dalnoro.Mount.ToggleButton;
			// In save mode the skip-fight toggle is hidden; _skipFightBtn is dereferenced only on
			// this path.
			if (fightParam != null && fightParam.isSaveMode)
			{
				_skipFightBtn.gameObject.SetActive(false);
			}

			// Re-initialises the hero picker with the fight-eligible hero list and sort order,
			// wiring its choose and is-chosen callbacks to the panel's private OnHeroChoose and
			// IsHeroChoose methods by reflection.
			HeroSelectPassInfo heroSelectPassInfo = new HeroSelectPassInfo();
			heroSelectPassInfo.heroList = HotfixHeroManager.GetCanFightHeroList();
			heroSelectPassInfo.sortComparison = UnitSortUtil.HeroSort_Lv_Rank_Camp_Id_Uid;
			heroSelectPassInfo.OnHeroChoose = ClassPrivateTool.GetDelegate(typeof(Action<HeroInfo>), "OnHeroChoose", panel.GetType(), panel) as Action<HeroInfo>;
			heroSelectPassInfo.IsHeroChoose = ClassPrivateTool.GetDelegate(typeof(Func<HeroInfo, bool>), "IsHeroChoose", panel.GetType(), panel) as Func<HeroInfo, bool>;

			var _heroSelectSubPanel = ClassPrivateTool.GetPrivateField(panel, "_heroSelectSubPanel") as HeroSelectSubPanel;
			_heroSelectSubPanel.Init(heroSelectPassInfo);
		}

		[ReplaceFunction]
		private static void OnPetClose(ChampionArenaFormationPanel source, object obj)
		{
			// Rebuilds the panel's hero list from the UI without running the panel's own close
			// handler.
			ClassPrivateTool.CallPrivateMethod(source, "LoadHeroListFromUI", new object[0]);
		}

		[ReplaceFunction]
		public static void OnFormatioSave(ChampionArenaFormationPanel source)
		{
			// The fight-power label is rewritten after the save so it shows championHandler's
			// real-time value.
			__Hotfix_OnFormatioSave.Invoke(source);
			UILabel _fightLabel = ClassPrivateTool.GetPrivateField(source, "_fightLabel") as UILabel;
			_fightLabel.text = ArenaManager.championHandler.GetRealTimeFightPower().ToString();
		}

		[ReplaceFunction]
		public static void OnDisable(ChampionArenaFormationPanel source)
		{
			// Cleared before the panel's own OnDisable and the unsubscribe; the -= pairs with the
			// += in OnEnable so repeated enable and disable cycles do not stack handlers.
			_panel = null;
			__Hotfix_OnDisable.Invoke(source);
			HotArenaChampionFormationItem.OnDragPetReplacing -= OnDragPetReplacing;

			HeroChooseListItemRepeatHandle.itemRepeatHandle = null;
		}

		[ReplaceFunction]
		public static void OnEnable(ChampionArenaFormationPanel source)
		{
			_panel = source;
			__Hotfix_OnEnable.Invoke(source);
			HotArenaChampionFormationItem.OnDragPetReplacing += OnDragPetReplacing;
		}

		/// <summary>
		/// Swaps the pets of two team items after a drag. Nothing happens when the dragged icon's
		/// uid resolves to no pet; an empty target is allowed, in which case the source item is
		/// cleared and the target receives the dragged pet. Each icon's index selects both its slot
		/// in tempPetInfo and its entry in _items.
		/// </summary>
		private static void OnDragPetReplacing(ArenaPetIconItem sourceItem, ArenaPetIconItem targetItem)
		{
			PetInfo sourcePetInfo = HotChampionHandler.GetPetInfoByPetNewInfo(PetNewManager.GetPetInfoByUid(sourceItem.uid));
			if (sourcePetInfo != null)
			{
				PetInfo targetPetInfo = HotChampionHandler.GetPetInfoByPetNewInfo(PetNewManager.GetPetInfoByUid(targetItem.uid));
				if (targetPetInfo != null)
				{
					sourceItem.InitPet(targetPetInfo);
					sourceItem.SetUid(targetPetInfo.uid);
				}
				else
				{
					sourceItem.Clear();
				}

				// The swap is written to three places that must agree:
				// championHandler.tempPetInfo, each item's private _petInfo, and the icons
				// themselves.
				List<ArenaChampionFormationItem> _items = ClassPrivateTool.GetPrivateField(_panel, "_items") as List<ArenaChampionFormationItem>;
				ArenaManager.championHandler.tempPetInfo[targetItem.index] = sourcePetInfo;
				ArenaManager.championHandler.tempPetInfo[sourceItem.index] = targetPetInfo;
				ClassPrivateTool.SetPrivateField(_items[targetItem.index], "_petInfo", sourcePetInfo);
				ClassPrivateTool.SetPrivateField(_items[sourceItem.index], "_petInfo", targetPetInfo);
				targetItem.InitPet(sourcePetInfo);
				targetItem.SetUid(sourcePetInfo.uid);

				// Dependency badges are redrawn only on icons that have a PetDependShow child,
				// each with the pet it now holds.
				Transform sourceExpend = sourceItem.transform.Find("PetDependShow");
				if (sourceExpend != null)
				{
					HotfixUIUtil.AddPetDependExpendOld(sourceExpend, targetPetInfo, UIWidget.Pivot.Center);
				}
				Transform targetExpend = targetItem.transform.Find("PetDependShow");
				if (targetExpend != null)
				{
					HotfixUIUtil.AddPetDependExpendOld(targetExpend, sourcePetInfo, UIWidget.Pivot.Center);
				}

				// Fight power and both team items are refreshed last, after all pet data has been
				// swapped.
				UILabel _fightLabel = ClassPrivateTool.GetPrivateField(_panel, "_fightLabel") as UILabel;
				_fightLabel.text = ArenaManager.championHandler.GetRealTimeFightPower().ToString();
				HotArenaChampionFormationItem.HotfixRefresh(_items[targetItem.index], targetItem.index);
				HotArenaChampionFormationItem.HotfixRefresh(_items[sourceItem.index], sourceItem.index);
			}
		}

		/// <summary>
		/// Refreshes the team items touched by a placement after the panel's own InsertHero moves
		/// the hero.
		/// </summary>
		[ReplaceFunction]
		private static void InsertHero(ChampionArenaFormationPanel source, HeroInfo heroInfo, int cellIndex, bool needRefresh)
		{
			// Taken before the move, since afterwards IndexOf would find the hero at its new slot;
			// it lets the team the hero left be refreshed too.
			int oldIndex = ArenaManager.championHandler.tempHeroList.IndexOf(heroInfo);

			__Hotfix_InsertHero.Invoke(source, heroInfo, cellIndex, needRefresh);

			List<ArenaChampionFormationItem> _items = ClassPrivateTool.GetPrivateField(source, "_items") as List<ArenaChampionFormationItem>;
			// Slot to team item: with a TeamSize of 6, cellIndex 8 gives item 1 and an oldIndex of
			// 3 gives item 0; the Count check keeps an index past the last item from being used.
			int index = cellIndex / ChampionHandler.TeamSize;
			if (index < _items.Count && index != -1)
			{
				HotArenaChampionFormationItem.HotfixRefresh(_items[index], index);
			}

			index = oldIndex / ChampionHandler.TeamSize;
			if (index < _items.Count && index != -1)
			{
				HotArenaChampionFormationItem.HotfixRefresh(_items[index], index);
			}
		}

		[ReplaceFunction]
		private static void ClearHero(ChampionArenaFormationPanel source, HeroInfo heroInfo)
		{
			// Read before the panel's own ClearHero empties the slot, so the team that held the
			// hero can still be found.
			int index = ArenaManager.championHandler.tempHeroList.IndexOf(heroInfo);

			__Hotfix_ClearHero.Invoke(source, heroInfo);
			UILabel _fightLabel = ClassPrivateTool.GetPrivateField(source, "_fightLabel") as UILabel;
			_fightLabel.text = ArenaManager.championHandler.GetRealTimeFightPower().ToString();

			index = index / ChampionHandler.TeamSize;
			List<ArenaChampionFormationItem> _items = ClassPrivateTool.GetPrivateField(source, "_items") as List<ArenaChampionFormationItem>;
			if (index < _items.Count && index != -1)
			{
				HotArenaChampionFormationItem.HotfixRefresh(_items[index], index);
			}
		}

		[ReplaceFunction]
		private static void RefreshFormation(ChampionArenaFormationPanel source)
		{
			// Loads the three stored champion formations by id, strips fettered heroes from each,
			// then hands them to the three team items with 1-based team numbers; stripping comes
			// first so the items are built without those heroes.
			FightSettingInfo formation = FightManager.formationHandler.GetFormation(23);
			FightSettingInfo formation2 = FightManager.formationHandler.GetFormation(24);
			FightSettingInfo formation3 = FightManager.formationHandler.GetFormation(25);
			List<ArenaChampionFormationItem> _items = ClassPrivateTool.GetPrivateField(source, "_items") as List<ArenaChampionFormationItem>;

			RemoveFetterHero(formation);
			RemoveFetterHero(formation2);
			RemoveFetterHero(formation3);

			_items[0].Init(formation, 1);
			_items[1].Init(formation2, 2);
			_items[2].Init(formation3, 3);
		}

		/// <summary>
		/// Blanks in place every entry whose hero is found and has a fetter count above zero, by
		/// zeroing its uid and unitId; entries with uid 0, unknown heroes, and a null formation or
		/// list are left alone.
		/// </summary>
		private static void RemoveFetterHero(FightSettingInfo formation)
		{
			if (formation != null && formation.list != null)
			{
				foreach (var item in formation.list)
				{
					if (item.uid != 0)
					{
						HeroInfo heroInfo = HeroManager.GetInfoByUid(item.uid);
						if (heroInfo != null && HotHeroInfo.GetHeroFetters(heroInfo) > 0)
						{
							item.uid = 0;
							item.unitId = 0;
						}
					}
				}
			}
		}

		/// <summary>
		/// Toggles a hero picked in the list: a hero not yet placed goes to the slot GetFreeIndex
		/// gives, a placed one is removed. The picker's rows are refreshed after either change so
		/// they redraw from the updated tempHeroList.
		/// </summary>
		[ReplaceFunction]
		private static void OnHeroChoose(ChampionArenaFormationPanel panel, HeroInfo heroInfo)
		{
			if (ArenaManager.championHandler.tempHeroList.IndexOf(heroInfo) == -1)
			{
				int index = GetFreeIndex(heroInfo);
				// -1 means no team has an empty slot and none conflicts, so the pick is dropped
				// silently.
				if (index == -1)
				{
					return;
				}
				else if (index == -2)
				{
					if (!IsFull())
					{
						UIManager.ShowFloatTips(LangDefined.GetText("同一队伍不能上阵重复英雄"), 1f);
					}
					return;
				}
				// Called through the panel by name with needRefresh true.
				ClassPrivateTool.CallPrivateMethod(panel, "InsertHero", new object[] { heroInfo, index, true });

				HeroSelectSubPanel _heroSelectSubPanel = ClassPrivateTool.GetPrivateField(panel, "_heroSelectSubPanel") as HeroSelectSubPanel;
				_heroSelectSubPanel.RefreshItemAll();
			}
			else
			{
				ClassPrivateTool.CallPrivateMethod(panel, "ClearHero", new object[] { heroInfo });

				HeroSelectSubPanel _heroSelectSubPanel = ClassPrivateTool.GetPrivateField(panel, "_heroSelectSubPanel") as HeroSelectSubPanel;
				_heroSelectSubPanel.RefreshItemAll();
			}
		}

		/// <summary>
		/// True when no slot in tempHeroList is null, including when the list is empty.
		/// </summary>
		private static bool IsFull()
		{
			for (int i = 0; i < ArenaManager.championHandler.tempHeroList.Count; i++)
			{
				if (ArenaManager.championHandler.tempHeroList[i] == null)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the first empty slot of the first team, checked in order 1, 2, 3, that has an
		/// empty slot and no conflicting hero; otherwise -2 if any team had a conflict, else -1. A
		/// conflict ends that team's scan with -2 even after an empty slot was found, but a free
		/// slot in a later team overwrites the -2. Example: team 1 conflicts, team 2 has slots 6
		/// and 9 empty, so index goes -2, then 6, and 6 is returned. Slots past the end of
		/// tempHeroList stop the scan.
		/// </summary>
		public static int GetFreeIndex(HeroInfo heroInfo)
		{
			int index = -1;
			for (int i = ChampionArena1[0]; i <= ChampionArena1[1]; i++)
			{
				if (i >= ArenaManager.championHandler.tempHeroList.Count)
				{
					break;
				}
				HeroInfo placedHero = ArenaManager.championHandler.tempHeroList[i];
				if (placedHero == null)
				{
					if (index < 0)
					{
						index = i;
					}
					continue;
				}
				else if (HotFightSettingPanel2.IsRepeatAndNotAdd(placedHero, heroInfo))
				{
					index = -2;
					break;
				}
			}
			if (index >= 0)
			{
				return index;
			}

			for (int i = ChampionArena2[0]; i <= ChampionArena2[1]; i++)
			{
				if (i >= ArenaManager.championHandler.tempHeroList.Count)
				{
					break;
				}
				HeroInfo placedHero = ArenaManager.championHandler.tempHeroList[i];
				if (placedHero == null)
				{
					if (index < 0)
					{
						index = i;
					}
					continue;
				}
				else if (HotFightSettingPanel2.IsRepeatAndNotAdd(placedHero, heroInfo))
				{
					index = -2;
					break;
				}
			}
			if (index >= 0)
			{
				return index;
			}

			for (int i = ChampionArena3[0]; i <= ChampionArena3[1]; i++)
			{
				if (i >= ArenaManager.championHandler.tempHeroList.Count)
				{
					break;
				}
				HeroInfo placedHero = ArenaManager.championHandler.tempHeroList[i];
				if (placedHero == null)
				{
					if (index < 0)
					{
						index = i;
					}
					continue;
				}
				else if (HotFightSettingPanel2.IsRepeatAndNotAdd(placedHero, heroInfo))
				{
					index = -2;
					break;
				}
			}

			return index;
		}

		/// <summary>
		/// Handles dropping one formation icon onto another: unless both slots hold heroes with the
		/// same unitId, the move is refused when the dragged hero conflicts with the target team or
		/// the displaced hero conflicts with the source team. An accepted move goes through this
		/// class's InsertHero, which runs the panel's own insert and refreshes both team items; the
		/// result is 0 on every path.
		/// </summary>
		[ReplaceFunction]
		private static int PositionPanel_OnDragReplacing(ChampionArenaFormationPanel panel, object source, object target)
		{
			ArenaChampionFormationHeroIcon sourceIcon = source as ArenaChampionFormationHeroIcon;
			ArenaChampionFormationHeroIcon targetIcon = target as ArenaChampionFormationHeroIcon;
			UnityEngine.Debug.Log("PositionPanel_OnDragReplacing:" + sourceIcon.gameObject.name + " " + targetIcon.gameObject.name);

			HeroInfo sourceHero = sourceIcon.heroInfo;
			int targetIndex = HotfixGetIconIndex(panel, targetIcon);
			var targetHero = ArenaManager.championHandler.tempHeroList[targetIndex];
			if (targetHero == null || sourceHero.unitId != targetHero.unitId)
			{
				if (!IsCanAdd(sourceHero, targetIndex))
				{
					return 0;
				}
				if (targetHero != null && !IsCanAdd(targetHero, HotfixGetIconIndex(panel, sourceIcon)))
				{
					return 0;
				}
			}
			InsertHero(panel, sourceHero, targetIndex, true);

			var _heroSelectSubPanel = ClassPrivateTool.GetPrivateField(panel, "_heroSelectSubPanel") as HeroSelectSubPanel;
			_heroSelectSubPanel.RefreshItemAll();
			return 0;
		}

		[ReplaceFunction]
		private static void PositionPanel_OnDragModelOut(ChampionArenaFormationPanel panel, object model)
		{
			// After the panel's own handling of a model dragged out, the picker rows are redrawn
			// to match.
			__Hotfix_PositionPanel_OnDragModelOut.Invoke(panel, model);
			var _heroSelectSubPanel = ClassPrivateTool.GetPrivateField(panel, "_heroSelectSubPanel") as HeroSelectSubPanel;
			_heroSelectSubPanel.RefreshItemAll();
		}

		/// <summary>
		/// Maps an icon to its flat slot: item index times TeamSize plus the icon's position in
		/// that item, so item 2, position 1 with TeamSize 6 gives 13; -1 when no item owns the
		/// icon.
		/// </summary>
		private static int HotfixGetIconIndex(ChampionArenaFormationPanel panel, ArenaChampionFormationHeroIcon icon)
		{
			List<ArenaChampionFormationItem> _items = ClassPrivateTool.GetPrivateField(panel, "_items") as List<ArenaChampionFormationItem>;
			for (int i = 0; i < _items.Count; i++)
			{
				ArenaChampionFormationItem item = _items[i];
				int iconPosition = item.GetIcons().IndexOf(icon);
				if (iconPosition != -1)
				{
					return i * ChampionHandler.TeamSize + iconPosition;
				}
			}
			return -1;
		}

		/// <summary>
		/// Checks only the team whose ChampionArena range contains iconIndex, returning false if
		/// any of its slots conflicts with heroInfo; slots beyond tempHeroList are skipped, and an
		/// index outside every range returns true.
		/// </summary>
		private static bool IsCanAdd(HeroInfo heroInfo, int iconIndex)
		{
			if (iconIndex >= ChampionArena1[0] && iconIndex <= ChampionArena1[1])
			{
				for (int i = ChampionArena1[0]; i <= ChampionArena1[1]; i++)
				{
					if (i >= ArenaManager.championHandler.tempHeroList.Count)
					{
						continue;
					}
					HeroInfo placedHero = ArenaManager.championHandler.tempHeroList[i];
					if (HotFightSettingPanel2.IsRepeatAndNotAdd(placedHero, heroInfo))
					{
						return false;
					}
				}

			}
			if (iconIndex >= ChampionArena2[0] && iconIndex <= ChampionArena2[1])
			{
				for (int i = ChampionArena2[0]; i <= ChampionArena2[1]; i++)
				{
					if (i >= ArenaManager.championHandler.tempHeroList.Count)
					{
						continue;
					}
					HeroInfo placedHero = ArenaManager.championHandler.tempHeroList[i];
					if (HotFightSettingPanel2.IsRepeatAndNotAdd(placedHero, heroInfo))
					{
						return false;
					}
				}
			}
			if (iconIndex >= ChampionArena3[0] && iconIndex <= ChampionArena3[1])
			{
				for (int i = ChampionArena3[0]; i <= ChampionArena3[1]; i++)
				{
					if (i >= ArenaManager.championHandler.tempHeroList.Count)
					{
						continue;
					}
					HeroInfo placedHero = ArenaManager.championHandler.tempHeroList[i];
					if (HotFightSettingPanel2.IsRepeatAndNotAdd(placedHero, heroInfo))
					{
						return false;
					}
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Extensions that redraw every hero row of a picker by reaching its private _heroListPanel and
	/// that list's _items; rows with no heroInfo are skipped.
	/// </summary>
	public static class HeroSelectSubPanelEx
	{
		public static void RefreshItemAll(this HeroSelectSubPanel source)
		{
			HeroChooseList _heroListPanel = ClassPrivateTool.GetPrivateField(source, "_heroListPanel") as HeroChooseList;
			_heroListPanel.RefreshItemAll();
		}

		public static void RefreshItemAll(this HeroChooseList source)
		{
			List<HeroChooseListItem> _items = ClassPrivateTool.GetPrivateField(source, "_items") as List<HeroChooseListItem>;
			for (int i = 0; i < _items.Count; i++)
			{
				if (_items[i].heroInfo != null)
				{
					_items[i].RefreshUI();
				}
			}
		}
	}

	public class HeroChooseListItemRepeatHandle
	{
		/// <summary>
		/// Null until the formation panel's Init sets the arena subclass, and reset to null in its
		/// OnDisable.
		/// </summary>
		public static HeroChooseListItemRepeatHandle itemRepeatHandle;

		public virtual bool IsHeroRepeat(HeroInfo heroInfo)
		{
			return false;
		}
	}

	public class HeroChooseListItemRepeatHandle_ChampionArenaFormationPanel : HeroChooseListItemRepeatHandle
	{
		/// <summary>
		/// A hero counts as a repeat only when it is not yet placed and GetFreeIndex returns -2,
		/// meaning a conflict exists and no team has room for it; null and already-placed heroes
		/// return false.
		/// </summary>
		public override bool IsHeroRepeat(HeroInfo heroInfo)
		{
			if (heroInfo == null)
			{
				return false;
			}
			if (ArenaManager.championHandler.tempHeroList.IndexOf(heroInfo) != -1)
			{
				return false;
			}
			if (HotChampionArenaFormationPanel.GetFreeIndex(heroInfo) == -2)
			{
				return true;
			}

			return false;
		}
	}
}
