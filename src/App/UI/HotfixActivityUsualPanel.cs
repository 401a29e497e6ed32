namespace Dalnoro.App.UI
{
	using Dalnoro.App.Activity;
	using Dalnoro.Hotfix;

	/// <summary>Hosts the activity panel named by its object (its hotfix class) and hands it the activity.</summary>
	public class HotfixActivityUsualPanel : HotfixItem
	{
		/// <summary>Sets the panel's activityInfo, then runs its Init; the panel is made on the first call.</summary>
		public void Init(ActivityInfo info)
		{
			if (panel == null)
			{
				InitWithHotfixName(gameObject.name);
			}
			IGameHotFixActivityPanelInterface activityPanel = panel as IGameHotFixActivityPanelInterface;
			if (activityPanel != null)
			{
				activityPanel.activityInfo = info;
				activityPanel.Init(info);
			}
		}
	}
}
