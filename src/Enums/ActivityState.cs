namespace Dalnoro.Enums
{
	/// <summary>The open state under the name the zone shop's rows compare with.</summary>
	public static class ActivityState
	{
		public const EActivityOpenState ACTIVITY_OPEN = EActivityOpenState.IN_PROCESS;
	}
}
