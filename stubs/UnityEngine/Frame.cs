// Stand-in only (no Unity class): plays one engine frame, advancing Time, running pending Starts,
// Update on active components, and stepping the coroutines.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Frame
	{
		/// The live MonoBehaviours, in the order they were added.
		internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();

		public static void Run(float seconds)
		{
			Time.frameCount++;
			Time.deltaTime = seconds;
			Time.time += seconds;
			Time.realtimeSinceStartup += seconds;
			MonoBehaviour[] current = live.ToArray();
			foreach (MonoBehaviour mb in current)
			{
				if (!mb.started && mb.isActiveAndEnabled)
				{
					mb.started = true;
					mb.Call("Start");
				}
			}
			foreach (MonoBehaviour mb in current)
			{
				if (mb.started && mb.isActiveAndEnabled)
				{
					mb.Call("Update");
				}
			}
			Coroutine.StepAll();
		}
	}
}
