// Stand-in for Unity's UnityAction: a callback without arguments.
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
