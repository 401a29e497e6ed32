namespace Dalnoro.App
{
	using System.Collections.Generic;
	using Dalnoro.App.Fight;
	using Dalnoro.App.Property;
	using Dalnoro.Defined;
	using Qingame.Sproto;

	/// <summary>The hero legend mode: the heroes it adds (friends' among them) and the friends already used.</summary>
	public static class HeroLegendManager
	{
		static readonly FightModeHeroes _addHeroes = new FightModeHeroes("addHeroes");
		public static HeroLegendHelpHeroData helpHeroData = new HeroLegendHelpHeroData();

		public static void OnLogin(SpObject reply)
		{
			SpObject mode = reply["heroLegend"] ?? new SpObject();
			_addHeroes.OnLogin(mode);
			helpHeroData = new HeroLegendHelpHeroData();
			for (int i = 0; mode["usedFriends"] != null && i < mode["usedFriends"].Count; i++)
			{
				helpHeroData.usedFriend.Add(mode["usedFriends"][i].AsUInt());
			}
		}

		/// <summary>The player's own heroes of the node's level or above.</summary>
		public static List<HeroInfo> GetAllCanFightHero(HeroLegendLevelNodeDefintion node)
		{
			return HotfixHeroManager.GetCanFightHeroList().FindAll(h => h.level >= node.heroLevel);
		}

		public static List<HeroInfo> GetAllAddHero()
		{
			return _addHeroes.GetList();
		}

		public static long GetAllFightPower(List<HeroInfo> list)
		{
			return _addHeroes.GetAllFightPower(list);
		}
	}
}
