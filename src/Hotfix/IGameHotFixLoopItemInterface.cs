namespace Dalnoro.Hotfix
{
	/// <summary>Base of a row of a loop scroll view: Init gets the row's info, RefreshUI draws it.</summary>
	public abstract class IGameHotFixLoopItemInterface : IGameHotFixItemInterface
	{
		public abstract void Init(object obj);

		public abstract void RefreshUI();

		public abstract void OnItemSelected(bool flag);

		public abstract void PlayStartTween(float delay, float time);
	}
}
