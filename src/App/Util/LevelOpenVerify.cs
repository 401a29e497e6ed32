namespace Dalnoro.App.Util
{
	using Dalnoro.App.User;
	using Dalnoro.Defined;
	using Dalnoro.Hotfix;

	/// <summary>Whether a function is open at the player's level.</summary>
	public static class LevelOpenVerify
	{
		/// <summary>True when the player's level reaches the function's; otherwise, with showTip, tells the level it opens at.</summary>
		public static bool IsOpen(FuncOpenTipsDefinition def, bool showTip = false)
		{
			if (UserManager.level >= def.openLevel)
			{
				return true;
			}
			if (showTip)
			{
				UIManager.ShowFloatTips(string.Format(LangDefined.GetText("{0}级开放"), def.openLevel));
			}
			return false;
		}
	}
}
