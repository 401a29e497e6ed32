// Stand-in for Unity's Behaviour: a component that can be enabled or disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool _enabled = true;

		/// Turning a MonoBehaviour on or off runs its OnEnable or OnDisable when its object is active.
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
				{
					return;
				}
				_enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb is not null && !destroyed && gameObject.activeInHierarchy)
				{
					mb.Call(value ? "OnEnable" : "OnDisable");
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return _enabled && !destroyed && gameObject.activeInHierarchy; }
		}
	}
}
