namespace Dalnoro.Defined
{
	using System.Collections.Generic;

	/// <summary>
	/// The draw of a gacha activity: one draw costs costNum1 of costItem (or is free every freeTime
	/// seconds), ten cost costNum10; timesLimit is the daily cap (0: none).
	/// </summary>
	public class GachaDefinition : ActivityChildDefinition
	{
		public int timesLimit;
		public long freeTime;
		public uint costItem;
		public uint costNum1;
		public uint costNum10;
		public string againBtnDes10;
		public uint diamondNum1;
		public uint diamondNum10;
		/// <summary>Settings by name ("group": the odds notice to show).</summary>
		public Dictionary<string, string> passHotData = new Dictionary<string, string>();
	}
}
