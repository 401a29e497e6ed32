/*
 * Checks the three activity shops end to end by sending the example Program text commands and then
 * reading labels, sprite names, shown flags, item counts, tips and the activity's claim counts.
 * The commands are open (a panel, with an activity id), click (a path) and wait (seconds). Time
 * moves only through wait, so countdowns and shop ends are reached by waiting whole days in
 * seconds. Purchases are made by clicking buy buttons, then the confirm alert or the quick-buy
 * panel, with counts and labels read after each step.
 */
using System;
using System.IO;
using Dalnoro.App.Activity;
using Dalnoro.App.Property;
using Dalnoro.Defined;
using Dalnoro.App.UI;
using Dalnoro.Hotfix;
using Example;
using UnityEngine;
using Xunit;

namespace Dalnoro.Tests
{
	/// <summary>
	/// The Out, Zone and Duplicate shops, driven through the example's commands on the shipped data (Out
	/// shop 4101, Zone shop 4102, Duplicate shop 4103 with its relation 4104, which ends a day before it).
	/// </summary>
	public class OutZoneDuplicateShopTests : PanelTest
	{
		/// <summary>
		/// Row paths under each Grid use the row's place in the list, so OutRows + "5" is the sixth
		/// offer shown, which the tests expect to be the sold-out one.
		/// </summary>
		const string Out = "ActivityOutShopMainPanel/ActivityOutShopPanel/";
		const string OutRows = Out + "ScrollView/Grid/";
		const string Zone = "ActivityZoneShopPanel/";
		const string ZoneRows = Zone + "ScrollView/Grid/";
		const string Dup = "ActivityDuplicateShopPanel/";
		/// <summary>
		/// Bar reaches the first item of the Duplicate shop's bar; the tests add "#1" to it to
		/// reach the second, the title item.
		/// </summary>
		const string Bar = Dup + "DragContainer/BarScrollView/Grid/ActivityBarItem";
		/// <summary>
		/// The confirm button of the alert that an item-cost purchase opens before anything is
		/// spent.
		/// </summary>
		const string Confirm = "DefaultConfirmAlertPanel/ConfirmButton";

		/// <summary>
		/// xUnit makes a new instance of the test class for each test, so each test drives its own
		/// Program.
		/// </summary>
		readonly Program _program = new Program();

		/// <summary>
		/// Runs a command and drops its reply, for commands such as open and wait whose reply the
		/// test does not check.
		/// </summary>
		void Run(string line)
		{
			_program.Run(line);
		}

		// Clicks the object at the path; it must be there.
		void Click(string path)
		{
			Assert.Equal("", _program.Run("click " + path));
		}

		[Fact]
		public void OutShopShowsItsTextCountdownAndOffersWithTheSoldOutLast()
		{
			Run("open ActivityOutShopMainPanel 4101");
			Assert.Equal("独立商店限时开放", Text(Out + "DesLabel"));
			Assert.Equal("剩余时间:2天00:00:00", Text(Out + "TimeLabel"));
			// Two days is 172800 seconds; one second later 172799 remain, one day and 86399
			// seconds, shown as 1天23:59:59.
			Run("wait 1");
			Assert.Equal("剩余时间:1天23:59:59", Text(Out + "TimeLabel"));

			Assert.Equal("超值礼包", Text(OutRows + "0/NameLabel"));
			Assert.Equal("¥6", Text(OutRows + "0/BuyButton/MoneyCost/PriceLabel"));
			Assert.Equal("item_1001", Find(OutRows + "0/ScrollView/Grid/CommonIcon").GetComponent<UISprite>().spriteName);
			// Row 1 can be bought twice more; the purchase test buys it once and the count drops
			// to 1.
			Assert.Equal("限购:[afff00]2[-]", Text(OutRows + "1/TimesLabel"));
			Assert.Equal("10", Text(OutRows + "1/BuyButton/ItemCost/PriceLabel"));
			Assert.Equal("item_1002", Find(OutRows + "1/BuyButton/ItemCost/PriceIcon").GetComponent<UISprite>().spriteName);
			Assert.Equal("免费", Text(OutRows + "2/BuyButton/Free"));
			// The section-34 reward gets no icon; the unlimited offer shows no count.
			Assert.Equal(1, Find(OutRows + "2/ScrollView/Grid").childCount);
			Assert.False(Shown(OutRows + "4/TimesLabel"));
			Assert.Equal("已售罄", Text(OutRows + "5/NameLabel"));
			Assert.True(Shown(OutRows + "5/Purchased"));
			Assert.False(Shown(OutRows + "5/BuyButton"));
		}

