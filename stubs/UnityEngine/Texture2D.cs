// Stand-in for Unity's Texture2D: a blank texture.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		public Texture2D()
		{
		}
	}
}
