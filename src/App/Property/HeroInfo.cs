namespace Dalnoro.App.Property
{
	using System.Collections.Generic;

	/// <summary>A hero: the player's own, or another player's in a fight record.</summary>
	public class HeroInfo
	{
		public ulong uid;
		public uint heroId;
		public int level;
		/// <summary>The player the hero belongs to; 0 for a monster.</summary>
		public ulong userId;
		/// <summary>The skin of the clothes the hero shows.</summary>
		public uint showClothes;
		/// <summary>Values that the hotfix code passes along with the hero.</summary>
		public Dictionary<string, string> passHotData;

		public uint GetHeroShowClothes()
		{
			return showClothes;
		}
	}
}
