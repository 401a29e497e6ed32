/*
 * Drives the game through Example.Program's text commands (open a panel, click a path, print,
 * wait) and checks panels and managers while activities change under them. Each Run returns the
 * command's output, so a test can assert on it or just act. StartOn restarts the program on a copy
 * of the shipped player data with one text swapped, to set up a state the shipped data does not
 * hold, such as a smaller stock or a dearer price. Tests read results both through the UI and
 * straight from the managers.
 */
using System;
using System.IO;
using Dalnoro.App.Activity;
using Dalnoro.App.Fight;
using Dalnoro.App.Property;
using Dalnoro.Defined;
using Dalnoro.Hotfix;
using Xunit;

namespace Dalnoro.Tests
{
	/// <summary>Activities as they change while open: drawn heroes, live bars and steps, shop rows' buys, the server's time check.</summary>
	public class ActivityLiveTests : PanelTest
	{
		const string Gacha = "ActivityGachaNewPanel";
		/// <summary>
		/// Rows are reached by appending a row name and a child, as Dup + "0/BuyButton".
		/// </summary>
		const string Dup = "ActivityDuplicateShopPanel/Scroll View/Grid/";
		const string Confirm = "DefaultConfirmAlertPanel/ConfirmButton";
		/// <summary>
		/// xUnit makes a new instance per test, so each test gets its own Program; static state
		/// such as ProjectDefined is still shared.
		/// </summary>
		readonly Example.Program _program = new Example.Program();

		string Run(string line)
		{
			return _program.Run(line);
		}

