namespace Dalnoro.App.FairArena
{
	using System.Collections.Generic;
	using Dalnoro.App.Property;
	using Dalnoro.App.Util;
	using Dalnoro.Defined;
	using Qingame.Sproto;

	/// <summary>The fair arena: the heroes it lends the player for its fights (and the arena's).</summary>
	public static class FairArenaManager
	{
		public static List<HeroInfo> heroList = new List<HeroInfo>();

		public static void OnLogin(SpObject reply)
		{
			heroList = HeroInfo.CreateListFromProto(reply["fairArena"]);
		}

		/// <summary>Orders the heroes by power, then level, highest first, then by uid.</summary>
		public static int HeroSort(HeroInfo a, HeroInfo b)
		{
			int c = b.fightPower.CompareTo(a.fightPower);
			if (c == 0)
			{
				c = b.level.CompareTo(a.level);
			}
			return c != 0 ? c : a.uid.CompareTo(b.uid);
		}

		/// <summary>The team's power: its heroes' power, and the pet's in the arena only (the fair arena lends no pet power).</summary>
		public static long GetAllFightPower(List<HeroInfo> list, int way)
		{
			long power = way == (int)FightWayType.ARENA ? NewPetCalculateUtil.petPower : 0;
			foreach (HeroInfo hero in list)
			{
				power += hero.fightPower;
			}
			return power;
		}
	}
}
