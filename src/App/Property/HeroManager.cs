namespace Dalnoro.App.Property
{
	/// <summary>The player's heroes, on the game's side.</summary>
	public static class HeroManager
	{
		/// <summary>The player's hero of that uid, or null.</summary>
		public static HeroInfo GetInfoByUid(ulong uid)
		{
			return HotfixHeroManager.GetHero(uid);
		}
	}
}
