namespace Dalnoro.App.Fight
{
	using System;
	using System.Collections.Generic;

	/// <summary>What a line-up screen is opened with: the fight way and what the mode passes along.</summary>
	public class FightParam
	{
		public int fightWayType;
		/// <summary>The way whose pet counts for the team's power; 0 for fightWayType.</summary>
		public int loadSourceFightType;
		/// <summary>The mode's own object (the activity of a boss fight).</summary>
		public object extraInfo;
		/// <summary>Objects that the hotfix code passes along.</summary>
		public Dictionary<string, object> emptyHotObject = new Dictionary<string, object>();
		/// <summary>Values that the hotfix code passes along.</summary>
		public Dictionary<string, string> passHotData = new Dictionary<string, string>();
		/// <summary>Goes on to the fight with the line-up.</summary>
		public Action<FightParam> goCallBack;
		/// <summary>True when the screen only saves the line-up.</summary>
		public bool isSaveMode;
	}
}
