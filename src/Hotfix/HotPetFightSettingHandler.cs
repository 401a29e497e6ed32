namespace Dalnoro.Hotfix
{
	using System;

	/// <summary>The pets of the line-ups, on the hotfix side.</summary>
	public static class HotPetFightSettingHandler
	{
		/// <summary>Raised when a line-up's pet has been saved or loaded.</summary>
		public static event Action OnPetSaveLoad;
	}
}