		[Fact]
		public void OutShopWithoutAnActivityLogsItsErrorAndShowsNothing()
		{
			// errors holds what opening the panel without an activity id wrote, which must name
			// the missing Out shop activity.
			string errors = Console(() => Run("open ActivityOutShopMainPanel"), true);
			Assert.Contains("没有配独立展示商店活动", errors);
			// The shop panel was never set up.
			Assert.Equal(0, Find("ActivityOutShopMainPanel/ActivityOutShopPanel").childCount);
		}

		[Fact]
		public void ZoneShopListsItsOffers()
		{
			Run("open ActivityZoneShopPanel 4102");
			// The Zone panel hides its description label, where the Out panel shows one.
			Assert.False(Shown(Zone + "DesLabel"));
			Assert.Equal("剩余时间:2天00:00:00", Text(Zone + "TimeLabel"));
			Assert.Equal("外域礼包", Text(ZoneRows + "0/NameLabel"));
			Assert.Equal("¥30", Text(ZoneRows + "0/BuyButton/MoneyCost/PriceLabel"));
			Assert.Equal("限购:[afff00]3[-]", Text(ZoneRows + "1/TimesLabel"));
			Assert.Equal("5", Text(ZoneRows + "1/BuyButton/ItemCost/PriceLabel"));
			Assert.Equal("item_1004", Find(ZoneRows + "1/ScrollView/Grid/CommonIcon").GetComponent<UISprite>().spriteName);
			Assert.Equal("免费", Text(ZoneRows + "2/BuyButton/Free"));
			// An award with no product on sale is bought with its cost item.
			Assert.False(Shown(ZoneRows + "3/BuyButton/MoneyCost"));
			Assert.Equal("5", Text(ZoneRows + "3/BuyButton/ItemCost/PriceLabel"));
			// Listed vertically: each row below the one before.
			Assert.True(Find(ZoneRows + "2").localPosition.y < Find(ZoneRows + "1").localPosition.y);
			Assert.Equal(Find(ZoneRows + "1").localPosition.x, Find(ZoneRows + "2").localPosition.x);
		}

		[Fact]
		public void BuyingWithItemsAsksThenClaimsAndCountsDown()
		{
			Run("open ActivityOutShopMainPanel 4101");
			Click(OutRows + "1/BuyButton");
			Assert.Equal("是否消耗GM币，购买该物品", Text("DefaultConfirmAlertPanel/TextLabel"));
			// Item 1002 starts at 30 and asking spends nothing; confirming takes the row's cost of
			// 10, leaving 20, and gives 5 of item 1003.
			Assert.Equal(30, ItemManager.GetItemCount(1002));
			Click(Confirm);
			Assert.Equal(20, ItemManager.GetItemCount(1002));
			Assert.Equal(5, ItemManager.GetItemCount(1003));
			Assert.Equal("限购:[afff00]1[-]", Text(OutRows + "1/TimesLabel"));

			Run("open ActivityZoneShopPanel 4102");
			Click(ZoneRows + "1/BuyButton");
			Click(Confirm);
			Assert.Equal(15, ItemManager.GetItemCount(1002));
			// Zone row 1 takes 5 more of item 1002, 20 − 5 = 15, gives one item 1004, and its
			// limit drops from 3 to 2.
			Assert.Equal(1, ItemManager.GetItemCount(1004));
			Assert.Equal("限购:[afff00]2[-]", Text(ZoneRows + "1/TimesLabel"));
		}

		[Fact]
		public void FreeOffersAreClaimedAtOnce()
		{
			Run("open ActivityOutShopMainPanel 4101");
			Click(OutRows + "2/BuyButton");
			Assert.False(UIManager.IsModuleActiveInHierarchy("DefaultConfirmAlertPanel"));
			// A free offer opens no confirm alert; this one claim gives item 1003 and already
			// marks the row purchased.
			Assert.Equal(1, ItemManager.GetItemCount(1003));
			Assert.True(Shown(OutRows + "2/Purchased"));

			Run("open ActivityZoneShopPanel 4102");
			Click(ZoneRows + "2/BuyButton");
			Click(ZoneRows + "2/BuyButton");
			// Item 1003 goes from 1 to 3 over the two Zone claims, and the activity counts both
			// under getTimes entry 3.
			Assert.Equal(3, ItemManager.GetItemCount(1003));
			Assert.Equal(2, ActivityManager.GetActivityInfo(4102).getTimes[3]);
		}

