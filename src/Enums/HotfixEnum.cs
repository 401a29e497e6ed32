namespace Dalnoro.Enums
{
	/// <summary>The hotfix side's own kinds.</summary>
	public static class HotfixEnum
	{
		/// <summary>The frames of the line-up screens' titles.</summary>
		public enum FightWayType
		{
			/// <summary>The arena formation screens' frame (the champion and top arena ones show it as 4).</summary>
			Arena = 4,
		}

		/// <summary>The keys of the values kept on the device.</summary>
		public enum PrefsKeyEnum
		{
			/// <summary>The throne arena's attack index of position 0; positions 1 and 2 follow it.</summary>
			ATTACK_INDEX = 100,
		}
	}
}
