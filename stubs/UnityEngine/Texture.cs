// Stand-in for Unity's Texture: a name and a size, no pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}
}
