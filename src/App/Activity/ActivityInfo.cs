namespace Dalnoro.App.Activity
{
	using System;
	using System.Collections.Generic;
	using Dalnoro.Defined;

	/// <summary>An activity of the player's, as the server keeps it.</summary>
	public class ActivityInfo
	{
		public uint id;
		public ActivityDefinition definition;
		public DateTime startTime;
		/// <summary>Offers can be had until endTime; the activity is shown until closeTime.</summary>
		public DateTime endTime;
		public DateTime closeTime;
		/// <summary>The progress (a pile prize's accumulated step).</summary>
		public long step;
		/// <summary>The claims made, by subId.</summary>
		public readonly Dictionary<uint, int> getTimes = new Dictionary<uint, int>();
		/// <summary>The activity this one goes with (definition.relationId), or null.</summary>
		public ActivityInfo relationInfo
		{
			get { return definition.relationId == 0 ? null : ActivityManager.GetActivityInfo(definition.relationId); }
		}
		/// <summary>The server's record of the activity, as last sent (the progress its handlers read).</summary>
		public Qingame.Sproto.SpObject data;
	}
}
