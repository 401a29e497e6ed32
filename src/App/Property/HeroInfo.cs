namespace Dalnoro.App.Property
{
	using System.Collections.Generic;
	using Qingame.Sproto;

	/// <summary>A hero: the player's own, or another player's in a fight record.</summary>
	public class HeroInfo
	{
		public uint uid;
		/// <summary>The kind of hero; two heroes of one kind share it.</summary>
		public uint unitId;
		public int level;
		/// <summary>The hero's rank (stars); higher is better.</summary>
		public int rank;
		/// <summary>The camp the hero belongs to.</summary>
		public int camp;
		public long fightPower;
		/// <summary>The order the hero lists in: higher first.</summary>
		public int sort;
		/// <summary>The player the hero belongs to; 0 for a monster.</summary>
		public ulong userId;
		/// <summary>The skin of the clothes the hero shows.</summary>
		public uint showClothes;
		/// <summary>The hero's own skin, shown when it wears no clothes.</summary>
		public uint skinId;
		/// <summary>Values that the hotfix code passes along with the hero.</summary>
		public Dictionary<string, string> passHotData = new Dictionary<string, string>();

		public uint GetHeroShowClothes()
		{
			return showClothes != 0 ? showClothes : skinId;
		}

		/// <summary>The heroes of a list of hero records (uid, unitId, level, fightPower, and the "hot" values); none for null.</summary>
		public static List<HeroInfo> CreateListFromProto(SpObject list)
		{
			List<HeroInfo> heroes = new List<HeroInfo>();
			for (int i = 0; list != null && i < list.Count; i++)
			{
				HeroInfo hero = new HeroInfo();
				hero.uid = list[i]["uid"].AsUInt();
				hero.unitId = list[i]["unitId"].AsUInt();
				hero.level = list[i]["level"].AsInt();
				hero.rank = list[i]["rank"] != null ? list[i]["rank"].AsInt() : 0;
				hero.camp = list[i]["camp"] != null ? list[i]["camp"].AsInt() : 0;
				hero.fightPower = list[i]["fightPower"].AsLong();
				SpObject hot = list[i]["hot"];
				foreach (string key in hot != null ? hot.Keys : new string[0])
				{
					hero.passHotData[key] = hot[key].AsString();
				}
				heroes.Add(hero);
			}
			return heroes;
		}

		/// <summary>Whether the hero shows as chosen in a picker.</summary>
		public bool isSelect;
	}
}
