namespace Dalnoro.Defined
{
	using System.Collections.Generic;

	/// <summary>
	/// A step of a top-up reward activity: reached when the player's top-up total (the activity's step)
	/// gets to payNum; gives award, by hand or on its own (isAutoPrize). passHotData["showNum"] is the
	/// total from which the step is shown.
	/// </summary>
	public class ActivityPayPrizeDefinition : ActivityChildDefinition
	{
		public long payNum;
		public AwardListDefinition award = new AwardListDefinition();
		public bool isAutoPrize;
		public Dictionary<string, string> passHotData = new Dictionary<string, string>();
	}
}
