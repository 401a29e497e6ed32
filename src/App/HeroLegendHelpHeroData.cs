namespace Dalnoro.App
{
	using System.Collections.Generic;

	/// <summary>The friends' heroes that help in the hero legend mode.</summary>
	public class HeroLegendHelpHeroData
	{
		/// <summary>The role ids of the friends whose heroes have been used.</summary>
		public List<uint> usedFriend = new List<uint>();
	}
}
