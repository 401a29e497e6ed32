namespace Dalnoro.App.Activity
{
	using Dalnoro.Hotfix;

	/// <summary>The activity side panel beside the main screen.</summary>
	public class ActivityPeripheryHandler
	{
		public const string PanelName = "ActivityPeripheryPanel";

		/// <summary>Opens the side panel on its own.</summary>
		public void AutoShow()
		{
			UIManager.ShowModule(PanelName);
		}
	}
}
