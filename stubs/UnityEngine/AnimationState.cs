// Stand-in for Unity's AnimationState: the time, speed and length of one named clip.
namespace UnityEngine
{
	public class AnimationState
	{
		public string name;
		public float time;
		public float speed = 1f;
		public float length;
	}
}
