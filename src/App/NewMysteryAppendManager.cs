namespace Dalnoro.App
{
	using System.Collections.Generic;
	using Dalnoro.App.Fight;
	using Dalnoro.App.Property;
	using Qingame.Sproto;

	/// <summary>The new mystery area: the heroes it lets the player field, with their power there.</summary>
	public static class NewMysteryAppendManager
	{
		static readonly FightModeHeroes _heroes = new FightModeHeroes("newMystery");

		public static void OnLogin(SpObject reply)
		{
			_heroes.OnLogin(reply);
		}

		public static List<HeroInfo> GetCanFightHeroList()
		{
			return _heroes.GetList();
		}

		public static long GetAllFightPower(List<HeroInfo> list)
		{
			return _heroes.GetAllFightPower(list);
		}
	}
}
