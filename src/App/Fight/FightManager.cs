namespace Dalnoro.App.Fight
{
	using Qingame.Sproto;

	/// <summary>The line-up being set and the saved formations.</summary>
	public static class FightManager
	{
		public static readonly FightSettingHandler fightSetting = new FightSettingHandler();
		public static readonly FormationHandler formationHandler = new FormationHandler();
		/// <summary>The FightParam of the fight about to start.</summary>
		public static FightParam tempFightParam;

		public static void OnLogin(SpObject reply)
		{
			formationHandler.OnLogin(reply);
		}
	}
}
