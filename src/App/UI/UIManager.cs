// The files that import both Dalnoro.App.UI and Dalnoro.Hotfix mean the one UIManager.
global using UIManager = Dalnoro.Hotfix.UIManager;

namespace Dalnoro.App.UI
{
	using System;

	/// <summary>The UI manager under the name some hotfix files call it by: Dalnoro.Hotfix.UIManager.</summary>
	internal static class UIManager
	{
		public static void ShowModule(string name, object data = null)
		{
			Dalnoro.Hotfix.UIManager.ShowModule(name, data);
		}

		public static void ShowWidget(string widget, string key, object info, string anchor, int x = 0, int y = 0)
		{
			Dalnoro.Hotfix.UIManager.ShowWidget(widget, key, info, anchor, x, y);
		}

		public static void ShowFloatTips(string text, float duration = 2f)
		{
			Dalnoro.Hotfix.UIManager.ShowFloatTips(text, duration);
		}
	}
}
