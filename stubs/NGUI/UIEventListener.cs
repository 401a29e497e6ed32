// Stand-in for NGUI's UIEventListener: a click on an object is its listener's onClick being called.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void ObjectDelegate(GameObject go, GameObject obj);

	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	/// The object was pressed (true) or let go (false).
	public BoolDelegate onPress;
	/// A drag of this object ended.
	public VoidDelegate onDragEnd;
	/// The dragged object obj was dropped on this object.
	public ObjectDelegate onDrop;

	/// Gets the listener of the object, adding one when it has none.
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null)
		{
			listener = go.AddComponent<UIEventListener>();
		}
		return listener;
	}

	public static UIEventListener Get(Component c)
	{
		return Get(c.gameObject);
	}
}
