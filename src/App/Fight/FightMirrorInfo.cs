namespace Dalnoro.App.Fight
{
	using System.Collections.Generic;
	using Dalnoro.App.Property;

	/// <summary>A team as a mirror: copies of its heroes in the screen's slot order (null for an empty slot), and its pet.</summary>
	public class FightMirrorInfo
	{
		public List<HeroInfo> heroList = new List<HeroInfo>();
		public PetNewInfo petInfo;
	}
}
