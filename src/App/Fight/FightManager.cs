namespace Dalnoro.App.Fight
{
	using Qingame.Sproto;

	/// <summary>The line-up being set and the saved formations.</summary>
	public static class FightManager
	{
		public static readonly FightSettingHandler fightSetting = new FightSettingHandler();
		public static readonly FormationHandler formationHandler = new FormationHandler();

		public static void OnLogin(SpObject reply)
		{
			formationHandler.OnLogin(reply);
		}
	}
}
