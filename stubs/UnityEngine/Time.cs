// Stand-in for Unity's Time: advanced by Frame.Run.
namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float realtimeSinceStartup;
		public static int frameCount;
	}
}
