// Stand-in for Unity's Component: a part of a GameObject; its lookups go to its GameObject.
namespace UnityEngine
{
	/// <summary>
	/// On a placeholder GameObject, GetComponent here adds a missing component, which Unity's
	/// GetComponent never does.
	/// </summary>
	public class Component : Object
	{
		GameObject _gameObject;

		public GameObject gameObject
		{
			get { return _gameObject; }
			internal set { _gameObject = value; }
		}

		public Transform transform
		{
			get { return _gameObject.transform; }
		}

		public override string name
		{
			get { return _gameObject.name; }
			set { _gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return _gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return _gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return _gameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return _gameObject.GetComponentInParent<T>();
		}
	}
}
