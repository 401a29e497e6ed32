namespace Dalnoro.App.Activity
{
	using System.Collections.Generic;
	using Dalnoro.Defined;

	/// <summary>The player's state in a gacha activity: its draw, today's draws, the last free draw and the heroes of the last draw.</summary>
	public class ActivityGachaData
	{
		public GachaDefinition def;
		public int dayCount;
		/// <summary>The server time (seconds) of the last free draw.</summary>
		public long freeTime;
		/// <summary>The unit ids of the heroes of the last draw.</summary>
		public List<uint> lastHeroIdList = new List<uint>();
	}
}
