/*
 * Drives the GM shop and the One shop directly through UIManager. Open shows a module with
 * optional data, and Click invokes the widget's UIEventListener onClick. Each then runs
 * Frame.Run(0) before the assertions read the panels. Frame.Run with a count of seconds moves the
 * clock, and the countdown label and the expiry refusals depend on it. Tests check tabs, offer
 * rows, costs and limits, then follow buys through the confirm alert into item counts, claim
 * counts and float tips.
 */
using System;
using System.IO;
using Dalnoro.App.Activity;
using Dalnoro.App.Property;
using Dalnoro.Defined;
using Dalnoro.App.UI;
using Dalnoro.Hotfix;
using UnityEngine;
using Xunit;

namespace Dalnoro.Tests
{
	/// <summary>The GM shop and the One shop, on the shipped data (GM shops 4001 and 4002, GM level 5001, account award 3001, One shop 3002).</summary>
	public class ShopTests : PanelTest
	{
		const string Gm = "ActivityGmShopMainPanel";
		const string Rows = Gm + "/ActivityGmShopPanel/ScrollView/Grid/";
		const string One = "ActivityOneShopMainPanel";
		const string OneItem = One + "/ActivityOneShopPanel/ShopItem/";

		static void Open(string module, object data = null)
		{
			UIManager.ShowModule(module, data);
			Frame.Run(0);
		}

		static void Click(string path)
		{
			GameObject go = Find(path).gameObject;
			// Calls the handler directly rather than simulating input, so hidden or grayed widgets
			// can still be clicked.
			go.GetComponent<UIEventListener>().onClick(go);
			Frame.Run(0);
		}

		[Fact]
		public void GmShopOpensWithATabPerShopTheFirstsOffersAndTheGmLevel()
		{
			Open(Gm);
			// Tab 0 is selected on opening, so its name is read under SelectSprite and tab 1's
			// under NormalSprite.
			Assert.Equal("GM特惠商店", Text(Gm + "/TabScrollView/Grid/ActivityGmShopMainTab/SelectSprite/NameLabel"));
			Assert.Equal("GM超值商店", Text(Gm + "/TabScrollView/Grid/ActivityGmShopMainTab#1/NormalSprite/NameLabel"));
			Assert.True(Shown(Gm + "/TabScrollView/Grid/ActivityGmShopMainTab/SelectSprite"));
			Assert.False(Shown(Gm + "/TabScrollView/Grid/ActivityGmShopMainTab#1/SelectSprite"));
			// Tiers 100 and 200 of 5001 are reached with step 250; the next is 500.
			Assert.Equal("2", Text(Gm + "/LevelLabel"));
			// The progress from step 250 toward the next tier at 500 gives a bar value of 250/500
			// = 0.5.
			Assert.Equal(0.5f, Find(Gm + "/Bar").GetComponent<UIProgressBar>().value);
			Assert.Equal("250/500", Text(Gm + "/Bar/ProLabel"));

			Assert.Equal("GM专属特惠，每日更新", Text(Gm + "/ActivityGmShopPanel/DesLabel"));
			Assert.Equal("剩余时间:3天05:30:00", Text(Gm + "/ActivityGmShopPanel/TimeLabel"));
			Frame.Run(1);
			Assert.Equal("剩余时间:3天05:29:59", Text(Gm + "/ActivityGmShopPanel/TimeLabel"));

			// Paid, item cost, free; the sold-out offer (sub 6) comes last.
			Assert.Equal("GM礼包", Text(Rows + "0/NameLabel"));
			Assert.Equal("¥6", Text(Rows + "0/BuyButton/MoneyCost/PriceLabel"));
			Assert.Equal("item_1001", Find(Rows + "0/ScrollView/Grid/CommonIcon").GetComponent<UISprite>().spriteName);
			// The remaining buys sit inside colour markup. Offer 1 has 2 left and costs 10 of item
			// 1002, so only the item-cost price shows.
			Assert.Equal("限购:[afff00]2[-]", Text(Rows + "1/TimesLabel"));
			Assert.Equal("10", Text(Rows + "1/BuyButton/ItemCost/PriceLabel"));
			Assert.Equal("item_1002", Find(Rows + "1/BuyButton/ItemCost/PriceIcon").GetComponent<UISprite>().spriteName);
			Assert.False(Shown(Rows + "1/BuyButton/MoneyCost"));
			Assert.Equal("免费", Text(Rows + "2/BuyButton/Free"));
			// The section-34 item of the free offer gets no icon.
			Assert.Equal(1, Find(Rows + "2/ScrollView/Grid").childCount);
			Assert.Equal("已售罄礼包", Text(Rows + "5/NameLabel"));
			Assert.True(Shown(Rows + "5/Purchased"));
			Assert.False(Shown(Rows + "5/BuyButton"));
		}

