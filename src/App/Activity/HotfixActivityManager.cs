namespace Dalnoro.App.Activity
{
	/// <summary>The activity handlers of the hotfix side.</summary>
	public static class HotfixActivityManager
	{
		public static readonly ActivityPeripheryHandler activityPeripheryHandler = new ActivityPeripheryHandler();
		public static readonly ActivityTimeLimitBossHandler activityTimeLimitBossHandler = new ActivityTimeLimitBossHandler();
	}
}
