// Stand-in for Unity's Resources: the prefabs are not written, so a GameObject comes back as a
// blank active placeholder named after the last part of the path, a texture as a blank texture.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				GameObject go = new GameObject(name);
				go.isPlaceholder = true;
				return go;
			}
			if (type == typeof(Texture) || type == typeof(Texture2D))
			{
				Texture2D texture = new Texture2D();
				texture.name = name;
				return texture;
			}
			return null;
		}
	}
}
