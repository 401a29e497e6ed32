namespace Dalnoro.Module
{
	using System;
	using Dalnoro.App.Popup;
	using Dalnoro.Hotfix;
	using UnityEngine;

	/// <summary>The confirm alert that UIManager.ShowAlert opens, the game's popup (PopupManager.isPopup while open): its text, and ConfirmButton, which closes it and runs the callback.</summary>
	public class DefaultConfirmAlertPanel : IGameHotFixPanelInterface
	{
		UILabel _textLabel;
		Action<object> _onConfirm;

		public override void Awake()
		{
			_textLabel = transform.Find("TextLabel").GetComponent<UILabel>();
			UIEventListener.Get(transform.Find("ConfirmButton").gameObject).onClick = OnConfirm;
		}

		/// <summary>obj is { text, callback }.</summary>
		public override void Init(object obj = null, bool isResume = false)
		{
			object[] data = (object[])obj;
			_textLabel.text = (string)data[0];
			_onConfirm = (Action<object>)data[1];
			PopupManager.isPopup = true;
		}

		void OnConfirm(GameObject go)
		{
			UIManager.HideModule(GetType().Name);
			if (_onConfirm != null)
			{
				_onConfirm(null);
			}
		}

		// The game's popup closes: the notices it held back may show.
		public override void OnClose(GameObject button = null)
		{
			PopupManager.isPopup = false;
			PopupManager.AutoShowNotify();
		}

		public override void Start() { }
		public override void OnEnable() { }
		public override void OnDisable() { }
		public override void OnDestory() { }
	}
}
