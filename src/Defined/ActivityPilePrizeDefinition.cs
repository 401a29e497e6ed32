namespace Dalnoro.Defined
{
	/// <summary>A tier of a pile-prize activity: reached when the activity's step gets to processParam.stepMax.</summary>
	public class ActivityPilePrizeDefinition : ActivityChildDefinition
	{
		public ActivityProcessParam processParam = new ActivityProcessParam();
	}
}
