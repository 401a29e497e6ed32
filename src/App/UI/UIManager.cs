namespace Dalnoro.App.UI
{
	using System;
	using System.Collections.Generic;
	using Dalnoro.Hotfix;
	using UnityEngine;

	/// <summary>
	/// Opens and hides the UI modules: a module is its prefab under the UI root, with the hotfix class
	/// of its name hosted by a HotfixItem, or else the game's own module class of its name.
	/// </summary>
	public static class UIManager
	{
		static GameObject _root;
		static readonly Dictionary<string, GameObject> _modules = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, object> _moduleData = new Dictionary<string, object>();
		static readonly Dictionary<string, Action<object>> _listeners = new Dictionary<string, Action<object>>();

		/// <summary>The float tips shown, oldest first.</summary>
		public static readonly List<string> floatTips = new List<string>();

		/// <summary>Makes the UI root that the modules open under, closing what was open before.</summary>
		public static void Init()
		{
			if (_root)
			{
				UnityEngine.Object.Destroy(_root);
			}
			_modules.Clear();
			_moduleData.Clear();
			_listeners.Clear();
			floatTips.Clear();
			Dalnoro.App.Popup.PopupManager.isPopup = false;
			_root = new GameObject("UIRoot");
		}

		/// <summary>The module's object, or null when it was never opened.</summary>
		public static GameObject GetModule(string name)
		{
			GameObject go;
			return _modules.TryGetValue(name, out go) ? go : null;
		}

		/// <summary>The data the module was last opened with.</summary>
		public static object GetModuleData(string name)
		{
			object data;
			return _moduleData.TryGetValue(name, out data) ? data : null;
		}

		public static void ShowModule(string name, object data = null)
		{
			GameObject go = GetModule(name);
			bool isResume = go != null;
			Type hotfix = HotfixItem.FindHotfixType(name);
			Type own = hotfix == null ? FindGameModuleType(name) : null;
			if (!isResume)
			{
				go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + name), _root.transform);
				go.name = name;
				go.SetActive(false);
				_modules[name] = go;
				HotfixItem host = go.AddComponent<HotfixItem>();
				if (hotfix != null)
				{
					host.InitWithHotfixName(name);
				}
				else if (own != null)
				{
					go.AddComponent(own);
				}
			}
			_moduleData[name] = data;
			// As in Unity, the module is active (Awake and OnEnable have run) when its Init(data, isResume)
			// runs; a module that hides itself in its Init stays hidden.
			go.SetActive(true);
			IGameHotFixPanelInterface panel = go.GetComponent<HotfixItem>().panel as IGameHotFixPanelInterface;
			if (panel != null)
			{
				panel.Init(data, isResume);
			}
			else if (own != null && own.GetMethod("Init") != null)
			{
				try
				{
					own.GetMethod("Init").Invoke(go.GetComponent(own), new object[] { data, isResume });
				}
				catch (System.Reflection.TargetInvocationException e)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}

		/// <summary>The game's own module class of that name (a MonoBehaviour of Dalnoro.App.*), or null.</summary>
		static Type FindGameModuleType(string name)
		{
			foreach (Type type in typeof(UIManager).Assembly.GetTypes())
			{
				if (type.Name == name && (type.Namespace ?? "").StartsWith("Dalnoro.App") && typeof(MonoBehaviour).IsAssignableFrom(type))
				{
					return type;
				}
			}
			return null;
		}

		public static void HideModule(string name, bool immediately = false)
		{
			GameObject go = GetModule(name);
			if (go == null || !go.activeSelf)
			{
				return;
			}
			IGameHotFixPanelInterface panel = go.GetComponent<HotfixItem>().panel as IGameHotFixPanelInterface;
			if (panel != null)
			{
				panel.OnClose();
			}
			go.SetActive(false);
			Action<object> onClose;
			if (_listeners.TryGetValue(name + "/OnClose", out onClose) && onClose != null)
			{
				onClose(name);
			}
		}

		public static bool IsModuleActiveInHierarchy(string name)
		{
			GameObject go = GetModule(name);
			return go != null && go.activeInHierarchy;
		}

		public static void ShowFloatTips(string text, float duration = 2f)
		{
			floatTips.Add(text);
		}

		/// <summary>Opens the alert module with its text; its confirm runs the callback.</summary>
		public static void ShowAlert(string name, string text, Action<object> onConfirm)
		{
			ShowModule(name, new object[] { text, onConfirm });
		}

		public static void AddEventListener(string module, string eventName, Action<object> listener)
		{
			Action<object> current;
			_listeners.TryGetValue(module + "/" + eventName, out current);
			_listeners[module + "/" + eventName] = current + listener;
		}

		public static void RemoveEventListener(string module, string eventName, Action<object> listener)
		{
			Action<object> current;
			if (_listeners.TryGetValue(module + "/" + eventName, out current))
			{
				_listeners[module + "/" + eventName] = current - listener;
			}
		}

		static readonly Dictionary<string, GameObject> _widgets = new Dictionary<string, GameObject>();

		/// <summary>
		/// Shows the widget (the hotfix class of that name) kept under the key, made on the first call,
		/// at (x, y) (the anchor, a screen corner such as "tl", is left out: there is no screen); its Init
		/// gets the info.
		/// </summary>
		public static void ShowWidget(string widget, string key, object info, string anchor, int x = 0, int y = 0)
		{
			GameObject go;
			if (!_widgets.TryGetValue(key, out go) || !go)
			{
				go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + widget), _root.transform);
				go.name = widget;
				_widgets[key] = go;
				go.AddComponent<HotfixItem>().InitWithHotfixName(widget);
			}
			go.transform.localPosition = new Vector3(x, y, 0);
			((IGameHotFixPanelInterface)go.GetComponent<HotfixItem>().panel).Init(info, false);
			go.SetActive(true);
		}
	}
}
