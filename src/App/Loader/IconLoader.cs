namespace Dalnoro.App.Loader
{
	using System;
	using UnityEngine;

	/// <summary>Loads icon textures by folder and name.</summary>
	public class IconLoader
	{
		/// <summary>Loads the icon "path/name" and hands it to onComplete; the assets are at hand, so this is at once.</summary>
		public void Load(string path, string name, Action<Texture2D> onComplete, object userData, Action onFail, bool cache)
		{
			onComplete(Resources.Load<Texture2D>(path + "/" + name));
		}

		/// <summary>Drops the pending loads for onComplete; loads finish at once, so none is ever pending.</summary>
		public void CancelLoad(Action<Texture2D> onComplete, object userData)
		{
		}
	}
}
