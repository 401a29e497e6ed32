namespace Dalnoro.App.Activity
{
	using Dalnoro.Defined;

	/// <summary>The lucky wheels: the prizes taken, and the prize of the last spin from the server's changes.</summary>
	public class ActivityLuckDrawHandler
	{
		/// <summary>The group (small or big) of the last spin's prize.</summary>
		public uint LastDrawGroup { get; private set; }

		/// <summary>The subId of the last spin's prize.</summary>
		public uint LastDrawSubId { get; private set; }

		public ActivityLuckDrawHandler()
		{
			ActivityManager.OnServicePushActivityChange += (id, isNew) =>
			{
				ActivityInfo info = ActivityManager.GetActivityInfo(id);
				if (info.data["lastSubId"] == null)
				{
					return;
				}
				LastDrawSubId = info.data["lastSubId"].AsUInt();
				ActivityLuckDrawDefintion def = info.definition.childList.Find(c => c.subId == LastDrawSubId) as ActivityLuckDrawDefintion;
				LastDrawGroup = def == null ? 0 : def.group;
			};
		}

		/// <summary>Whether the prize of that subId has been taken.</summary>
		public bool HaveGetedItem(ActivityInfo info, uint subId)
		{
			int times;
			return info.getTimes.TryGetValue(subId, out times) && times > 0;
		}
	}
}
