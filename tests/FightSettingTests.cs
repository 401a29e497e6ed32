/*
 * Opens FightSettingPanel2 for one fight way after another through the example program and checks
 * which heroes it lists and in what order. It also checks how picking, dragging off, saving and
 * closing change FightManager.fightSetting, the shown power and the formation saved on the server.
 * Open returns the live panel transform, so later reads act on the same object the panel refreshes
 * in place. HeroList folds the hero list into one string so that order and death marks are checked
 * in a single assertion.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnoro.App;
using Dalnoro.App.Activity;
using Dalnoro.App.Fight;
using Dalnoro.App.Property;
using Dalnoro.App.UI;
using Dalnoro.Defined;
using Dalnoro.Hotfix;
using Qingame.Sproto;
using UnityEngine;
using Xunit;

namespace Dalnoro.Tests
{
	public class FightSettingTests : GameTest
	{
		const string Panel = "FightSettingPanel2";

		/// <summary>
		/// The meaning of extra depends on the way: a boss id for TIME_LIMIT_BOSS (3001) and a node
		/// for HERO_LEGEND (45).
		/// </summary>
		static Transform Open(FightWayType way, uint extra = 0)
		{
			new Example.Program().Run("open " + Panel + " " + (uint)way + " " + extra);
			return UIManager.GetModule(Panel).transform;
		}

		static string HeroList(Transform panel)
		{
			// Children are named "Hero" plus a uid, and Substring(4) drops the prefix. A child
			// holding a "Dead" object gets an "x", so "Hero2" with Dead gives "2x".
			return string.Join(",", panel.Find("HeroList").Cast<Transform>().Select(t => t.name.Substring(4) + (t.Find("Dead") != null ? "x" : "")));
		}

		[Fact]
		public void OrdinaryFightOpensOnTheGeneralListWithTitleAndSavedLineUp()
		{
			Transform panel = Open(FightWayType.NORMAL);
			Assert.Equal("1,2,3,4", HeroList(panel));
			Assert.Equal("剑士", Text(panel, "Positions/Pos0"));
			Assert.Equal("普通战斗", Text(panel, "ExtendGrid/TitleShowExtend"));
			Assert.False(panel.Find("ExtendGrid/HonorShowExtend").gameObject.activeSelf);
			Assert.False(panel.Find("Extend/ListTabBar").gameObject.activeSelf);
			// Only the first TabBar on the camp bar is read; it starts on tab 0 with no tab
			// animation attached.
			TabBar camp = panel.Find("CampTabBar").GetComponents<TabBar>()[0];
			Assert.Equal(0, camp.SelectIndex);
			Assert.Empty(camp.GetComponents<TabBarAnimation>());
			// Hero 1 and the saved pet 501.
			Assert.Equal("1400", Text(panel, "FightPower"));

			// Opened without a FightParam: an ordinary fight's line-up.
			Assert.StartsWith(Panel, new Example.Program().Run("open " + Panel));
			Assert.Equal("1,2,3,4", HeroList(panel));
			Assert.Equal("普通战斗", Text(panel, "ExtendGrid/TitleShowExtend"));
			Assert.False(panel.Find("Extend/ListTabBar").gameObject.activeSelf);
		}

		[Fact]
		public void EachModeListsItsOwnHeroesAndPower()
		{
			Transform panel = Open(FightWayType.SNOW_ZONE);
			// The snow zone lists only two heroes and shows its own power of 1250.
			Assert.Equal("1,2", HeroList(panel));
			Assert.Equal("1250", Text(panel, "FightPower"));
			Assert.Equal("雪域", Text(panel, "ExtendGrid/TitleShowExtend"));

			// The fair arena's heroes in its order, with their power there.
			panel = Open(FightWayType.FAIR_ARENA);
			Assert.Equal("9002,9001", HeroList(panel));
			// Clicking places hero 9001, and the power shown is its fair-arena power, not its own.
			Click(panel, "HeroList/Hero9001");
			Assert.Equal("1000", Text(panel, "FightPower"));

			// The dead hero stays listed and marked; the unowned dead one is left out.
			panel = Open(FightWayType.HERO_PATH);
			Assert.Equal("1,3,4,2x", HeroList(panel));
			// The dead hero is listed but cannot be placed, so the line-up stays empty.
			Click(panel, "HeroList/Hero2");
			Assert.Empty(FightManager.fightSetting.heroList);

			// At the level limit (40) and alive, then the living added heroes.
			panel = Open(FightWayType.HERO_PATH_PVE);
			Assert.Equal("1,8001", HeroList(panel));

			// The recommended hero lists first; the fixed one is placed at its place.
			panel = Open(FightWayType.TIME_LIMIT_BOSS, 3001);
			Assert.Equal("6001,6002", HeroList(panel));
			// The fixed hero 6002 is already placed on open and is the only one in the line-up.
			Assert.Equal(6002ul, FightManager.fightSetting.heroList.Single().uid);

			// Tab 0: own heroes of the node's level; tab 1: added heroes, those of used friends last.
			panel = Open(FightWayType.HERO_LEGEND, 45);
			Assert.True(panel.Find("Extend/ListTabBar").gameObject.activeSelf);
			Assert.Equal("1,2", HeroList(panel));
			// Tab 1 swaps the list to the added heroes.
			Click(panel, "Extend/ListTabBar/Tab1");
			Assert.Equal("7002,7001", HeroList(panel));
		}
	

		[Fact]
		public void PickingPlacesAHeroButNotASecondOfTheSameUnit()
		{
			Transform panel = Open(FightWayType.NORMAL);
			// Hero 2 (900) joins hero 1 (1200) and pet 501 (200), so the power goes from 1400 to
			// 2300.
			Click(panel, "HeroList/Hero2");
			Assert.Equal("弓手", Text(panel, "Positions/Pos1"));
			Assert.Equal("2300", Text(panel, "FightPower"));

			Click(panel, "HeroList/Hero3");
			// Hero 3 shares a unit with a placed hero; the refusal shows as the last float tip,
			// and the line-up stays {1, 2}.
			Assert.Equal("同一队伍不能上阵重复英雄", UIManager.floatTips.Last());
			Assert.Equal(new uint[] { 1, 2 }, FightManager.fightSetting.heroList.Select(h => h.uid));

			// Picking a placed hero takes it off; then the other of its unit may go on.
			Click(panel, "HeroList/Hero1");
			Click(panel, "HeroList/Hero3");
			// Removal keeps the order of the rest, and the new hero is appended at the end.
			Assert.Equal(new uint[] { 2, 3 }, FightManager.fightSetting.heroList.Select(h => h.uid));
		}

		[Fact]
		public void DraggingOffRemovesAHeroButNotALegendAddedOne()
		{
			Transform panel = Open(FightWayType.NORMAL);
			// Dropping hero 1 off its place empties the line-up; only the pet's 200 power remains.
			Drop(panel, "Positions/Pos0");
			Assert.Empty(FightManager.fightSetting.heroList);
			Assert.Equal("", Text(panel, "Positions/Pos0"));
			Assert.Equal("200", Text(panel, "FightPower"));
			// An empty place gives nothing to remove.
			Drop(panel, "Positions/Pos0");

			panel = Open(FightWayType.HERO_LEGEND);
			Click(panel, "Extend/ListTabBar/Tab1");
			Click(panel, "HeroList/Hero7001");
			// A hero added from the legend tab stays placed when dragged off, so its 1500 power
			// holds.
			Drop(panel, "Positions/Pos0");
			Assert.Equal(7001ul, FightManager.fightSetting.heroList.Single().uid);
			Assert.Equal("1500", Text(panel, "FightPower"));
		}

		[Fact]
		public void SaveStoresTheFormationOnTheServerAndGoesOnWithSnowSave()
		{
			Transform panel = Open(FightWayType.NORMAL);
			// Reads the panel's private FightParam to hook goCallBack and to set passHotData
			// directly.
			FightParam param = (FightParam)ClassPrivateTool.GetPrivateField(panel.GetComponent<FightSettingPanel2>(), "_fightParam");
			int gone = 0;
			param.goCallBack = p => gone++;
			Click(panel, "HeroList/Hero2");
			// Clearing the pet before the save gives 1200 + 900 = 2100 once the panel refreshes
			// from the saved formation.
			FightManager.fightSetting.petUid = 0;
			Click(panel, "SaveBtn");
			Assert.Equal(0, gone);
			// The saved formation has no pet now: the power follows.
			Assert.Equal("2100", Text(panel, "FightPower"));
			// The server's saved formation for the way: two heroes with hero 2 second, and pet uid
			// 0.
			SpObject normal = SavedFormation((int)FightWayType.NORMAL);
			Assert.Equal(2, normal["heroes"].Count);
			Assert.Equal(2, normal["heroes"][1]["uid"].AsInt());
			Assert.Equal(0, normal["petUid"].AsInt());

			// goCallBack runs only when snowSave is "1"; with "0", or with no key, the save does
			// not go on to the fight.
			param.passHotData["snowSave"] = "0";
			Click(panel, "SaveBtn");
			Assert.Equal(0, gone);
			param.passHotData["snowSave"] = "1";
			Click(panel, "SaveBtn");
			Assert.Equal(1, gone);
		}

		[Fact]
		public void SkipToggleIsHiddenInSaveModeOfTheSnowZoneOnly()
		{
			FightParam param = new FightParam { fightWayType = (int)FightWayType.SNOW_ZONE, isSaveMode = true };
			// Both ShowModule calls reuse the same panel object, so the transform read once
			// reflects the second call.
			UIManager.ShowModule(Panel, param);
			Transform panel = UIManager.GetModule(Panel).transform;
			Assert.False(panel.Find("SkipFightBtn").gameObject.activeSelf);
			UIManager.ShowModule(Panel, new FightParam { fightWayType = (int)FightWayType.NORMAL, isSaveMode = true });
			Assert.True(panel.Find("SkipFightBtn").gameObject.activeSelf);
		}

		[Fact]
		public void CloseDropsTheListenersAndTellsIt()
		{
			Transform panel = Open(FightWayType.NORMAL);
			int closed = 0;
			System.Action onClose = () => closed++;
			HotFightSettingPanel2.OnFightSettingPanel2Close += onClose;
			try
			{
				// The close raises the static close event exactly once and hides the panel object.
				Click(panel, "CloseBtn");
				Assert.Equal(1, closed);
				Assert.False(panel.gameObject.activeSelf);
				// A save after the close no longer touches the screen.
				FightManager.fightSetting.petUid = 0;
				// The pet is cleared and saved, yet the panel still shows 1400 because its save
				// listener was dropped on close.
				FightManager.formationHandler.SaveFormation(FightManager.fightSetting.ToFormation());
				Assert.Equal("1400", Text(panel, "FightPower"));
			}
			finally
			{
				// Unsubscribed in finally so a failed assertion cannot leave the handler on the
				// static event for later tests.
				HotFightSettingPanel2.OnFightSettingPanel2Close -= onClose;
			}
		}
	}
}
