namespace Dalnoro.App.Quest
{
	/// <summary>A goal the player works towards, with the progress made.</summary>
	public abstract class QuestInfo
	{
		public abstract long CurrentStep { get; }
	}
}
