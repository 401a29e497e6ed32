namespace Dalnoro.Hotfix
{
	using Dalnoro.App.Property;
	using Qingame.Utils;

	/// <summary>The hotfix values a mode passes along with a hero (HeroInfo.passHotData), read by name.</summary>
	public static class HotHeroInfo
	{
		static string Get(HeroInfo heroInfo, string key)
		{
			string value;
			return heroInfo.passHotData.TryGetValue(key, out value) ? value : null;
		}

		/// <summary>True for a hero that the boss activity recommends ("Recommend" is "1").</summary>
		public static bool GetRecommend(this HeroInfo heroInfo)
		{
			return Get(heroInfo, "Recommend") == "1";
		}

		/// <summary>True for a hero that the boss activity fixes in the line-up (it has an "ActivityFix" place).</summary>
		public static bool IsActivityFix(this HeroInfo heroInfo)
		{
			return Get(heroInfo, "ActivityFix") != null;
		}

		/// <summary>The line-up place the activity fixes the hero at.</summary>
		public static int GetActivityFixPos(this HeroInfo heroInfo)
		{
			return (Get(heroInfo, "ActivityFix") ?? "").ToInt32();
		}

		/// <summary>The role id of the friend who lent the hero legend hero; 0 for none.</summary>
		public static uint GetHeroLegendRoleId(this HeroInfo heroInfo)
		{
			return (Get(heroInfo, "HeroLegendRoleId") ?? "").ToUInt32();
		}

		/// <summary>True for a hero that the hero legend mode added ("HeroLegendAddHero" is "1").</summary>
		public static bool GetHeroLegendAddHero(this HeroInfo heroInfo)
		{
			return Get(heroInfo, "HeroLegendAddHero") == "1";
		}

		/// <summary>The number of fetters the hero is bound by ("HeroFetters"); 0 for none.</summary>
		public static int GetHeroFetters(this HeroInfo heroInfo)
		{
			return (Get(heroInfo, "HeroFetters") ?? "").ToInt32();
		}
	}
}
