/*
 * Gives the hotfix modules' names as constants, so every place that opens or hides a module uses
 * one shared string for it.
 */
namespace Dalnoro.Enums
{
	/// <summary>The names of the hotfix modules that the code opens and hides by name.</summary>
	public static class HotfixUIModuleName
	{
		/// <summary>
		/// Each value spells its member's name exactly; the string value, not the member name, is
		/// what a lookup by name sees.
		/// </summary>
		public const string ActivityOneShopMainPanel = "ActivityOneShopMainPanel";
		public const string TopArenaFormationPanel = "TopArenaFormationPanel";
		public const string TopPetFightSettingPanel = "TopPetFightSettingPanel";
		public const string ActivityShopResourcesExchangePanel = "ActivityShopResourcesExchangePanel";
		public const string GearFormationPanel = "GearFormationPanel";
		public const string GearPetFightSettingPanel = "GearPetFightSettingPanel";
		public const string ThroneArenaFormationPanel = "ThroneArenaFormationPanel";
		public const string FairArenaPetFightSettingPanel = "FairArenaPetFightSettingPanel";
	}
}
