namespace Dalnoro.Module
{
	using Dalnoro.Defined;

	/// <summary>The data of a card-day preview icon: the day and one of its rewards.</summary>
	public class ActivityCardDayIconInfo
	{
		public ActivityLoginDayDefinition def;
		public AwardInfoDefinition award;
	}
}
