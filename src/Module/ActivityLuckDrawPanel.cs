namespace Dalnoro.Module
{
	/// <summary>The lucky wheel's prize groups and index wrapping.</summary>
	public static class ActivityLuckDrawPanel
	{
		/// <summary>The prizes on the wheel.</summary>
		public const uint GroupSmall = 1;
		/// <summary>The big prize, which takes the special item's place.</summary>
		public const uint GroupBig = 2;

		/// <summary>The index wrapped into 0..count-1.</summary>
		public static int GetRecyclingNumber(int index, int count)
		{
			return (index % count + count) % count;
		}
	}
}
