namespace Dalnoro.Hotfix
{
	using UnityEngine;

	/// <summary>
	/// Base of the hotfix classes that a HotfixItem hosts: the object it is on, and the Unity
	/// lifecycle calls that the host forwards.
	/// </summary>
	public abstract class IGameHotFixItemInterface
	{
		public GameObject gameObject;

		public Transform transform;

		public abstract void Awake();

		public abstract void Start();

		public abstract void OnEnable();

		public abstract void OnDisable();

		public abstract void OnDestory();
	}
}
