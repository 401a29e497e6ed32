/*
 * Builds fight logs by hand, runs FightStatisticsHandler.Calculation over them, and checks which
 * heroes end up marked dead, the hurt and heal totals per cell by side, and what is still readable
 * after Clear. Unit(cell) gives each hero a uid equal to its cell, so cells and heroes can be
 * matched in the assertions. In these logs, cells 1 and 2 come out on the Attack side and cell 11
 * on Defend.
 */
using System.Collections.Generic;
using Dalnoro.App.Fight;
using Dalnoro.App.Property;
using Dalnoro.Hotfix;
using Xunit;

namespace Dalnoro.Tests
{
	public class FightStatisticsTests : GameTest
	{
		static FightUnitInfo Unit(byte cell)
		{
			return new FightUnitInfo { cellIndex = cell, heroInfo = new HeroInfo { uid = cell } };
		}

		static BaseFightInfo Hp(byte cell, int change)
		{
			return new FightHpChangeInfo { cellIndex = cell, hpChange = change };
		}

		[Fact]
		public void CalculationMarksTheDeadAndTheRevived()
		{
			FightUnitInfo revived = Unit(1), dead = Unit(2), healed = Unit(11);
			// Replay order matters: cell 1 takes 50 and dies, cell 2 dies, then cell 1 is healed
			// 30 after death and so counts as revived, while cell 11 is healed while alive.
			BaseFightInfo round = new BaseFightInfo { subList = new List<BaseFightInfo> { Hp(1, -50), new FightDieInfo { cellIndex = 1 }, new FightDieInfo { cellIndex = 2 }, Hp(1, 30), Hp(11, 20) } };
			FightStatisticsHandler handler = new FightStatisticsHandler();
			handler.fightLogInfo = new FightLogInfo { fightUnitList = new List<FightUnitInfo> { revived, dead, healed }, fightPetList = new List<FightUnitInfo>(), startInfoList = new List<BaseFightInfo>(), fightRoundList = new List<BaseFightInfo> { round } };
			handler.Calculation();
			Assert.False(revived.heroInfo.GetHeroFightDie());
			Assert.True(dead.heroInfo.GetHeroFightDie());
			// A heal of a living unit leaves it alone.
			Assert.False(healed.heroInfo.passHotData.ContainsKey("HeroFightDie"));
			// Statistics are keyed by cell; damage taken is summed as a positive hurt of 50, and
			// the heal as 30.
			UnitFightStatistics statistics = handler.GetUnitFightStatistics("Attack")[1];
			Assert.Same(handler, statistics.emptyHotObject["Handler"]);
			Assert.Equal(50, statistics.hurt);
			Assert.Equal(30, statistics.heal);
			Assert.Same(healed, handler.GetUnitFightStatistics("Defend")[11].heroInfo);

			// Calculated already: no replay again.
			dead.heroInfo.SetHeroFightDie(false);
			// After the first run the handler does not replay the log, so the flag reset on the
			// dead hero stays false.
			handler.Calculation();
			Assert.False(dead.heroInfo.GetHeroFightDie());
		}

		[Fact]
		public void ClearKeepsTheLastFightsStatisticsByTheirLog()
		{
			// This log has no pet or start lists, and Calculation still runs over it.
			FightLogInfo log = new FightLogInfo { fightUnitList = new List<FightUnitInfo> { Unit(1) }, fightRoundList = new List<BaseFightInfo> { Hp(1, -10) } };
			FightStatisticsHandler handler = new FightStatisticsHandler { fightLogInfo = log };
			handler.Calculation();
			handler.Clear();
			Assert.Empty(handler.GetUnitFightStatistics("Attack"));
			// After Clear, GetOtherStatistics works the totals out again from the log alone: the
			// −10 change gives a hurt of 10.
			Assert.Equal(10, HotFightStatisticsHandler.GetOtherStatistics("Attack", log)[1].hurt);
			Assert.Empty(HotFightStatisticsHandler.GetOtherStatistics("Attack", new FightLogInfo()));
			Assert.Null(HotFightStatisticsHandler.GetOtherHandler(null));
		}
	}
}