		[Fact]
		public void ClickingTheOtherTabListsItsOffersAndTheSelectedOneChangesNothing()
		{
			Open(Gm);
			// Selecting tab 1 moves the highlight and rebuilds the grid with that shop's offers;
			// this shop has no description, so the label hides.
			Click(Gm + "/TabScrollView/Grid/ActivityGmShopMainTab#1");
			Assert.True(Shown(Gm + "/TabScrollView/Grid/ActivityGmShopMainTab#1/SelectSprite"));
			Assert.False(Shown(Gm + "/TabScrollView/Grid/ActivityGmShopMainTab/SelectSprite"));
			Assert.Equal("钻石礼包", Text(Rows + "0/NameLabel"));
			Assert.Equal("¥30", Text(Rows + "0/BuyButton/MoneyCost/PriceLabel"));
			Assert.False(Shown(Gm + "/ActivityGmShopPanel/DesLabel"));
			// Its free offer has no limit: no count shown.
			Assert.False(Shown(Rows + "3/TimesLabel"));
			// Tab 1 lists fewer offers, so the row left at index 4 is hidden.
			Assert.False(Shown(Rows + "4"));

			// The label is overwritten and the selected tab clicked again, to check that
			// reselecting does not rebuild the rows.
			Find(Rows + "0/NameLabel").GetComponent<UILabel>().text = "untouched";
			Click(Gm + "/TabScrollView/Grid/ActivityGmShopMainTab#1");
			Assert.Equal("untouched", Text(Rows + "0/NameLabel"));
			Assert.True(Shown(Gm + "/TabScrollView/Grid/ActivityGmShopMainTab#1/SelectSprite"));
		}

		[Fact]
		public void HelpOpensTheGmShopText()
		{
			Open(Gm);
			Click(Gm + "/ActivityGmShopPanel/TextButton");
			Assert.True(UIManager.IsModuleActiveInHierarchy("DesPanel"));
			Assert.Same(TextDefined.GetInstance().GetDefinition("GmShop"), UIManager.GetModuleData("DesPanel"));
		}

		[Fact]
		public void BuyingWithItemsAsksThenTakesTheCostGivesTheRewardAndCountsDown()
		{
			Open(Gm);
			Click(Rows + "1/BuyButton");
			Assert.Equal("是否消耗GM币，购买该物品", Text("DefaultConfirmAlertPanel/TextLabel"));
			Assert.Equal(30, ItemManager.GetItemCount(1002));
			// Confirming closes the alert, takes 10 of item 1002 (30 to 20), gives 5 of item 1003
			// and drops the remaining buys from 2 to 1.
			Click("DefaultConfirmAlertPanel/ConfirmButton");
			Assert.False(UIManager.IsModuleActiveInHierarchy("DefaultConfirmAlertPanel"));
			Assert.Equal(20, ItemManager.GetItemCount(1002));
			Assert.Equal(5, ItemManager.GetItemCount(1003));
			Assert.Equal("限购:[afff00]1[-]", Text(Rows + "1/TimesLabel"));

			Click(Rows + "1/BuyButton");
			Click("DefaultConfirmAlertPanel/ConfirmButton");
			Assert.Equal("限购:[afff00]0[-]", Text(Rows + "1/TimesLabel"));
			Assert.True(Shown(Rows + "1/Purchased"));
			Assert.False(Shown(Rows + "1/BuyButton"));
		}

		[Fact]
		public void ShortItemsOpenTheItemsOwnPanelElseTheGetWayPanel()
		{
			Open(Gm);
			Click(Gm + "/TabScrollView/Grid/ActivityGmShopMainTab#1");
			// Here offer 1 opens RechargePanel with no alert. Offer 2 opens GetWayPanel with item
			// 1004's definition as the first data element, and nothing is paid out.
			Click(Rows + "1/BuyButton");
			Assert.True(UIManager.IsModuleActiveInHierarchy("RechargePanel"));
			Assert.False(UIManager.IsModuleActiveInHierarchy("DefaultConfirmAlertPanel"));
			Click(Rows + "2/BuyButton");
			object[] data = (object[])UIManager.GetModuleData("GetWayPanel");
			Assert.Equal(1004u, ((ItemDefinition)data[0]).id);
			Assert.Equal(50, ItemManager.GetItemCount(1001));
		}

		[Fact]
		public void AFreeOfferIsClaimedAtOnce()
		{
			Open(Gm);
			// The free offer skips the alert, pays out at once and records a claim count of 1
			// under key 3 of 4001.
			Click(Rows + "2/BuyButton");
			Assert.False(UIManager.IsModuleActiveInHierarchy("DefaultConfirmAlertPanel"));
			Assert.Equal(1, ItemManager.GetItemCount(1003));
			Assert.True(Shown(Rows + "2/Purchased"));
			Assert.Equal(1, ActivityManager.GetActivityInfo(4001).getTimes[3]);
		}

