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
	}
}
