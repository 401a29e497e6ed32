namespace Dalnoro.App.Loader
{
	using UnityEngine;

	/// <summary>Loads a prefab of a numbered kind (a background, ...) under its object, in place of the one loaded before.</summary>
	public class UIDynamicLoader : MonoBehaviour
	{
		GameObject _loaded;

		/// <summary>Loads the prefab path and id ("Dynamic/Bg" and 11 load "Dynamic/Bg11").</summary>
		public void Init(string path, uint id)
		{
			if (_loaded != null)
			{
				Destroy(_loaded);
			}
			_loaded = Instantiate(Resources.Load<GameObject>(path + id), transform);
			_loaded.name = path.Substring(path.LastIndexOf('/') + 1) + id;
		}
	}
}
