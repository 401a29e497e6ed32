namespace Dalnoro.Enums
{
	/// <summary>The names of the game's own modules that the hotfix code opens by name.</summary>
	public static class UIModuleName
	{
		public const string GachaExchangePanel = "GachaExchangePanel";
	}
}
