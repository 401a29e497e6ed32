namespace Dalnoro.Defined
{
	/// <summary>The goal of a tier: the step to reach.</summary>
	public class ActivityProcessParam
	{
		public long stepMax;
	}
}
