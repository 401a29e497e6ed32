namespace Dalnoro.App.Activity
{
	using Dalnoro.Defined;

	/// <summary>The data of a pile-prize row: the activity, the tier and its progress.</summary>
	public class ActivityPilePrizeItemInfo
	{
		public ActivityInfo activityInfo;
		public ActivityPilePrizeDefinition activityDef;
		public PilePrizeInfo pInfo;
	}
}
