namespace Dalnoro.App
{
	using System;

	/// <summary>The immortal array mode.</summary>
	public static class ImmortalArrayManager
	{
		/// <summary>Raised when the mode's formation save has been asked for.</summary>
		public static event Action OnReqSaveFormation;
	}
}
