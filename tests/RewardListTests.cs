/*
 * Drives the reward panels through an Example.Program whose Run takes text commands such as "open
 * <module> <activity id>", with an optional further number, and "click <path>". The results are
 * read through the PanelTest path helpers. Each test opens one panel on one activity and checks
 * what its rows show. It then acts by a click or by a direct ActivityManager.ReqGetActivityAward
 * call, and checks that item counts, claim records, float tips and the open rows change to match.
 * Rows are addressed by their child index in the grid, so row order is part of what is asserted.
 */
using System.Linq;
using Dalnoro.App.Activity;
using Dalnoro.App.Property;
using Dalnoro.Defined;
using Dalnoro.Hotfix;
using UnityEngine;
using Xunit;

namespace Dalnoro.Tests
{
	/// <summary>
	/// Top-up rewards (6101), stacked prizes (6102), carnival rows (6103), card-day preview and sign-in
	/// rows (6104), on the shipped data, opened and clicked through the example.
	/// </summary>
	public class RewardListTests : PanelTest
	{
		const string Pay = "ActivityPayPrizeStandPanel";
		const string PayRows = Pay + "/ScrollView/Grid/";
		const string Carnival = "ActivityCarinvalPrizeItem";
		const string Sign = "ActivitySignin2Item";

		readonly Example.Program _example = new Example.Program();

		void Run(string command)
		{
			_example.Run(command);
		}

		/// <summary>
		/// Treats a widget as grayed when its tint's red channel is below 1, so a full white tint
		/// counts as active.
		/// </summary>
		static bool Gray(string path)
		{
			return Find(path).GetComponent<UIWidget>().color.r < 1f;
		}

		[Fact]
		public void TopUpRewardsListTheStepsClaimedLastAndAReachedOneIsClaimed()
		{
			Run("open " + Pay + " 6101");
			Assert.Equal("¥100", Text(Pay + "/StepLabel"));
			// Step 328 waits for a total of 300; step 50 shows from 50; claimed step 68 comes last.
			Assert.Equal(5, Find(PayRows.TrimEnd('/')).childCount);
			// Rows follow the panel's sort order, so index 3 is the ¥50 step and index 4 the
			// claimed ¥68 step that the checks below use.
			Assert.Equal(new[] { "¥30", "¥198", "¥648", "¥50", "¥68" }, new[] { 0, 1, 2, 3, 4 }.Select(i => Text(PayRows + i + "/StepLabel")));
			Assert.Equal("累计充值30元", Text(PayRows + "0/DesLabel"));
			Assert.Equal("item_1001", Find(PayRows + "0/ScrollView/Grid").GetChild(0).GetComponent<UISprite>().spriteName);
			Assert.True(Shown(PayRows + "0/GetAwardBtn"));
			// Row 0 is reached and keeps a full tint; row 1 is not reached, so its button is still
			// shown but grayed.
			Assert.False(Gray(PayRows + "0/GetAwardBtn"));
			Assert.True(Gray(PayRows + "1/GetAwardBtn"));
			// The auto prize has no button; the claimed row has none and its icons are marked.
			Assert.False(Shown(PayRows + "2/GetAwardBtn"));
			Assert.False(Shown(PayRows + "4/GetAwardBtn"));
			Assert.True(Shown(PayRows + "4/ScrollView/Grid/CommonIcon/Select"));

			// After this claim item 1001 reads 150, against the 50 it reads where nothing was paid
			// out. The row's button hides and its icons are marked as claimed.
			Run("click " + PayRows + "0/GetAwardBtn");
			Assert.Equal(150, ItemManager.GetItemCount(1001));
			Assert.False(Shown(PayRows + "0/GetAwardBtn"));
			Assert.True(Shown(PayRows + "0/ScrollView/Grid/CommonIcon/Select"));
			// Other rows stay as they were.
			Assert.True(Shown(PayRows + "3/GetAwardBtn"));
		}

