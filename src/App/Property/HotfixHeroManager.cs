namespace Dalnoro.App.Property
{
	using System.Collections.Generic;
	using Dalnoro.App.Net;
	using Qingame.Sproto;

	/// <summary>The player's heroes, taken from the login reply, and those the server adds ("heroAdd").</summary>
	public static class HotfixHeroManager
	{
		static List<HeroInfo> _heroes = new List<HeroInfo>();

		public static void OnLogin(SpObject reply)
		{
			_heroes = HeroInfo.CreateListFromProto(reply["heroes"]);
			NetManager.AddPushListener("heroAdd", message => _heroes.AddRange(HeroInfo.CreateListFromProto(message)));
		}

		/// <summary>A new list of the heroes that can go into a fight: all the player's heroes.</summary>
		public static List<HeroInfo> GetCanFightHeroList()
		{
			return new List<HeroInfo>(_heroes);
		}

		/// <summary>The player's hero of that uid, or null.</summary>
		public static HeroInfo GetHero(ulong uid)
		{
			return _heroes.Find(h => h.uid == uid);
		}
	}
}
