namespace Dalnoro.Mount
{
	using UnityEngine;

	/// <summary>A button that is switched on or off by clicks.</summary>
	public class ToggleButton : MonoBehaviour
	{
		/// <summary>Whether it is switched on.</summary>
		public bool selected;
	}
}
