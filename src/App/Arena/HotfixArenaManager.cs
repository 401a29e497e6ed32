namespace Dalnoro.App.Arena
{
	/// <summary>The arena modes of the hotfix side.</summary>
	public static class HotfixArenaManager
	{
		public static readonly TopArenaHandler topArenaHandler = new TopArenaHandler();
	}
}
