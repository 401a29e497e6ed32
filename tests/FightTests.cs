/*
 * Runs whole fights from the example's screens: open a formation panel, press its go or save
 * button, then read FightManager.fightLogs, the sprites placed under the fight scene and the
 * statistics panel's cells. Fighters() lists every sprite child of the fight scene as
 * name=spriteName, so one string shows both which cells hold units and which skin each took. Logs
 * pile up in fightLogs during a test, which is why each check reads the last one and the throne
 * fight expects a count of three.
 */
using System.Linq;
using Dalnoro.App.Fight;
using Dalnoro.Defined;
using Dalnoro.Hotfix;
using UnityEngine;
using Xunit;

namespace Dalnoro.Tests
{
	/// <summary>Going on to a fight from the example's screens: units, scene, statistics.</summary>
	public class FightTests : PanelTest
	{
		readonly Example.Program _program = new Example.Program();

		static string Fighters()
		{
			// Unit0 and Unit1 are the attacking cells, Unit10 and Unit11 the defending ones, and
			// Pet6 and Pet16 each side's pet.
			return string.Join(",", FightManager.fightSubSceneHandler.fightScene.transform.Cast<Transform>().SelectMany(t => t.gameObject.GetComponents<UISprite>().Select(s => t.name + "=" + s.spriteName)));
		}

		[Fact]
		public void EachScreenGoesOnToItsFight()
		{
			_program.Run("open FightSettingPanel2 3 save snowSave");
			_program.Run("click FightSettingPanel2/SaveBtn");
			FightLogInfo log = FightManager.fightLogs.Last();
			// Skins from the heroes' shown clothes, the monsters' own; the pet's showId.
			Assert.Equal("Unit0=1011,Unit1=1021,Unit10=2011,Unit11=2021,Pet6=7", Fighters());
			Assert.Equal(201u, log.GetUnit(10).monsterId);
			// While the statistics panel is up, the fight scene itself stays inactive.
			Assert.False(FightManager.fightSubSceneHandler.fightScene.gameObject.activeSelf);
			Assert.True(Shown("FightStatisticsPanel/CloseBtn"));

			_program.Run("open TopArenaFormationPanel 17");
			_program.Run("click TopArenaFormationPanel/GoButton");
			// The recorded team: its recorded power kept, its monster id cleared, a hero without clothes in its own skin; the enemy pet shows its own skin.
			log = FightManager.fightLogs.Last();
			Assert.Equal("1300", log.GetUnit(10).heroInfo.passHotData["recordFightPower"]);
			Assert.Equal(0u, log.GetUnit(10).monsterId);
			Assert.Equal("Unit0=1011,Unit1=1021,Unit10=1061,Unit11=103,Pet6=7,Pet16=1", Fighters());
			Assert.StartsWith("刺客 战力1300", Text("FightStatisticsPanel/Defend/Cell10"));

			_program.Run("open ThroneArenaFormationPanel 50");
			_program.Run("click ThroneArenaFormationPanel/GoButton");
			// One log for each fight run so far in this test.
			Assert.Equal(3, FightManager.fightLogs.Count);
			Assert.Equal("Unit0=1011,Unit10=1091,Pet6=7", Fighters());

			// The fair arena's own heroes, without clothes: their own skins.
			_program.Run("open FightSettingPanel2 5 0 save snowSave");
			_program.Run("click FightSettingPanel2/HeroList/Hero9001");
			_program.Run("click FightSettingPanel2/HeroList/Hero9002");
			_program.Run("click FightSettingPanel2/SaveBtn");
			// Heroes without clothes fall back to their own skins, 102 and 104.
			Assert.Equal("Unit0=102,Unit1=104,Unit10=2021", Fighters());
			Assert.Equal("弓手 承受伤害175 治疗0", Text("FightStatisticsPanel/Attack/Cell0"));
		}

