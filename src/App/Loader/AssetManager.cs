namespace Dalnoro.App.Loader
{
	using Dalnoro.App.Cache;
	using UnityEngine;

	/// <summary>Loads the UI's assets.</summary>
	public static class AssetManager
	{
		/// <summary>A new UI object under the parent holding a new T.</summary>
		public static T AddUIComponent<T>(GameObject parent) where T : Component
		{
			return new ComponentCache<T>().AddComponent(parent);
		}
	}
}
