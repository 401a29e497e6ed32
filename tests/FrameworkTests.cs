/*
 * Tests single pieces of the framework on their own: the popup flow that reopens the side panel,
 * the choice of fighter skin, FightSubSceneHandler.Show, building FightUnitInfo from table and
 * proto data, and two items built from UI prefabs. The scene test sends Console output to a
 * StringWriter to count refresh messages, then restores the old writer in finally so later tests
 * still print.
 */
using System;
using System.Collections;
using System.IO;
using Dalnoro.App;
using Dalnoro.App.Activity;
using Dalnoro.App.Fight;
using Dalnoro.App.Pet;
using Dalnoro.App.Popup;
using Dalnoro.App.UI;
using Dalnoro.App.Unit;
using Dalnoro.Hotfix;
using Dalnoro.Module;
using Qingame.Sproto;
using UnityEngine;
using Xunit;

namespace Dalnoro.Tests
{
	public class FrameworkTests : GameTest
	{
		[Fact]
		public void SidePanelOpensAtTheStartAndAgainWhenTheConfirmAlertCloses()
		{
			// The side panel is open after startup; it is hidden here so that its reopening can be
			// seen.
			Assert.True(UIManager.IsModuleActiveInHierarchy(ActivityPeripheryHandler.PanelName));
			UIManager.HideModule(ActivityPeripheryHandler.PanelName);

			// While the alert is open nothing opens; its close opens the side panel again.
			UIManager.ShowAlert("DefaultConfirmAlertPanel", "?", null);
			// AutoShowNotify opens nothing while the alert is up; the confirm click prints
			// nothing, clears isPopup and reopens the side panel.
			PopupManager.AutoShowNotify();
			Assert.False(UIManager.IsModuleActiveInHierarchy(ActivityPeripheryHandler.PanelName));
			Assert.Equal("", new Example.Program().Run("click DefaultConfirmAlertPanel/ConfirmButton"));
			Assert.False(PopupManager.isPopup);
			Assert.True(UIManager.IsModuleActiveInHierarchy(ActivityPeripheryHandler.PanelName));
		}

		[Fact]
		public void FighterSkinComesFromPetShowIdElseUnitSkin()
		{
			// A null pet gives 0; otherwise a nonzero showId wins, and a showId of 0 or a missing
			// petInfo falls back to skinId (3).
			Assert.Equal(0u, FightUnitManager.GetFightUnitSkinId(1, null));
			Assert.Equal(7u, FightUnitManager.GetFightUnitSkinId(1, new FightPetMobile { skinId = 3, petInfo = new PetInfo { showId = 7 } }));
			Assert.Equal(3u, FightUnitManager.GetFightUnitSkinId(1, new FightPetMobile { skinId = 3, petInfo = new PetInfo() }));
			Assert.Equal(3u, FightUnitManager.GetFightUnitSkinId(1, new FightPetMobile { skinId = 3 }));
		}

		[Fact]
		public void FightSceneShownAgainOnceWithToolBar()
		{
			FightSubSceneHandler handler = new FightSubSceneHandler();
			// A fresh handler whose scene starts inactive, so Show has to switch it on.
			handler.fightScene = new GameObject("FightScene").AddComponent<FightScene>();
			handler.fightScene.gameObject.SetActive(false);
			StringWriter log = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(log);
			try
			{
				handler.Show("again");
				handler.Show("again");
				Assert.True(UIManager.IsModuleActiveInHierarchy("ToolBar"));
				Assert.True(handler.fightScene.gameObject.activeSelf);
				// Two Shows with "again" refresh the resources only once.
				Assert.Equal(1, Count(log.ToString(), "resources refreshed"));

				// Any other data runs the game's own Show, which refreshes every time.
				handler.Show(null);
				Assert.Equal(2, Count(log.ToString(), "resources refreshed"));
			}
			finally
			{
				Console.SetOut(stdout);
			}
		}

		static int Count(string text, string part)
		{
			// Occurrences are the number of split parts less one: "x a x" split on "x" gives 3
			// parts, so 2.
			return text.Split(part).Length - 1;
		}

