namespace Dalnoro.App.Activity
{
	using System;
	using System.Collections.Generic;
	using Dalnoro.Defined;

	/// <summary>The tiers of the pile-prize activities, and the news of their progress.</summary>
	public class ActivityPilePrizeHandler
	{
		/// <summary>Raised for each tier of a pile-prize activity whose progress the server changed.</summary>
		public event Action<PilePrizeInfo> OnTargetUpdate;

		/// <summary>A new list of the activity's tiers, in its order.</summary>
		public List<PilePrizeInfo> GetListById(ActivityInfo info)
		{
			List<PilePrizeInfo> list = new List<PilePrizeInfo>();
			foreach (ActivityChildDefinition child in info.definition.childList)
			{
				ActivityPilePrizeDefinition def = child as ActivityPilePrizeDefinition;
				if (def != null)
				{
					list.Add(new PilePrizeInfo { activityInfo = info, Definition = def });
				}
			}
			return list;
		}

		internal void OnActivityChange(ActivityInfo info)
		{
			if (OnTargetUpdate != null)
			{
				foreach (PilePrizeInfo tier in GetListById(info))
				{
					OnTargetUpdate(tier);
				}
			}
		}

		/// <summary>
		/// The tier's progress: the activity's step, up to the step of the tier's next claim (stepMax;
		/// for a round tier, raised by `additional` for each claim made).
		/// </summary>
		public void GetActivityStep(PilePrizeInfo info, ref long step, ref long stepMax)
		{
			stepMax = info.processParam.stepMax + (info.Definition.isRound ? (long)info.getTimes * info.Definition.additional : 0);
			step = Math.Min(info.CurrentStep, stepMax);
		}
	}
}
