namespace Dalnoro.App.User
{
	using Qingame.Sproto;

	/// <summary>The player's account figures, from the login reply.</summary>
	public static class UserManager
	{
		public static int vipLevel;

		public static void OnLogin(SpObject reply)
		{
			vipLevel = reply["vipLevel"] == null ? 0 : reply["vipLevel"].AsInt();
		}
	}
}
