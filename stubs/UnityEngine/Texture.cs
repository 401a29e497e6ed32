// Stand-in for Unity's Texture: a name, no pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
	}
}
