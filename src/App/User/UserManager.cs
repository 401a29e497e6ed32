namespace Dalnoro.App.User
{
	using Qingame.Sproto;

	/// <summary>The player's account figures, from the login reply.</summary>
	public static class UserManager
	{
		public static int vipLevel;

		/// <summary>The player's level.</summary>
		public static int level;

		public static void OnLogin(SpObject reply)
		{
			vipLevel = reply["vipLevel"] == null ? 0 : reply["vipLevel"].AsInt();
			level = reply["level"] != null ? reply["level"].AsInt() : 0;
		}
	}
}
