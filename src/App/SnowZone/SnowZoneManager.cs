namespace Dalnoro.App.SnowZone
{
	using System.Collections.Generic;
	using Dalnoro.App.Fight;
	using Dalnoro.App.Property;
	using Qingame.Sproto;

	/// <summary>The snow zone mode: the heroes it lets the player field, with their power there.</summary>
	public static class SnowZoneManager
	{
		static readonly FightModeHeroes _heroes = new FightModeHeroes("snowZone");

		public static void OnLogin(SpObject reply)
		{
			_heroes.OnLogin(reply);
		}

		public static List<HeroInfo> GetFightList()
		{
			return _heroes.GetList();
		}

		public static long GetAllFightPower(List<HeroInfo> list)
		{
			return _heroes.GetAllFightPower(list);
		}
	}
}
