// Stand-in for Unity's WaitForSeconds: a coroutine yielding it resumes once that much Time has passed.
namespace UnityEngine
{
	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