		[Fact]
		public void APaidOfferJoinsThenHandsThePaymentToTheChannelWhichGivesNothing()
		{
			Open(Gm);
			// Console output is captured around the click. The channel only prints an unpaid line,
			// so no item 1001 is given, yet the limit label reads 1.
			Assert.Contains("pay com.dalnoro.gm6: unpaid", Console(() => Click(Rows + "0/BuyButton")));
			Assert.Equal(50, ItemManager.GetItemCount(1001));
			Assert.Equal("限购:[afff00]1[-]", Text(Rows + "0/TimesLabel"));
		}

		[Fact]
		public void GmOffersAreRefusedPastTheLimitBelowTheVipOrGmLevelAndOnceOver()
		{
			Open(Gm);
			Click(Rows + "3/BuyButton");
			Assert.Equal("Vip等级不足,无法购买", LastTip());
			Click(Rows + "4/BuyButton");
			Assert.Equal("达到GM3才能购买", LastTip());
			Assert.Equal(30, ItemManager.GetItemCount(1002));
			// The sold-out offer's hidden button still answers.
			Click(Rows + "5/BuyButton");
			Assert.Equal("兑换次数已上限", LastTip());

			// 3 × 86400 + 5 × 3600 + 30 × 60 = 279000 seconds, exactly the time left at opening.
			// After it the label shows the ended text, and a free claim is refused with no item
			// 1003 given.
			Frame.Run(3 * 86400 + 5 * 3600 + 30 * 60);
			Assert.Equal("活动已结束", Text(Gm + "/ActivityGmShopPanel/TimeLabel"));
			Click(Rows + "2/BuyButton");
			Assert.Equal("活动已结束", LastTip());
			Assert.Equal(0, ItemManager.GetItemCount(1003));

			// Both shops closed: opened again, no tab is left.
			Frame.Run(86400);
			// One more day closes both shops, so reopening leaves no tab shown.
			Open(Gm);
			Assert.False(Shown(Gm + "/TabScrollView/Grid/ActivityGmShopMainTab"));
			Assert.False(Shown(Gm + "/TabScrollView/Grid/ActivityGmShopMainTab#1"));
		}

		[Fact]
		public void OneShopShowsItsOfferAndBuysIt()
		{
			// The activity info passed as module data picks the offer the panel shows, and with
			// data the close button is shown.
			Open(One, ActivityManager.GetActivityInfo(3002));
			Assert.Equal("限时特卖，先到先得", Text(One + "/ActivityOneShopPanel/DesLabel"));
			Assert.Equal("3", Text(OneItem + "TimesLabel"));
			Assert.Equal("5", Text(OneItem + "BuyButton/ItemCost/PriceLabel"));
			Assert.True(Shown(One + "/CloseButton"));
			// A confirmed buy drops the remaining count from 3 to 2 and gives one of item 1004.
			Click(OneItem + "BuyButton");
			Click("DefaultConfirmAlertPanel/ConfirmButton");
			Assert.Equal("2", Text(OneItem + "TimesLabel"));
			Assert.Equal(1, ItemManager.GetItemCount(1004));
		}

		[Fact]
		public void OneShopRefusesPastTheLimitAndOnceOver()
		{
			Open(One, ActivityManager.GetActivityInfo(3002));
			for (int i = 0; i < 3; i++)
			{
				Click(OneItem + "BuyButton");
				Click("DefaultConfirmAlertPanel/ConfirmButton");
			}
			Assert.True(Shown(OneItem + "Purchased"));
			Click(OneItem + "BuyButton");
			Assert.Equal("兑换次数已上限", LastTip());

			// Reopening on 3001 and moving four days on ends it, so a buy is refused as over.
			Open(One, ActivityManager.GetActivityInfo(3001));
			Frame.Run(4 * 86400);
			Click(OneItem + "BuyButton");
			Assert.Equal("活动已结束", LastTip());
		}

		[Fact]
		public void WithoutDataTheAccountAwardMustBeClaimedThenTheWindowCloses()
		{
			// With no data the panel shows the account award and hides the close button.
			Open(One);
			Assert.Equal("欢迎来到游戏，请领取新手礼包", Text(One + "/ActivityOneShopPanel/DesLabel"));
			Assert.False(Shown(One + "/CloseButton"));
			// A limit of one is not shown.
			Assert.False(Shown(OneItem + "TimesLabel"));
			// Claiming skips the alert, takes item 1001 from 50 to 150 and closes the panel.
			Click(OneItem + "BuyButton");
			Assert.False(UIManager.IsModuleActiveInHierarchy(One));
			Assert.Equal(150, ItemManager.GetItemCount(1001));

			// Claimed: there is no account award left, so the window does not open.
			Open(One);
			Assert.False(UIManager.IsModuleActiveInHierarchy(One));
		}
	}
}
