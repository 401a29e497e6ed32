using Dalnoro.App.Fight;
using Dalnoro.App.User;
using Dalnoro.Defined;
using UnityEngine;
using Xunit;

namespace Dalnoro.Tests
{
	/// <summary>The champion arena formation: a squad's pet list, Go, the skip toggle.</summary>
	public class ChampionPetTests : PanelTest
	{
		const string Pets = "ChampionPetFightSettingPanel/Grid/Pet";
		readonly Example.Program _program = new Example.Program();

		void Click(string path)
		{
			Assert.Equal("", _program.Run("click " + path));
		}

		[Fact]
		public void ASquadsPetIsPickedFromTheListAndSaved()
		{
			_program.Run("open ChampionArenaFormationPanel 16 save");
			Click("ChampionArenaFormationPanel/Container/Item2/Pet");
			Assert.Equal("霜狼", Text(Pets + "501/Name"));
			Assert.Equal("30", Text(Pets + "501/Level"));
			Assert.Equal("petQualityBig_3", Find(Pets + "501/Rarity").GetComponent<UISprite>().spriteName);
			Assert.Equal("pet_icon_2", Find(Pets + "501/Icon").GetComponent<UISprite>().spriteName);
			Assert.False(Shown(Pets + "503/Flag"));

			// A pet in no squad is placed.
			Click(Pets + "503");
			Assert.False(UIManager.IsModuleActiveInHierarchy("ChampionPetFightSettingPanel"));
			Assert.Equal("50", Text("ChampionArenaFormationPanel/Container/Item2/FightLabel"));

			// A pet another squad holds is swapped with this squad's; the total follows.
			Click("ChampionArenaFormationPanel/Container/Item0/Pet");
			Assert.True(Shown(Pets + "501/Flag"));
			Click(Pets + "502");
			Assert.Equal("1300", Text("ChampionArenaFormationPanel/Container/Item0/FightLabel"));
			Assert.Equal("1100", Text("ChampionArenaFormationPanel/Container/Item1/FightLabel"));
			Assert.Equal("2450", Text("ChampionArenaFormationPanel/FightPowerLabel"));

			Click("ChampionArenaFormationPanel/GoButton");
			Assert.Equal(502, SavedFormation(23)["petUid"].AsLong());
			Assert.Equal(501, SavedFormation(24)["petUid"].AsLong());
			Assert.Equal(503, SavedFormation(25)["petUid"].AsLong());
			// Save mode: the tip, no fight.
			Assert.Equal("保存阵容成功", LastTip());
			Assert.Empty(FightManager.fightLogs);

			// A module without an Init opens without one.
			Assert.DoesNotContain("error", _program.Run("open ChampionPetFightSettingListItem 601"));
		}

		[Fact]
		public void GoInFightModeGoesOnToTheFight()
		{
			_program.Run("open ChampionArenaFormationPanel 16");
			Click("ChampionArenaFormationPanel/GoButton");
			Assert.Equal((int)FightWayType.CHAMPION_ARENA, FightManager.tempFightParam.fightWayType);
			Assert.Single(FightManager.fightLogs);
			Assert.True(Shown("FightStatisticsPanel/CloseBtn"));
		}

		[Fact]
		public void SkipToggleShowsInFightModeKeepsTheChoiceOfAFightAndFlipsOnlyWhenOpen()
		{
			try
			{
				// Hidden in save mode, shown in fight mode after it; a choice made before a fight is kept.
				_program.Run("open ChampionArenaFormationPanel 16 save");
				Assert.False(Shown("ChampionArenaFormationPanel/SkipFightBtn"));
				Click("ChampionArenaFormationPanel/Title/CloseButton");
				_program.Run("open ChampionArenaFormationPanel 16");
				Assert.False(Shown("ChampionArenaFormationPanel/SkipFightBtn/SelectSprite"));
				Click("ChampionArenaFormationPanel/SkipFightBtn");
				Click("ChampionArenaFormationPanel/GoButton");
				Click("ChampionArenaFormationPanel/Title/CloseButton");
				_program.Run("open ChampionArenaFormationPanel 16");
				Assert.True(Shown("ChampionArenaFormationPanel/SkipFightBtn/SelectSprite"));
				Click("ChampionArenaFormationPanel/SkipFightBtn");
				Assert.False(Shown("ChampionArenaFormationPanel/SkipFightBtn/SelectSprite"));
				Click("ChampionArenaFormationPanel/SkipFightBtn");
				Assert.True(Shown("ChampionArenaFormationPanel/SkipFightBtn/SelectSprite"));

				UserManager.level = 20;
				Click("ChampionArenaFormationPanel/SkipFightBtn");
				Assert.False(Shown("ChampionArenaFormationPanel/SkipFightBtn/SelectSprite"));
				Assert.Equal("30级开放", LastTip());
			}
			finally
			{
				PlayerPrefs.SetInt("FightFuncSkip16", 0);
			}
		}
	}
}
