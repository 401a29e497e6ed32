namespace Dalnoro.App.UI
{
	using Dalnoro.App.Activity;
	using Dalnoro.Defined;

	/// <summary>The data of a shop row: the activity and the offer.</summary>
	public class ActivityShopItemInfo
	{
		public ActivityInfo activityInfo;
		public ActivityShopDefinition activityDef;
		/// <summary>The offer's limit is used up (such rows go last).</summary>
		public bool sortFlag;
	}
}
