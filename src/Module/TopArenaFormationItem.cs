namespace Dalnoro.Module
{
	using Dalnoro.App.Arena;
	using Dalnoro.App.Fight;

	/// <summary>A team of the top arena formation.</summary>
	public class TopArenaFormationItem : FormationTeamItem
	{
		/// <summary>Shows team no (1-3) of the section as it is set in the top arena's teams; the formation is the one loaded there.</summary>
		public void Init(FightSettingInfo info, int no, FightParam param)
		{
			index = no;
			int team = no - 1 + (param.isSaveMode ? 3 : 0);
			TopArenaHandler handler = HotfixArenaManager.topArenaHandler;
			Show(j => handler.tempHeroList[team * TopArenaHandler.TeamSize + j], handler.tempPetInfo[team]);
			RefreshFight(no - 1, param.isSaveMode);
		}

		/// <summary>Shows the power of team (0-2) of the section as it is set now.</summary>
		public void RefreshFight(int team, bool isSaveMode)
		{
			_fightLabel.text = HotfixArenaManager.topArenaHandler.GetFightPower(team + (isSaveMode ? 3 : 0)).ToString();
		}
	}
}
