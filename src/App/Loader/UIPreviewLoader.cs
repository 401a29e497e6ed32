namespace Dalnoro.App.Loader
{
	using UnityEngine;

	/// <summary>Loads a preview picture into the UITexture of its object.</summary>
	public class UIPreviewLoader : MonoBehaviour
	{
		/// <summary>Loads the picture of that id from the folder.</summary>
		public void Init(string path, uint id)
		{
			GetComponent<UITexture>().mainTexture = Resources.Load<Texture2D>(path + "/" + id);
		}
	}
}