		[Fact]
		public void PaidOffersJoinThenTheChannelAnswersUnpaidAndAJoinErrorStopsTheWait()
		{
			Run("open ActivityOutShopMainPanel 4101");
			Run("open ActivityZoneShopPanel 4102");
			string log = Console(() =>
			{
				Click(OutRows + "0/BuyButton");
				Click(ZoneRows + "0/BuyButton");
			});
			// Neither payment goes through, since the channel answers unpaid, so item 1001 stays
			// at 50.
			Assert.Contains("pay com.dalnoro.gm6: unpaid", log);
			Assert.Contains("pay com.dalnoro.gm30: unpaid", log);
			Assert.Equal(50, ItemManager.GetItemCount(1001));
			Assert.Equal("限购:[afff00]1[-]", Text(OutRows + "0/TimesLabel"));
			// The join answered the click: another join of the offer sends no payment.
			Assert.DoesNotContain("pay", Console(() => ActivityManager.ReqJoinActivity(4101, 1, null, 1)));

			// A join of the Out shop refused by the server, while its paid row waits.
			ActivityManager.ReqJoinActivity(4101, 99, null, 1);
			// The refusal shows this tip once: after the tips are cleared, the same refused join
			// adds none, which is how the test checks that the wait ended.
			Assert.Equal("无法继续购买", LastTip());
			UIManager.floatTips.Clear();
			ActivityManager.ReqJoinActivity(4101, 99, null, 1);
			Assert.Empty(UIManager.floatTips);
		}

		[Fact]
		public void OffersAreRefusedBelowTheVipPastTheLimitWithTooFewItemsAndOnceOver()
		{
			Run("open ActivityOutShopMainPanel 4101");
			Click(OutRows + "3/BuyButton");
			Assert.Equal("Vip等级不足,无法购买", LastTip());
			// A used-up row's button is hidden, so the example takes no click; the row's own check still refuses.
			Assert.StartsWith("nothing to click", _program.Run("click " + OutRows + "5/BuyButton"));
			// Calling the listener's onClick directly goes past the hidden button and reaches the
			// row's own limit check.
			UIEventListener.Get(Find(OutRows + "5/BuyButton").gameObject).onClick(null);
			Assert.Equal("兑换次数已上限", LastTip());
			Click(OutRows + "4/BuyButton");
			// Too few of the cost item opens GetWayPanel instead of the confirm alert; its module
			// data is an object array whose first entry is the definition of the missing item,
			// 1004.
			Assert.Equal(1004u, ((ItemDefinition)((object[])UIManager.GetModuleData("GetWayPanel"))[0]).id);
			Assert.False(UIManager.IsModuleActiveInHierarchy("DefaultConfirmAlertPanel"));

			Run("open ActivityZoneShopPanel 4102");
			// 172800 seconds is the two days both shops had left, so both have ended.
			Run("wait 172800");
			Assert.Equal("活动已结束", Text(Zone + "TimeLabel"));
			Click(ZoneRows + "2/BuyButton");
			Assert.Equal("活动已结束", LastTip());
			// The Out panel opened earlier is still there and its free row now gives the ended tip
			// as well, so item 1003 stays 0.
			Click(OutRows + "2/BuyButton");
			Assert.Equal("活动已结束", LastTip());
			Assert.Equal(0, ItemManager.GetItemCount(1003));
		}

