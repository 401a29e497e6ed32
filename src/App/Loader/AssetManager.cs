namespace Dalnoro.App.Loader
{
	using Dalnoro.App.Cache;
	using UnityEngine;

	/// <summary>Loads the game's assets: UI parts and icons.</summary>
	public static class AssetManager
	{
		public static readonly IconLoader iconLoader = new IconLoader();

		/// <summary>A new object under the parent holding a new UI component of that kind (an icon...).</summary>
		public static T AddUIComponent<T>(GameObject parent) where T : Component
		{
			return new ComponentCache<T>().AddComponent(parent);
		}

		public static T AddUIComponent<T>(Transform parent) where T : Component
		{
			return AddUIComponent<T>(parent.gameObject);
		}
	}
}
