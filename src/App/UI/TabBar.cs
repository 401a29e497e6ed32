namespace Dalnoro.App.UI
{
	using UnityEngine;

	/// <summary>A row of tabs, one of them selected.</summary>
	public class TabBar : MonoBehaviour
	{
		/// <summary>The selected tab's index.</summary>
		public int SelectIndex { get; set; }
	}
}
