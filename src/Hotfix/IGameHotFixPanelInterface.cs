namespace Dalnoro.Hotfix
{
	using UnityEngine;

	/// <summary>
	/// Base of a hotfix module that UIManager opens: Init gets the module's data, OnClose runs when it
	/// is hidden.
	/// </summary>
	public abstract class IGameHotFixPanelInterface : IGameHotFixItemInterface
	{
		/// <summary>Whether a click on the module's mask closes it.</summary>
		public bool maskClickClose = true;

		public abstract void Init(object obj = null, bool isResume = false);

		public abstract void OnClose(GameObject button = null);
	}
}
