namespace Dalnoro.Enums
{
	/// <summary>Where an activity is in its time: not begun, running, ended but still shown, or closed.</summary>
	public enum EActivityOpenState
	{
		NOT_START,
		IN_PROCESS,
		END,
		CLOSE,
	}
}
