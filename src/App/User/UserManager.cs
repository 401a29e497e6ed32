namespace Dalnoro.App.User
{
	using Qingame.Sproto;

	/// <summary>The player's own values, taken from the login reply.</summary>
	public static class UserManager
	{
		/// <summary>The player's level.</summary>
		public static int level;

		public static void OnLogin(SpObject reply)
		{
			level = reply["level"] != null ? reply["level"].AsInt() : 0;
		}
	}
}
