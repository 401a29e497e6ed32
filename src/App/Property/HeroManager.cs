namespace Dalnoro.App.Property
{
	using Dalnoro.Defined;
	using Dalnoro.Hotfix;

	/// <summary>The player's heroes, on the game's side: the room left for new ones and the news of heroes got.</summary>
	public static class HeroManager
	{
		/// <summary>The player's hero of that uid, or null.</summary>
		public static HeroInfo GetInfoByUid(ulong uid)
		{
			return HotfixHeroManager.GetHero(uid);
		}

		/// <summary>Whether count more heroes fit in the player's hero list; if not, the tip tells so when showTips.</summary>
		public static bool VerifyHeroCount(int count, bool showTips)
		{
			if (HotfixHeroManager.GetCanFightHeroList().Count + count <= ProjectDefined.GetInstance().heroMaxCount)
			{
				return true;
			}
			if (showTips)
			{
				UIManager.ShowFloatTips(LangDefined.GetText("英雄数量已达上限"));
			}
			return false;
		}

		/// <summary>
		/// Holds back the popups of the heroes got while a draw shows them itself; the player's heroes
		/// raise no such popup here, so there is nothing to hold back.
		/// </summary>
		public static void ClearHeroGet()
		{
		}

		/// <summary>Lets the popups of the heroes got show again (none is raised here).</summary>
		public static void OpenHeroGet()
		{
		}
	}
}
