namespace Dalnoro.App.SnowZone
{
	using System.Collections.Generic;
	using Dalnoro.App.Fight;
	using Dalnoro.App.Property;
	using Qingame.Sproto;

	/// <summary>The sand green mode: the heroes it lets the player field, with their power there.</summary>
	public static class SandGreenManager
	{
		static readonly FightModeHeroes _heroes = new FightModeHeroes("sandGreen");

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
