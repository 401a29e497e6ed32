namespace Dalnoro.App.Activity
{
	using Dalnoro.Defined;

	/// <summary>The data of a shop row: the activity and the offer.</summary>
	public class ActivityShopItemInfo
	{
		public ActivityInfo activityInfo;
		public ActivityShopDefinition activityDef;
	}
}