		[Fact]
		public void FightUnitFromTableKeepsRecordedPowerAndShownClothes()
		{
			// A nonzero userId marks a player's hero: the power comes from FightPower in the "g"
			// JSON, the skin from clothes (12), and monsterId is cleared to 0.
			Hashtable data = new Hashtable { { "monsterId", 900L }, { "heroId", 11L }, { "userId", 10002L }, { "skinId", 1L }, { "clothes", 12L }, { "g", "{\"FightPower\":4321}" } };
			FightUnitInfo info = FightUnitInfo.CreateFromTable(data);
			Assert.Equal("4321", info.heroInfo.passHotData["recordFightPower"]);
			Assert.Equal(12u, info.skinId);
			Assert.Equal(0u, info.monsterId);

			// Without FightPower the recorded power is "0", and with userId 0 the monster id 900
			// is kept.
			data["g"] = "{}";
			data["userId"] = 0L;
			info = FightUnitInfo.CreateFromTable(data);
			Assert.Equal("0", info.heroInfo.passHotData["recordFightPower"]);
			Assert.Equal(900u, info.monsterId);

			// A monster with extras keeps its own skin.
			data.Remove("heroId");
			info = FightUnitInfo.CreateFromTable(data);
			Assert.Null(info.heroInfo);
			Assert.Equal(1u, info.skinId);
		}

		[Fact]
		public void FightUnitFromProtoTakesShownClothesAndClearsPlayerMonster()
		{
			// The proto path follows the same rules as the table: clothes as skin, and the monster
			// id cleared for a player's unit.
			SpObject data = new SpObject();
			data.Insert("monsterId", 900);
			data.Insert("heroId", 11);
			data.Insert("userId", 10002);
			data.Insert("skinId", 1);
			data.Insert("clothes", 12);
			FightUnitInfo info = FightUnitInfo.CreateFromProto(data);
			Assert.Equal(12u, info.skinId);
			Assert.Equal(0u, info.monsterId);
		}

		[Fact]
		public void ChampionPetRowShowsPetAndNewerRecord()
		{
			// The prefab is instantiated with no parent, and the item component is added by hand.
			ChampionPetFightSettingListItem row = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/ChampionPetFightSettingListItem"), null).AddComponent<ChampionPetFightSettingListItem>();
			row.Info = new PetInfo { uid = 501, petId = 1, level = 20 };
			row.RefreshUI();
			Assert.Equal("火焰幼龙", row.transform.Find("Name").GetComponent<UILabel>().text);
			Assert.Equal("20", row.transform.Find("Level").GetComponent<UILabel>().text);
			Assert.Equal("petQualityBig_4", row.transform.Find("Rarity").GetComponent<UISprite>().spriteName);
			// The Flag shows only when the row is selected.
			Assert.False(row.transform.Find("Flag").gameObject.activeSelf);
			// uid 501 has a newer record (pet 2) in the server's data: the icon is drawn from it.
			Assert.Equal("pet_icon_2", row.transform.Find("Icon").GetComponent<UISprite>().spriteName);

			row.Info = new PetInfo { uid = 777, petId = 1, level = 20 };
			row.isSelect = true;
			row.RefreshUI();
			// uid 777 has no newer record, so the icon follows the row's own petId 1.
			Assert.Equal("pet_icon_1", row.transform.Find("Icon").GetComponent<UISprite>().spriteName);
			Assert.True(row.transform.Find("Flag").gameObject.activeSelf);
		}

		[Fact]
		public void ThroneSwitchButtonHoldsItsLabels()
		{
			// HotfixItem binds its panel by hotfix name; the button's fields then point at the
			// prefab root and its timeLabel2 label.
			GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/SwithThroneBtn"), null);
			HotfixItem item = go.AddComponent<HotfixItem>();
			item.InitWithHotfixName("SwithThroneBtn");
			SwithThroneBtn btn = item.panel as SwithThroneBtn;
			Assert.Same(go, btn.btnGameObject);
			Assert.Same(go.transform.Find("timeLabel2").GetComponent<UILabel>(), btn.timeLabel2);
		}

		[Fact]
		public void ExampleOpensAModuleAndPrintsItsTree()
		{
			// The example's open command returns the module's printed tree, which starts with the
			// module name.
			string printed = new Example.Program().Run("open ToolBar");
			Assert.StartsWith("ToolBar", printed);
		}
	}
}
