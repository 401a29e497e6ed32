/*
 * Drives the event panels through the example program's text commands ("open module id" and "click
 * path") and checks the labels, sprites, item counts, tips and module data that result. Several
 * tests repeat the free draw or spend the same items, so each test expects to start from the same
 * initial data. Countdowns, the wheel's spin and the activity end all follow Frame.Run. The
 * wheel's click throttle runs on real time, so it needs Thread.Sleep instead of a frame step.
 */
using System.Collections.Generic;
using System.Threading;
using Dalnoro.App.Activity;
using Dalnoro.App.Property;
using Dalnoro.Defined;
using Dalnoro.Hotfix;
using UnityEngine;
using Xunit;

namespace Dalnoro.Tests
{
	/// <summary>The event panels, on the shipped data (gacha 5101, capsule draw 5102, lucky wheel 5103, monopoly 5104, gem swap 5105).</summary>
	public class EventPanelTests : PanelTest
	{
		/// <summary>
		/// Module names of the panels under test. Draw is the wheel's draw button path, relative to
		/// the wheel module.
		/// </summary>
		const string Gacha = "ActivityGachaNewPanel";
		const string Wheel = "SampleLuckDrawGroup";
		const string Draw = "/BeforeEffectPanel/TurntableGroup/CenterButtonPanel/BtnDraw";
		const string Cards = "MonopolySpeicalGroup";
		const string Gem = "ActivityGemReplaceMainPanel";
		const string Capsule = "ActivityCapsuleToyPanel2";
		/// <summary>
		/// Four days in seconds (4 × 86400 = 345600). Run as a single frame step, it carries the
		/// wheel and card activities past their end.
		/// </summary>
		const int Days4 = 4 * 86400;

		/// <summary>
		/// xUnit makes a new instance for each test, so every test gets its own example program and
		/// command history.
		/// </summary>
		readonly Example.Program _example = new Example.Program();

		/// <summary>
		/// The id goes in as the module's data, unlike the gem test, which passes an ActivityInfo
		/// to ShowModule directly.
		/// </summary>
		void Open(string module, uint id) => _example.Run("open " + module + " " + id);
		void Click(string path) => _example.Run("click " + path);

		// The wheel takes a draw 2 seconds of real time after the one before at the soonest.
		static void AfterDrawThrottle() => Thread.Sleep(2100);

		[Fact]
		public void GachaDrawsFreeThenTenWithItemsAndShowsTheHeroes()
		{
			Open(Gacha, 5101);
			// The background texture is named from the activity's data.
			Assert.Equal("3", Find(Gacha + "/BgTexture").GetComponent<UITexture>().mainTexture.name);
			Assert.Equal("2025-12-31 00:00 ~ 2026-01-04 05:30", Text(Gacha + "/labelLastTime"));
			// The single draw is still free here, so its free label shows in place of the cost.
			Assert.True(Shown(Gacha + "/BtnGachaOnce/labelFree"));
			Assert.False(Shown(Gacha + "/BtnGachaOnce/labelCost"));
			Assert.Equal("x10", Text(Gacha + "/BtnGachaTen/labelCost"));

			Click(Gacha + "/BtnGachaOnce");
			// The result panel's data is an object array: the drawn hero ids first, then the gacha
			// definition used.
			object[] result = (object[])UIManager.GetModuleData("GachaResultPanel");
			Assert.Equal(new List<uint> { 101 }, result[0]);
			// The free draw is recorded with no diamond cost.
			Assert.Equal(0u, ((GachaDefinition)result[1]).diamondNum1);
			// The free draw spends none of item 1006, so all 10 are still held.
			Assert.Equal(10, ItemManager.GetItemCount(1006));
			// With the free draw used, the single button now shows its item cost.
			Assert.Equal("x1", Text(Gacha + "/BtnGachaOnce/labelCost"));
			// One second of frame time moves the free-draw countdown from its start to 23:59:59.
			Frame.Run(1);
			Assert.Equal("23:59:59后免费", Text(Gacha + "/BtnGachaOnce/labelDes"));

			Click(Gacha + "/BtnGachaTen");
			// The ten-draw goes on round the five heroes from where the single draw (101) stopped:
			// 102 to 105, then 101, twice over.
			Assert.Equal(new List<uint> { 102, 103, 104, 105, 101, 102, 103, 104, 105, 101 }, ((object[])UIManager.GetModuleData("GachaResultPanel"))[0]);
			// Ten draws at one item each use up all 10 of item 1006.
			Assert.Equal(0, ItemManager.GetItemCount(1006));
		}

