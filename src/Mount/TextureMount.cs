namespace Dalnoro.Mount
{
	using UnityEngine;

	/// <summary>The textures mounted on a panel for its parts to use.</summary>
	public class TextureMount : MonoBehaviour
	{
	}
}
