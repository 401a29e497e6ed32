namespace Dalnoro.App.Popup
{
	using System.Reflection;
	using Dalnoro.App.Activity;

	/// <summary>The game's popups: whether one is open, and the automatic activity side panel.</summary>
	public static class PopupManager
	{
		/// <summary>True while a popup is open.</summary>
		public static bool isPopup;

		/// <summary>Called when the game may show its notices: opens the activity side panel.</summary>
		public static void AutoShowNotify()
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), null, out result))
			{
				return;
			}
			HotfixActivityManager.activityPeripheryHandler.AutoShow();
		}
	}
}