		[Fact]
		public void ATopUpStepNotReachedIsRefusedAndHelpOpensItsText()
		{
			Run("open " + Pay + " 6101");
			// Clicking the unreached row only raises the refusal tip; getTimes shows that no claim
			// count was recorded under key 3.
			Run("click " + PayRows + "1/GetAwardBtn");
			Assert.Equal("未到达指定充值金额", LastTip());
			Assert.False(ActivityManager.GetActivityInfo(6101).getTimes.ContainsKey(3));

			Run("click " + Pay + "/HelpButton");
			Assert.Same(TextDefined.GetInstance().GetDefinition("ActivitySharkPayPrize"), UIManager.GetModuleData("DesPanel"));

			// A row not given its step yet lets a change of the activity pass.
			Run("open ActivityPayPrizeStandItem");
			// Run returns a string here, and the click on a row given no activity data must return
			// an empty one.
			Assert.Equal("", _example.Run("click " + PayRows + "0/GetAwardBtn"));
		}

		[Fact]
		public void TheTopUpPanelListsNothingForAnotherActivityType()
		{
			Run("open " + Pay + " 6103");
			Assert.Equal(0, Find(PayRows.TrimEnd('/')).childCount);
		}

		[Fact]
		public void StackedPrizesShowTheTitleTextAndARowPerPrize()
		{
			const string Pile = "ActivityPilePrizeSolitarySubPanel";
			Run("open " + Pile + " 6102");
			Assert.Equal("累计消耗", Text(Pile + "/Title/TitleLabel"));
			Assert.Equal("累计消耗钻石领取奖励", Text(Pile + "/DesLabel"));
			Assert.Equal(2, Find(Pile + "/ScrollView/Grid").childCount);
			Assert.Equal("消耗100钻石", Text(Pile + "/ScrollView/Grid/0/DesLabel"));
			Assert.True(Shown(Pile + "/ScrollView/Grid/0/CompleteSprite"));
			Assert.Equal("150/300", Text(Pile + "/ScrollView/Grid/1/Bar/SetpLabel"));
			Assert.False(Shown(Pile + "/ScrollView/Grid/1/CompleteSprite"));
		}

		[Fact]
		public void ACarnivalRowShowsItsProgressAndRefreshesOnItsPushTillClaimed()
		{
			// The extra number picks prize 1 of 6103, which stands at 250 of 500, so the bar value
			// is 0.5 and the description carries the claim count 1 of 3.
			Run("open " + Carnival + " 6103 1");
			Assert.Equal("每消耗500钻石(奖励:1/3)", Text(Carnival + "/DesLabel"));
			Assert.Equal("250/500", Text(Carnival + "/Bar/SetpLabel"));
			Assert.Equal(0.5f, Find(Carnival + "/Bar").GetComponent<UIProgressBar>().value);
			Assert.Equal(2, Find(Carnival + "/ScrollView/Grid").childCount);
			Assert.False(Shown(Carnival + "/CompleteSprite"));

			// The request is made on the manager, not through a click, so the open row must
			// refresh from the award push alone.
			ActivityManager.ReqGetActivityAward(6103, 1);
			Assert.Equal("每消耗500钻石(奖励:2/3)", Text(Carnival + "/DesLabel"));
			ActivityManager.ReqGetActivityAward(6103, 1);
			Assert.True(Shown(Carnival + "/CompleteSprite"));
			Assert.True(Shown(Carnival + "/ScrollView/Grid/ActivityCarnivalIcon/Select"));

			// A push of another activity leaves the row alone.
			Find(Carnival + "/DesLabel").GetComponent<UILabel>().text = "untouched";
			// The label was overwritten first, so any redraw would show; a push for 6101 must
			// leave it as set.
			ActivityManager.ReqGetActivityAward(6101, 1);
			Assert.Equal("untouched", Text(Carnival + "/DesLabel"));
		}

