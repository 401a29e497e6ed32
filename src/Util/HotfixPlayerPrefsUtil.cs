namespace Dalnoro.Util
{
	using UnityEngine;

	/// <summary>The hotfix side's values kept on the device.</summary>
	public static class HotfixPlayerPrefsUtil
	{
		/// <summary>The throne arena's attack index kept under the key (HotfixEnum.PrefsKeyEnum.ATTACK_INDEX + position); 0 when none is kept.</summary>
		public static int GetImmortalFightIndex(int key)
		{
			return PlayerPrefs.GetInt("ImmortalFightIndex" + key, 0);
		}

		public static void SetImmortalFightIndex(int key, int index)
		{
			PlayerPrefs.SetInt("ImmortalFightIndex" + key, index);
		}
	}
}
