namespace Dalnoro.App.TimeDate
{
	using System;
	using Dalnoro.App.Activity;

	/// <summary>The server's clock.</summary>
	public static class TimeManager
	{
		/// <summary>The server's time now, in seconds since 1970.</summary>
		public static long serverLocalTimestamp
		{
			get { return new DateTimeOffset(ActivityManager.Now).ToUnixTimeSeconds(); }
		}
	}
}
