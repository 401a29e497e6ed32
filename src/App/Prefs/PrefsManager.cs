namespace Dalnoro.App.Prefs
{
	using UnityEngine;

	/// <summary>The player's choices kept on the device.</summary>
	public static class PrefsManager
	{
		/// <summary>Whether the player chose to skip the fights of that kind.</summary>
		public static bool GetFightFuncSkip(int type)
		{
			return PlayerPrefs.GetInt("FightFuncSkip" + type, 0) == 1;
		}

		/// <summary>Keeps the player's choice to skip the fights of that kind.</summary>
		public static void SetFightFuncSkip(int type, bool skip)
		{
			PlayerPrefs.SetInt("FightFuncSkip" + type, skip ? 1 : 0);
		}
	}
}