		[Fact]
		public void GachaWithoutItemsOpensTheExchangeThenRefusesPastTheDailyLimit()
		{
			Open(Gacha, 5101);
			Click(Gacha + "/BtnGachaOnce");
			Click(Gacha + "/BtnGachaTen");
			// Not free any more, and no items left.
			Click(Gacha + "/BtnGachaOnce");
			// Assert.Same means the exchange panel gets the activity's own definition object, not
			// a copy.
			Assert.Same(ActivityManager.activityGachaHandler.GetData(5101).def, UIManager.GetModuleData("GachaExchangePanel"));
			// 16 of 20 drawn today.
			Click(Gacha + "/BtnGachaTen");
			// The refused ten-draw leaves dayCount unchanged, so nothing was sent.
			Assert.Equal("召唤已达每日限制次数", LastTip());
			Assert.Equal(16, ActivityManager.activityGachaHandler.GetData(5101).dayCount);
		}

		[Fact]
		public void GachaOddsAndGoToOpenTheirPanelsAndOtherDataClosesIt()
		{
			Open(Gacha, 5101);
			Click(Gacha + "/BtnGachaDetail");
			// The odds panel gets a value from the activity's data, not the activity id 5101.
			Assert.Equal(7u, UIManager.GetModuleData("GachaRatioPanel"));
			Click(Gacha + "/BtnGoto");
			Assert.True(UIManager.IsModuleActiveInHierarchy("GachaNewPanel"));
			// Shown again with a plain uint as its data, the panel is expected to end up inactive
			// rather than reopen.
			UIManager.ShowModule(Gacha, 5101u);
			Assert.False(UIManager.IsModuleActiveInHierarchy(Gacha));
		}

		[Fact]
		public void CapsuleDrawShowsTheTitleItemsWithThePlusOfARelatedShop()
		{
			Open(Capsule, 5102);
			// Entries under the bar are children named by their index, "0", "1" and so on.
			const string Bar = "/ResourcesToolBar1/ResourcesToolBar/";
			Assert.Equal("item_1002", Find(Capsule + Bar + "1/Icon").GetComponent<UISprite>().spriteName);
			// The second relation is not a shop: no "+".
			Assert.False(Shown(Capsule + Bar + "1/AddButton"));
			// The first entry's "+" opens the shop exchange panel with activity 3002's info, the
			// related shop.
			Click(Capsule + Bar + "0/AddButton");
			Assert.Same(ActivityManager.GetActivityInfo(3002), UIManager.GetModuleData("ActivityShopResourcesExchangePanel"));

			// Without title items the bar is hidden.
			Open(Capsule, 5105);
			Assert.False(Shown(Capsule + "/ResourcesToolBar1"));
		}

		[Fact]
		public void TheWheelTurnsToThePrizeMarksItAndShowsWhatWasGot()
		{
			Open(Wheel, 5103);
			Transform turntable = Find(Wheel + "/BeforeEffectPanel/TurntableGroup/Turntable");
			// Four prizes on the turntable, so each takes 90 degrees.
			Assert.Equal(4, turntable.childCount);
			// The draw costs 5 of item 1007, whose icon sits on the button.
			Assert.Equal("x5", Text(Wheel + Draw + "/NumLabel"));
			Assert.Equal("item_1007", Find(Wheel + Draw + "/Icon/CommonIcon").GetComponent<UISprite>().spriteName);
			// The close mask stays hidden while the activity runs.
			Assert.False(Shown(Wheel + "/LuckDrawMask/CloseMask"));

			Click(Wheel + Draw);
			// Two seconds of frame time for the spin, then a frame with no time passing; the mark
			// and the award panel are checked only after both.
			Frame.Run(2);
			Frame.Run(0);
			Assert.True(turntable.GetChild(0).Find("Geted").gameObject.activeSelf);
			Assert.False(turntable.GetChild(1).Find("Geted").gameObject.activeSelf);
			// GetItemPanel's data is an object array whose second element holds the award list.
			List<AwardInfoDefinition> got = (List<AwardInfoDefinition>)((object[])UIManager.GetModuleData("GetItemPanel"))[1];
			Assert.Equal(1003u, got[0].id);
			Assert.Equal(2u, got[0].count);
			// 12 of item 1007 less the cost of 5 leaves 7.
			Assert.Equal(7, ItemManager.GetItemCount(1007));

			// With skip on, the second spin lands on the second prize (90 degrees back) at once.
			Click(Wheel + "/BeforeEffectPanel/SkipBtn");
			// Sleeps past the real-time throttle so the second tap counts as a draw.
			AfterDrawThrottle();
			Click(Wheel + Draw);
			Frame.Run(0);
			// The second prize sits 90 degrees back from 0, that is 360 − 90 = 270, compared to 2
			// decimal places.
			Assert.Equal(270f, turntable.localRotation.eulerAngles.z, 2);
			Assert.True(turntable.GetChild(1).Find("Geted").gameObject.activeSelf);
		}

