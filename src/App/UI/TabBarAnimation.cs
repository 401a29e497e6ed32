namespace Dalnoro.App.UI
{
	using UnityEngine;

	/// <summary>Animates a TabBar's tabs as they are selected; a bar without it switches at once.</summary>
	public class TabBarAnimation : MonoBehaviour
	{
	}
}
