namespace Dalnoro.App.Activity
{
	using Dalnoro.Defined;

	/// <summary>A tier of a pile-prize activity: reached when the activity's step gets to processParam.stepMax.</summary>
	public class ActivityPilePrizeDefinition : ActivityChildDefinition
	{
		public ActivityProcessParam processParam = new ActivityProcessParam();
		/// <summary>A round tier can be claimed again, each time after `additional` more steps.</summary>
		public bool isRound;
		public int additional;
		public AwardListDefinition getList = new AwardListDefinition();
		/// <summary>[claims allowed, 1 when the tier is claimed once per cycle].</summary>
		public int[] limit;

		public long stepMax
		{
			get { return processParam.stepMax; }
		}

		/// <summary>The limit; a tier without one is claimed once: [1, 1].</summary>
		public int[] GetLimit()
		{
			return limit != null && limit.Length > 1 ? limit : new int[] { 1, 1 };
		}
	}
}
