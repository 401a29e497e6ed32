namespace Dalnoro.Hotfix
{
	using System;
	using Dalnoro.App.Activity;
	using Dalnoro.App.Net;

	/// <summary>The hotfix side's claim request, which also tells when the server refuses the claim.</summary>
	public static class HotActivityManager
	{
		/// <summary>The server refused the claim: activity id, subId.</summary>
		public static event Action<uint, uint> HotfixOnGetActivityAwardError;

		/// <summary>Claims the offer: a granted claim raises ActivityManager.OnGetActivityAwardEvent, a refused one HotfixOnGetActivityAwardError.</summary>
		public static void HotfixReqGetActivityAward(uint id, uint subId)
		{
			NetManager.Send("getActivityAward", ActivityManager.Args(id, subId), reply =>
			{
				if (ActivityManager.IsError(reply))
				{
					HotfixOnGetActivityAwardError?.Invoke(id, subId);
				}
				else
				{
					ActivityManager.OnGetActivityAward(id, subId);
				}
			});
		}
	}
}
