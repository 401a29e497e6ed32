namespace Dalnoro.App.UI
{
	using System;
	using Dalnoro.Hotfix;
	using UnityEngine;

	/// <summary>
	/// Hosts a hotfix class on a GameObject: creates it by its short name and forwards the Unity
	/// lifecycle calls to it.
	/// </summary>
	public class HotfixItem : MonoBehaviour
	{
		/// <summary>The hosted hotfix object.</summary>
		public object panel;

		IGameHotFixItemInterface Hosted
		{
			get { return panel as IGameHotFixItemInterface; }
		}

		/// <summary>The hotfix class of that short name in the game's assembly, or null.</summary>
		public static Type FindHotfixType(string shortTypeName)
		{
			foreach (Type type in typeof(HotfixItem).Assembly.GetTypes())
			{
				if (type.Name == shortTypeName && !type.IsAbstract && typeof(IGameHotFixItemInterface).IsAssignableFrom(type))
				{
					return type;
				}
			}
			return null;
		}

		/// <summary>Creates the hotfix object and runs its Awake at once (and OnEnable when active).</summary>
		public void InitWithHotfixName(string shortTypeName)
		{
			Type type = FindHotfixType(shortTypeName);
			if (type == null)
			{
				Debug.LogError("HotfixItem: no hotfix class " + shortTypeName);
				return;
			}
			IGameHotFixItemInterface item = (IGameHotFixItemInterface)Activator.CreateInstance(type);
			item.gameObject = gameObject;
			item.transform = transform;
			panel = item;
			item.Awake();
			if (gameObject.activeInHierarchy)
			{
				item.OnEnable();
			}
		}

		void Start()
		{
			if (Hosted != null)
			{
				Hosted.Start();
			}
		}

		void OnEnable()
		{
			if (Hosted != null)
			{
				Hosted.OnEnable();
			}
		}

		void OnDisable()
		{
			if (Hosted != null)
			{
				Hosted.OnDisable();
			}
		}

		void OnDestroy()
		{
			if (Hosted != null)
			{
				Hosted.OnDestory();
			}
		}
	}
}
