namespace Dalnoro.App.Cache
{
	using UnityEngine;

	/// <summary>Gives out components of one kind for the UI's objects.</summary>
	public class ComponentCache<T> where T : Component
	{
		/// <summary>The component already in use, else the object's own, else a new one on the object.</summary>
		public T AddOrGetComponent(GameObject go, T current)
		{
			if (current != null)
			{
				return current;
			}
			return go.GetComponent<T>() ?? go.AddComponent<T>();
		}

		/// <summary>A new object under the parent holding a new component.</summary>
		public T AddComponent(GameObject parent)
		{
			GameObject go = new GameObject(typeof(T).Name);
			go.transform.SetParent(parent.transform, false);
			return go.AddComponent<T>();
		}
	}
}