		[Fact]
		public void DuplicateShopListsItsOffersWhileItsRelationRunsAndItsBar()
		{
			Run("open ActivityDuplicateShopPanel 4103");
			Assert.Equal("副本开启期间可兑换", Text(Dup + "DesLabel"));
			Assert.Equal("剩余时间:2天00:00:00", Text(Dup + "TimeLabel"));
			Assert.False(Shown(Dup + "TimeLabel/EndLabel"));
			// Two a line; the bar offer is not listed; the sold-out offer comes last.
			Assert.Equal("进阶石兑换", Text(Dup + "Scroll View/Grid/0/NameLabel"));
			Assert.Equal("免费药水", Text(Dup + "Scroll View/Grid/1/NameLabel"));
			// Rows 0 and 1 share a y, so they sit on one line.
			Assert.Equal(Find(Dup + "Scroll View/Grid/0").localPosition.y, Find(Dup + "Scroll View/Grid/1").localPosition.y);
			Assert.Equal("副本礼包", Text(Dup + "Scroll View/Grid/2/NameLabel"));
			Assert.True(Shown(Dup + "Scroll View/Grid/2/Purchased"));
			Assert.Equal(3, Find(Dup + "Scroll View/Grid").childCount);
			// The bar: the quick-buy offer's item with an add button, then the title item without.
			Assert.True(Shown(Dup + "DragContainer"));
			Assert.Equal("item_1003", Find(Bar + "/Icon").GetComponent<UISprite>().spriteName);
			Assert.True(Shown(Bar + "/AddButton"));
			// The title item shows 30, the count held of item 1002, which becomes the first bar
			// item once the relation ends.
			Assert.Equal("30", Text(Bar + "#1/NumLabel"));
			Assert.False(Shown(Bar + "#1/AddButton"));

			// The relation has ended: no offers, only the title item.
			Run("wait 86400");
			// Reopening after a day redraws the panel; the relation 4104 ends a day before 4103,
			// so its offers are gone while 4103 still runs.
			Run("open ActivityDuplicateShopPanel 4103");
			Assert.False(Shown(Dup + "Scroll View/Grid/0"));
			Assert.Equal("item_1002", Find(Bar + "/Icon").GetComponent<UISprite>().spriteName);
			Assert.False(Shown(Bar + "#1"));

			// An activity without relation nor title items: nothing listed, the bar hidden.
			Run("open ActivityDuplicateShopPanel 4102");
			// Activity 4102, the Zone shop, has neither, so the bar's container is hidden.
			Assert.False(Shown(Dup + "DragContainer"));
		}

		[Fact]
		public void QuickBuyingABarOfferClaimsTheChosenCount()
		{
			Run("open ActivityDuplicateShopPanel 4103");
			Click(Bar + "/AddButton");
			// The quick-buy panel opens at a count of 1.
			Assert.Equal("1", Text("ActivityShopBuyPanel/NumLabel"));
			Click("ActivityShopBuyPanel/AddButton");
			// Two of the offer cost 20 of item 1001, 10 each.
			Assert.Equal("20", Text("ActivityShopBuyPanel/CostLabel"));
			Click("ActivityShopBuyPanel/ConfirmButton");
			Assert.False(UIManager.IsModuleActiveInHierarchy("ActivityShopBuyPanel"));
			Assert.Equal(2, ItemManager.GetItemCount(1003));
			// Confirming takes item 1001 from 50 to 30 and item 1003 from 0 to 2, and the bar's
			// count follows.
			Assert.Equal(30, ItemManager.GetItemCount(1001));
			Assert.Equal("2", Text(Bar + "/NumLabel"));
			// getTimes entry 4 counts both of the single quick buy's claims.
			Assert.Equal(2, ActivityManager.GetActivityInfo(4103).getTimes[4]);
		}

		[Fact]
		public void QuickBuyStopsAtTheLimit()
		{
			Run("open ActivityDuplicateShopPanel 4103");
			Click(Bar + "/AddButton");
			// One is left after two: the count stops at it.
			Click("ActivityShopBuyPanel/AddButton");
			Click("ActivityShopBuyPanel/ConfirmButton");
			Click(Bar + "/AddButton");
			Click("ActivityShopBuyPanel/AddButton");
			// After two of a limit of three, the add button cannot raise the count past the 1
			// left.
			Assert.Equal("1", Text("ActivityShopBuyPanel/NumLabel"));
			Click("ActivityShopBuyPanel/ConfirmButton");
			// With all three claimed, the bar's add button gives this tip and opens no panel.
			Click(Bar + "/AddButton");
			Assert.Equal("购买次数已达上限", LastTip());
			Assert.False(UIManager.IsModuleActiveInHierarchy("ActivityShopBuyPanel"));
		}

		[Fact]
		public void QuickBuyConfirmedOnceTheShopHasEndedClaimsNothing()
		{
			Run("open ActivityDuplicateShopPanel 4103");
			Click(Bar + "/AddButton");
			// The panel was opened while the shop ran; waiting past the end before confirming
			// makes the confirm claim nothing.
			Run("wait 172800");
			Click("ActivityShopBuyPanel/ConfirmButton");
			Assert.Equal("活动已结束", LastTip());
			Assert.Equal(0, ItemManager.GetItemCount(1003));
		}
	}
}
