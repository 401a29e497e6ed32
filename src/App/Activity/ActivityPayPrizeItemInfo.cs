namespace Dalnoro.App.Activity
{
	using Dalnoro.Defined;

	/// <summary>The data of a top-up reward row: the activity and the step.</summary>
	public class ActivityPayPrizeItemInfo
	{
		public ActivityInfo info;
		public ActivityPayPrizeDefinition def;

		public void Init(ActivityInfo info, ActivityPayPrizeDefinition def)
		{
			this.info = info;
			this.def = def;
		}
	}
}
