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

		/// <summary>Whether the popups of the heroes got are shown.</summary>
		static bool _heroGetOpen = true;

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

		/// <summary>Holds back the popups of the heroes got (while a draw shows them itself).</summary>
		public static void ClearHeroGet()
		{
			_heroGetOpen = false;
		}

		/// <summary>Shows the popups of the heroes got again.</summary>
		public static void OpenHeroGet()
		{
			_heroGetOpen = true;
		}
	}
}
