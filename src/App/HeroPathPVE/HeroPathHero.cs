namespace Dalnoro.App.HeroPathPVE
{
	using Dalnoro.App.Property;

	/// <summary>A hero of the player's on the hero path, and whether it has died there.</summary>
	public class HeroPathHero
	{
		/// <summary>The player's hero; null when the player no longer has it.</summary>
		public HeroInfo info;
		public bool isDie;
	}
}