		[Fact]
		public void TheWheelRefusesWithoutItemsAndOnceOver()
		{
			Open(Wheel, 5103);
			Click(Wheel + "/BeforeEffectPanel/SkipBtn");
			// Item count walk: 12 − 5 = 7 after this draw, and the throttled tap keeps it at 7.
			// The next draw leaves 2, and the one after is refused because 2 < 5.
			Click(Wheel + Draw);
			// A tap soon after a draw sends nothing.
			Click(Wheel + Draw);
			Assert.Equal("点击太频繁", LastTip());
			Assert.Equal(7, ItemManager.GetItemCount(1007));
			AfterDrawThrottle();
			Click(Wheel + Draw);
			AfterDrawThrottle();
			Click(Wheel + Draw);
			Assert.Equal("转盘券不足", LastTip());
			Assert.Equal(2, ItemManager.GetItemCount(1007));

			AfterDrawThrottle();
			// Four days of frame time pass the activity's end, and the close mask appears over the
			// wheel.
			Frame.Run(Days4);
			Assert.True(Shown(Wheel + "/LuckDrawMask/CloseMask"));
			Click(Wheel + Draw);
			Assert.Equal("活动已经过期", LastTip());
		}

		[Fact]
		public void PickingACardTurnsItWithItsEventAndThenTheGroupCloses()
		{
			Open(Cards, 5104);
			Click(Cards + "/CloseButton");
			// Closing before any card is picked is refused with a tip, and the group stays open.
			Assert.Equal("请选择随机事件", LastTip());
			Click(Cards + "/Lattice/Card2");
			Assert.Equal("迷雾森林", Text(Cards + "/Lattice/Card2/Des/NameLabel"));
			Assert.Equal("停留一回合", Text(Cards + "/Lattice/Card2/Des/DesLabel"));
			Assert.Equal("cross_2", Find(Cards + "/Lattice/Card2/Des/Icon").GetComponent<UITexture>().mainTexture.name);
			// The picked card plays its "Default" animation clip as it turns.
			Assert.Equal("Default", Find(Cards + "/Lattice/Card2").GetComponent<Animation>().lastPlayed);
			Click(Cards + "/CloseButton");
			// Once a card is picked, the same close button closes the group.
			Assert.False(UIManager.IsModuleActiveInHierarchy(Cards));
		}

		[Fact]
		public void NoCardIsPickedOnceTheActivityIsOver()
		{
			Open(Cards, 5104);
			Frame.Run(Days4);
			Click(Cards + "/Lattice/Card0");
			Assert.Equal("活动已结束", LastTip());
			// No pick was sent: the card is still to be picked.
			Assert.True(new MonoGameDate(ActivityManager.GetActivityInfo(5104)).isSelect);
		}

		[Fact]
		public void GemSwapShowsATabAnEntryAndTheCostBarAndATabClickShowsItsEntry()
		{
			// Opened with the ActivityInfo itself as data, not an id through the example program.
			UIManager.ShowModule(Gem, ActivityManager.GetActivityInfo(5105));
			Assert.Equal("攻击宝石", Text(Gem + "/TabBar/Item0/SelectSprite"));
			Assert.Equal("防御宝石", Text(Gem + "/TabBar/Item1/NormalSprite"));
			// Only two tabs have entries, so the third item stays hidden.
			Assert.False(Shown(Gem + "/TabBar/Item2"));
			// The first tab's entry shows on open.
			Assert.Equal("攻击宝石互换", Text(Gem + "/Group/DesLabel"));
			// Three days and 5 h 30 min remain at the start.
			Assert.Equal("剩余时间:3天05:30:00", Text(Gem + "/TimeLabel"));
			// The countdown stops while the panel is closed.
			UIManager.HideModule(Gem);
			Frame.Run(1);
			Assert.Equal("剩余时间:3天05:30:00", Text(Gem + "/TimeLabel"));
			UIManager.ShowModule(Gem, ActivityManager.GetActivityInfo(5105));
			// On reshow the countdown is worked out again from the clock, so the one second that
			// passed while hidden shows now: 05:30:00 becomes 05:29:59.
			Assert.Equal("剩余时间:3天05:29:59", Text(Gem + "/TimeLabel"));
			Assert.Equal("item_1008", Find(Gem + "/ResourcesBar/ResourcesToolBar/0/Icon").GetComponent<UISprite>().spriteName);
			// Clicking a tab swaps the shown entry and moves the select sprite onto that tab.
			Click(Gem + "/TabBar/Item1");
			Assert.Equal("防御宝石互换", Text(Gem + "/Group/DesLabel"));
			Assert.True(Shown(Gem + "/TabBar/Item1/SelectSprite"));
			Click(Gem + "/HelpButton");
			// Help opens the description panel with the activity's text definition object.
			Assert.Same(TextDefined.GetInstance().GetDefinition("ActivityGemReplace"), UIManager.GetModuleData("DesPanel"));
		}

		[Fact]
		public void AGoldenEggShowsTheFirstAwardOfItsList()
		{
			// The award item gets list id 101 and shows only its first award: item 1001, count 60.
			Open("ActivityGoldenEggsAwardItem", 101);
			Assert.Equal("item_1001", Find("ActivityGoldenEggsAwardItem/CommonIcon").GetComponent<UISprite>().spriteName);
			Assert.Equal("60", Find("ActivityGoldenEggsAwardItem/CommonIcon/Num").GetComponent<UILabel>().text);
		}
	}
}
