namespace Dalnoro.Util
{
	using System;

	/// <summary>The throne arena (immortal array) on the hotfix side.</summary>
	public static class ImmortalArrayUtil
	{
		/// <summary>Called when the kept attack indexes of the positions have changed.</summary>
		public static Action OnAttackIndexChange;
	}
}
