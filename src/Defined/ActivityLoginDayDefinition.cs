namespace Dalnoro.Defined
{
	/// <summary>A day of a sign-in activity: reached when the days signed in (the activity's step) get to day; gives getList.</summary>
	public class ActivityLoginDayDefinition : ActivityChildDefinition
	{
		public int day;
		public AwardListDefinition getList = new AwardListDefinition();
	}
}