		// Starts again on the shipped data with one text of it replaced.
		static void StartOn(string text, string replacement)
		{
			// A new GUID name gives each restart its own file, so the shipped file is never
			// written.
			string data = Path.Combine(Path.GetTempPath(), "PlayerData" + Guid.NewGuid() + ".json");
			// If the text is absent, Replace changes nothing and the game starts on the data as
			// shipped, so only the later asserts show the swap took.
			File.WriteAllText(data, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayerData.json")).Replace(text, replacement));
			Example.Program.Start(Path.Combine(AppContext.BaseDirectory, "Config"), data);
		}

		[Fact]
		public void DrawnHeroesAreThePlayersAtOnceUpToTheCap()
		{
			// The cap is saved here and restored in finally; otherwise 14 would stay in force for
			// later tests.
			int cap = ProjectDefined.GetInstance().heroMaxCount;
			ProjectDefined.GetInstance().heroMaxCount = 14;
			try
			{
				Run("open " + Gacha + " 5101");
				Run("click " + Gacha + "/BtnGachaTen");
				// A hero from the draw shows in the fight setting panel with no step in between.
				Assert.Contains("Hero1013", Run("open FightSettingPanel2 1"));
				Assert.Contains("      104\n", Run("print GachaResultPanel"));
				// 14 heroes: one more would pass the cap.
				Run("click " + Gacha + "/BtnGachaOnce");
				// The refused single draw leaves the list at 14, so no hero was added past the
				// cap.
				Assert.Equal("英雄数量已达上限", LastTip());
				Assert.Equal(14, HotfixHeroManager.GetCanFightHeroList().Count);
			}
			finally
			{
				ProjectDefined.GetInstance().heroMaxCount = cap;
			}
		}

		[Fact]
		public void TheResourceBarFollowsTheCounts()
		{
			const string Count = "ActivityCapsuleToyPanel2/ResourcesToolBar1/ResourcesToolBar/1/Icon/Num";
			Run("open ActivityCapsuleToyPanel2 5102");
			Assert.Equal("30", Text(Count));
			Run("open ActivityOneShopMainPanel 3002");
			Run("click ActivityOneShopMainPanel/ActivityOneShopPanel/ShopItem/BuyButton");
			Run("click " + Confirm);
			// The One shop buy costs 5 (30 to 25), and the capsule panel's bar shows it without
			// another open command.
			Assert.Equal("25", Text(Count));
		}

		[Fact]
		public void DuplicateShopRowsBuyAsTheOtherShopsRows()
		{
			Run("open ActivityDuplicateShopPanel 4103");
			// Free: claimed at once, then used up.
			Run("click " + Dup + "1/BuyButton");
			Assert.Equal(1, ItemManager.GetItemCount(1003));
			// The "nothing to click" reply shows that row 2 has no BuyButton after the claim.
			Assert.StartsWith("nothing to click", Run("click " + Dup + "2/BuyButton"));
			// Item cost: after the confirm, counted down.
			Run("click " + Dup + "0/BuyButton");
			// Before the confirm nothing is taken; the confirm takes 5, from 30 to 25.
			Assert.Equal(30, ItemManager.GetItemCount(1002));
			Run("click " + Confirm);
			Assert.Equal(25, ItemManager.GetItemCount(1002));
			Assert.Equal("限购:[afff00]1[-]", Text(Dup + "0/TimesLabel"));

			// Paid: handed to the channel, which answers unpaid.
			StartOn("\"limit\": [3]}], \"getTimes\": {\"1\": 1}}", "\"limit\": [3]}]}");
			Run("open ActivityDuplicateShopPanel 4103");
			// Console captures what the click writes, which must include the channel's unpaid
			// answer.
			Assert.Contains("unpaid", Console(() => Run("click " + Dup + "0/BuyButton")));
		}

		[Fact]
		public void AQuickBuyTooDearOpensTheGetPanelOrGetWayAndClaimsNothing()
		{
			// Cutting the 1001 stock from 50 to 5 makes the quick-buy's cost of 10 too dear.
			StartOn("\"1001\": 50", "\"1001\": 5");
			Run("open ActivityDuplicateShopPanel 4103");
			Run("click ActivityDuplicateShopPanel/DragContainer/BarScrollView/Grid/ActivityBarItem/AddButton");
			Run("click ActivityShopBuyPanel/ConfirmButton");
			Assert.True(UIManager.IsModuleActiveInHierarchy("RechargePanel"));
			// The refused buy takes nothing: 5 stays 5 and no 1003 is given.
			Assert.Equal(5, ItemManager.GetItemCount(1001));
			Assert.Equal(0, ItemManager.GetItemCount(1003));

			// An item without a get panel of its own: where to get it.
			StartOn("\"id\": 1001, \"count\": 10}], \"getList\": [{\"type\": 5, \"id\": 1003", "\"id\": 1002, \"count\": 40}], \"getList\": [{\"type\": 5, \"id\": 1003");
			Run("open ActivityDuplicateShopPanel 4103");
			Run("click ActivityDuplicateShopPanel/DragContainer/BarScrollView/Grid/ActivityBarItem/AddButton");
			Run("click ActivityShopBuyPanel/ConfirmButton");
			// GetWayPanel's module data is an object array whose first entry is the item
			// definition it was opened for.
			Assert.Equal(1002u, ((ItemDefinition)((object[])UIManager.GetModuleData("GetWayPanel"))[0]).id);
			Assert.Equal(30, ItemManager.GetItemCount(1002));
			Assert.Equal(0, ItemManager.GetItemCount(1003));
		}

		[Fact]
		public void GettingAndSpendingMoveThePilePrizeStepsLive()
		{
			Run("open ActivityGmShopMainPanel");
			Assert.Equal("250/500", Text("ActivityGmShopMainPanel/Bar/ProLabel"));
			// The free GM offer gives one GM experience.
			Run("click ActivityGmShopMainPanel/ActivityGmShopPanel/ScrollView/Grid/2/BuyButton");
			// 250 plus the one experience gives 251.
			Assert.Equal("251/500", Text("ActivityGmShopMainPanel/Bar/ProLabel"));

			// A quick-buy spends ten diamonds.
			Run("open ActivityCarinvalPrizeItem 6103 1");
			Run("open ActivityDuplicateShopPanel 4103");
			Run("click ActivityDuplicateShopPanel/DragContainer/BarScrollView/Grid/ActivityBarItem/AddButton");
			Run("click ActivityShopBuyPanel/ConfirmButton");
			// The label moves by the ten spent, 250 to 260.
			Assert.Equal("260/500", Text("ActivityCarinvalPrizeItem/Bar/SetpLabel"));
			Assert.Equal(160, ActivityManager.GetActivityInfo(6102).step);
		}

		[Fact]
		public void AfterTheEndTheServerRefusesAndTheGamesErrorPathRuns()
		{
			// A claim confirmed after the end: the One shop's error event.
			uint failed = 0;
			HotActivityManager.HotfixOnGetActivityAwardError += (id, subId) => failed = id;
			UIManager.ShowModule("ActivityOneShopMainPanel", ActivityManager.GetActivityInfo(3002));
			Run("click ActivityOneShopMainPanel/ActivityOneShopPanel/ShopItem/BuyButton");
			// The wait runs past the activity's end, so the confirm that follows is refused.
			Run("wait 300000");
			Run("click " + Confirm);
			// failed starts at 0, so 3002 can only come from the handler.
			Assert.Equal(3002u, failed);
			// 30 of 1002 remain, so the refused claim took nothing.
			Assert.Equal(30, ItemManager.GetItemCount(1002));

			// A draw: refused, nothing taken nor given.
			Run("open " + Gacha + " 5101");
			Run("click " + Gacha + "/BtnGachaTen");
			// The refused draw keeps all 10 of item 1006 and the heroes at 4.
			Assert.Equal(10, ItemManager.GetItemCount(1006));
			Assert.Equal(4, HotfixHeroManager.GetCanFightHeroList().Count);
		}
	}
}
