namespace Dalnoro.Enums
{
	/// <summary>The open state under the name the monopoly panels compare with.</summary>
	public static class ActivityStatus { public const EActivityOpenState Activity_Ing = EActivityOpenState.IN_PROCESS; }
}
