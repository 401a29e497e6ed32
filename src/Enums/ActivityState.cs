namespace Dalnoro.Enums
{
	public static class ActivityState
	{
		public const EActivityOpenState ACTIVITY_OPEN = EActivityOpenState.IN_PROCESS;
	}
}
