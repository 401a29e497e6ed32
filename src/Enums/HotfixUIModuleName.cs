namespace Dalnoro.Enums
{
	/// <summary>The names of the UI modules.</summary>
	public static class HotfixUIModuleName
	{
		public const string TopArenaFormationPanel = "TopArenaFormationPanel";
		public const string TopPetFightSettingPanel = "TopPetFightSettingPanel";
	}
}
