namespace Dalnoro.App.Activity
{
	using Dalnoro.Defined;
	using Dalnoro.Enums;

	/// <summary>The activity handlers of the hotfix side.</summary>
	public static class HotfixActivityManager
	{
		public static readonly ActivityPeripheryHandler activityPeripheryHandler = new ActivityPeripheryHandler();
		public static readonly ActivityTimeLimitBossHandler activityTimeLimitBossHandler = new ActivityTimeLimitBossHandler();
		public static readonly ActivityLuckDrawHandler activityLuckDrawHandler = new ActivityLuckDrawHandler();

		/// <summary>The running account-award shop that still has an offer to claim, or null.</summary>
		public static ActivityInfo GetAccountAward()
		{
			foreach (ActivityInfo info in ActivityManager.GetActivityListByTypeAndSubType("shop", "accountAward", true))
			{
				if (ActivityManager.GetActivityOpenState(info) == EActivityOpenState.IN_PROCESS
					&& info.definition.childList.Exists(c => !ActivityManager.IsGetAwardOver(info, c as ActivityShopDefinition)))
				{
					return info;
				}
			}
			return null;
		}
	}
}
