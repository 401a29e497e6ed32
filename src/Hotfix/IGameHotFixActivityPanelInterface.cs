namespace Dalnoro.Hotfix
{
	using Dalnoro.App.Activity;
	using UnityEngine;

	/// <summary>Base of an activity's panel: activityInfo is set before Init.</summary>
	public abstract class IGameHotFixActivityPanelInterface : IGameHotFixItemInterface
	{
		public ActivityInfo activityInfo;

		public abstract void Init(ActivityInfo info);

		public abstract void ActivityListInfoToReset();

		public abstract void CompleteBg(GameObject go);

		public abstract void CompleteTitle(GameObject go);
	}
}
