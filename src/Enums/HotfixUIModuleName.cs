namespace Dalnoro.Enums
{
	/// <summary>The names of the hotfix modules that the code opens and hides by name.</summary>
	public static class HotfixUIModuleName
	{
		public const string ActivityOneShopMainPanel = "ActivityOneShopMainPanel";
		public const string TopArenaFormationPanel = "TopArenaFormationPanel";
		public const string TopPetFightSettingPanel = "TopPetFightSettingPanel";
		public const string ActivityShopResourcesExchangePanel = "ActivityShopResourcesExchangePanel";
	}
}
