namespace Dalnoro.Enums
{
	/// <summary>The open state under the name the shop rows compare with.</summary>
	public static class ActivityOpenState
	{
		public const EActivityOpenState OPEN = EActivityOpenState.IN_PROCESS;
		public const EActivityOpenState Opening = EActivityOpenState.IN_PROCESS;
	}
}
