// Stand-in for Unity's AnimationState: the time of one clip.
namespace UnityEngine
{
	public class AnimationState
	{
		public float time;
	}
}