		[Fact]
		public void StatisticsMarkTheDeadAndFewerForAStrongerLineup()
		{
			_program.Run("open FightSettingPanel2 3 snowSave");
			_program.Run("click FightSettingPanel2/SaveBtn");
			// The heroes fight with the snow zone's own power (600, 450), not their own (1200, 900).
			Assert.Equal("剑士 承受伤害386 治疗200", Text("FightStatisticsPanel/Attack/Cell0"));
			Assert.Equal("石像鬼 承受伤害500 治疗0", Text("FightStatisticsPanel/Defend/Cell10"));
			// The full line-up survives, so no Dead marker appears on the swordsman's cell.
			Assert.Null(Find("FightStatisticsPanel/Attack/Cell0/Dead"));

			// The archer off: the swordsman alone falls.
			_program.Run("click FightSettingPanel2/HeroList/Hero2");
			_program.Run("click FightSettingPanel2/SaveBtn");
			Assert.NotNull(Find("FightStatisticsPanel/Attack/Cell0/Dead"));
		}

		[Fact]
		public void ClosingShowsTheSceneOnceAndEarlierFightsStayReadable()
		{
			_program.Run("open FightSettingPanel2 3 snowSave");
			_program.Run("click FightSettingPanel2/SaveBtn");
			FightLogInfo first = FightManager.fightLogs[0];
			// The tool bar stays hidden while the statistics show, and closing them brings back
			// both the scene and the tool bar.
			Assert.False(UIManager.IsModuleActiveInHierarchy("ToolBar"));
			_program.Run("click FightStatisticsPanel/CloseBtn");
			FightScene scene = FightManager.fightSubSceneHandler.fightScene;
			Transform res = scene.transform.Find("FightScene(Clone)");
			Assert.True(scene.gameObject.activeSelf);
			Assert.True(UIManager.IsModuleActiveInHierarchy("ToolBar"));
			// A second Show with the same data does not load the scene resource again; the same
			// clone is still there.
			FightManager.fightSubSceneHandler.Show("FightStatisticsPanel");
			Assert.Same(res, scene.transform.Find("FightScene(Clone)"));
			// Closing the statistics clears the handler's current totals.
			Assert.Empty(FightManager.fightStatisticsHandler.GetUnitFightStatistics("Attack"));

			_program.Run("click FightSettingPanel2/HeroList/Hero2");
			_program.Run("click FightSettingPanel2/SaveBtn");
			_program.Run("click FightStatisticsPanel/CloseBtn");
			// Statistics opened with data 1 read the first fight's log through GetOtherHandler, so
			// the earlier fight, in which no one fell, still shows no Dead marker.
			_program.Run("open FightStatisticsPanel 1");
			Assert.Same(first, HotFightStatisticsHandler.GetOtherHandler(first).fightLogInfo);
			Assert.Null(Find("FightStatisticsPanel/Attack/Cell0/Dead"));
			Assert.Equal("弓手 承受伤害0 治疗0", Text("FightStatisticsPanel/Attack/Cell1"));
		}

		[Fact]
		public void TheBossAndHeroPathFightWithTheirModesOwnHeroes()
		{
			_program.Run("open FightSettingPanel2 6 3001 save snowSave");
			_program.Run("click FightSettingPanel2/SaveBtn");
			Assert.Equal("Unit0=109,Unit10=2011", Fighters());
			Assert.Equal("守卫 承受伤害600 治疗0", Text("FightStatisticsPanel/Attack/Cell0"));

			_program.Run("open FightSettingPanel2 8 0 save snowSave");
			_program.Run("click FightSettingPanel2/HeroList/Hero8001");
			_program.Run("click FightSettingPanel2/SaveBtn");
			Assert.Equal("Unit0=105,Unit10=2021", Fighters());
		}

		[Fact]
		public void AWayWithoutAnEnemyTeamPlaysNoFight()
		{
			// A param without an enemy team makes StartFight record no log and never create the
			// statistics panel.
			FightManager.StartFight(new FightParam { fightWayType = (int)FightWayType.NORMAL });
			Assert.Empty(FightManager.fightLogs);
			Assert.Null(UIManager.GetModule("FightStatisticsPanel"));
		}
	}
}
