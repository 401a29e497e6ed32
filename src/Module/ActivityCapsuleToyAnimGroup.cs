namespace Dalnoro.Module
{
	/// <summary>The capsule machine's animations: playSound2 picks the second sound set.</summary>
	public class ActivityCapsuleToyAnimGroup
	{
		public bool playSound2;
	}
}
