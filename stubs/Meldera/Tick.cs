// Stand-in for the studio library Meldera's Tick: the same per-second calls as Qingame's, on one clock.
using System;

namespace Meldera.Utils
{
	public static class Tick
	{
		public static void AddSecondsInvoke(Action action)
		{
			Qingame.Utils.Tick.AddSecondsInvoke(action);
		}

		public static void RemoveSecondsInvoke(Action action)
		{
			Qingame.Utils.Tick.RemoveSecondsInvoke(action);
		}
	}
}
