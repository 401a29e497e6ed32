// Stand-in for Unity's GameObject: a named object with one Transform, components and an active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		readonly List<Component> _components = new List<Component>();
		bool _activeSelf = true;

		/// A blank stand-in for a prefab that is not written: Transform.Find makes the missing
		/// children of a path, and GetComponent adds a missing component.
		public bool isPlaceholder;

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.gameObject = this;
			_components.Add(t);
		}

		public Transform transform
		{
			get { return (Transform)_components[0]; }
		}

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !_activeSelf)
				{
					return false;
				}
				Transform parent = transform.parent;
				return parent is null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (destroyed || _activeSelf == value)
			{
				return;
			}
			bool before = activeInHierarchy;
			_activeSelf = value;
			bool after = activeInHierarchy;
			if (before != after)
			{
				NotifyActive(after);
			}
		}

		/// Runs OnEnable or OnDisable on this object's components and on those of the children
		/// whose activeInHierarchy follows this object's.
		internal void NotifyActive(bool active)
		{
			foreach (Component c in _components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb is null || mb.destroyed)
				{
					continue;
				}
				if (!active)
				{
					mb.StopAllCoroutines();
				}
				if (mb.enabled)
				{
					mb.Call(active ? "OnEnable" : "OnDisable");
				}
			}
			foreach (Transform child in transform.Children())
			{
				if (child.gameObject._activeSelf)
				{
					child.gameObject.NotifyActive(active);
				}
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// Makes the component and runs its Awake at once, then OnEnable when active.
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform))
			{
				return transform;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			_components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb is not null)
			{
				Frame.live.Add(mb);
				mb.Call("Awake");
				if (!mb.destroyed && mb.enabled && activeInHierarchy)
				{
					mb.Call("OnEnable");
				}
			}
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		/// On a placeholder, a missing component of a concrete type is added.
		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			if (CanAddOnPlaceholder(type))
			{
				return AddComponent(type);
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in _components)
			{
				if (c is T t)
				{
					found.Add(t);
				}
			}
			return found.ToArray();
		}

		/// On a placeholder without one, the component is added on this object.
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] found = GetComponentsInChildren<T>(includeInactive);
			if (found.Length > 0)
			{
				return found[0];
			}
			if (CanAddOnPlaceholder(typeof(T)))
			{
				return (T)(object)AddComponent(typeof(T));
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			CollectInChildren(found, includeInactive);
			return found.ToArray();
		}

		void CollectInChildren<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			found.AddRange(GetComponents<T>());
			foreach (Transform child in transform.Children())
			{
				child.gameObject.CollectInChildren(found, includeInactive);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t is not null; t = t.parent)
			{
				T[] found = t.gameObject.GetComponents<T>();
				if (found.Length > 0)
				{
					return found[0];
				}
			}
			return default(T);
		}

		bool CanAddOnPlaceholder(Type type)
		{
			return isPlaceholder && !destroyed && type.IsClass && !type.IsAbstract
				&& typeof(Component).IsAssignableFrom(type) && type != typeof(Transform);
		}

		internal void RemoveComponent(Component c)
		{
			if (c is Transform || !_components.Contains(c))
			{
				return;
			}
			DestroyComponent(c, activeInHierarchy);
			_components.Remove(c);
		}

		// Stops the component's coroutines, runs its OnDisable (when it was active) and OnDestroy.
		static void DestroyComponent(Component c, bool active)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb is not null && !mb.destroyed)
			{
				mb.StopAllCoroutines();
				if (active && mb.enabled)
				{
					mb.Call("OnDisable");
				}
				mb.Call("OnDestroy");
				Frame.live.Remove(mb);
			}
			c.destroyed = true;
		}

		/// Destroys this object and its children and takes it out of its parent.
		internal void DestroyTree()
		{
			bool active = activeInHierarchy;
			transform.Detach();
			DestroyNode(active);
		}

		void DestroyNode(bool active)
		{
			foreach (Component c in _components.ToArray())
			{
				DestroyComponent(c, active);
			}
			foreach (Transform child in transform.Children())
			{
				child.gameObject.DestroyNode(active && child.gameObject._activeSelf);
			}
			destroyed = true;
		}

		/// Copies the object and its children, without their components.
		internal static GameObject CloneTree(GameObject source)
		{
			GameObject clone = new GameObject(source.name);
			clone.isPlaceholder = source.isPlaceholder;
			clone._activeSelf = source._activeSelf;
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			foreach (Transform child in source.transform.Children())
			{
				CloneTree(child.gameObject).transform.SetParent(clone.transform, false);
			}
			return clone;
		}
	}
}