		[Fact]
		public void CarnivalRowsOfOneClaimOrOfRoundsShowFullOnceClaimed()
		{
			// Claimed once of once: no count appended, the step is shown up to its goal.
			Run("open " + Carnival + " 6103 2");
			Assert.Equal("消耗100钻石", Text(Carnival + "/DesLabel"));
			Assert.Equal("100/100", Text(Carnival + "/Bar/SetpLabel"));
			Assert.True(Shown(Carnival + "/CompleteSprite"));

			// A round prize claimed as often as its rounds reached (250/100+1).
			Run("open " + Carnival + " 6103 3");
			// Integer division gives 250/100 = 2, plus one makes 3 claims. With all 3 taken, the
			// bar is pinned at its goal: it reads 100/100 with value 1.
			Assert.Equal("100/100", Text(Carnival + "/Bar/SetpLabel"));
			Assert.Equal(1f, Find(Carnival + "/Bar").GetComponent<UIProgressBar>().value);
			Assert.True(Shown(Carnival + "/CompleteSprite"));
		}

		[Fact]
		public void ACardDayPreviewShowsTheRewardAndTheDays()
		{
			// Day 3 of 6104 previews item 1004; clicking the icon opens ItemTipsPanel with that
			// item's definition as data.
			Run("open ActivityCardDayPreviewItem 6104 3");
			Assert.Equal("累计3天获得", Text("ActivityCardDayPreviewItem/Label"));
			Assert.Equal("item_1004", Find("ActivityCardDayPreviewItem/CommonIcon").GetComponent<UISprite>().spriteName);
			Run("click ActivityCardDayPreviewItem/CommonIcon");
			Assert.Equal(1004u, ((ItemDefinition)UIManager.GetModuleData("ItemTipsPanel")).id);
		}

		[Fact]
		public void AReachedSignInDayIsClaimedAndTheRowTurnsClaimed()
		{
			Run("open " + Sign + " 6104 2");
			Assert.Equal("第2天", Text(Sign + "/Name/Label"));
			Assert.Equal(2, Find(Sign + "/ScrollView/Grid").childCount);
			Assert.True(Shown(Sign + "/signBtn"));
			Assert.False(Gray(Sign + "/signBtn"));

			// Claiming day 2 gives one of item 1003, hides the button and marks the reward icon as
			// claimed.
			Run("click " + Sign + "/signBtn");
			Assert.Equal(1, ItemManager.GetItemCount(1003));
			Assert.False(Shown(Sign + "/signBtn"));
			Transform icon = Find(Sign + "/ScrollView/Grid/CommonIcon");
			Assert.True(icon.gameObject.activeSelf);
			Assert.True(icon.Find("Select").gameObject.activeSelf);
		}

		[Fact]
		public void SignInRefusesADayNotReachedNothingForOneClaimedAndAnEndedActivity()
		{
			Run("open " + Sign + " 6104 4");
			Assert.True(Gray(Sign + "/signBtn"));
			Run("click " + Sign + "/signBtn");
			Assert.Equal("未达到领取条件", LastTip());

			Run("open " + Sign + " 6104 1");
			Assert.False(Shown(Sign + "/signBtn"));
			Run("click " + Sign + "/signBtn");
			// The hidden button adds no tip, so the list still holds only the day-4 tip, and item
			// 1001 stays at 50.
			Assert.Single(UIManager.floatTips);
			Assert.Equal(50, ItemManager.GetItemCount(1001));

			Run("open " + Sign + " 6104 3");
			// Moving 86400 seconds on ends the activity, so the day-3 claim gets the expired tip
			// and item 1004 stays at 0.
			Frame.Run(86400);
			Run("click " + Sign + "/signBtn");
			Assert.Equal("活动未开始或已过期", LastTip());
			Assert.Equal(0, ItemManager.GetItemCount(1004));
		}
	}
}
