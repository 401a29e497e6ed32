namespace Dalnoro.App.Arena
{
	/// <summary>The arena modes of the game's side.</summary>
	public static class ArenaManager
	{
		public static readonly ChampionHandler championHandler = new ChampionHandler();
	}
}
