namespace Dalnoro.App.UI
{
	using UnityEngine;

	/// <summary>The tips shown from a touch on an object (registered by UIUtil.UpdateIconShow).</summary>
	public static class TipsManager
	{
		/// <summary>Takes off the tips registered on the object.</summary>
		public static void UnRegister(GameObject go)
		{
			UIEventListener listener = go.GetComponent<UIEventListener>();
			if (listener != null)
			{
				listener.onClick = null;
				listener.onPress = null;
			}
		}
	}
}
