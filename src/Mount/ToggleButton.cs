namespace Dalnoro.Mount
{
	using UnityEngine;

	/// <summary>A two-state button: its "SelectSprite" child shows when selected, its "NormalSprite" child otherwise.</summary>
	public class ToggleButton : MonoBehaviour
	{
		bool _selected;

		public bool selected
		{
			get { return _selected; }
			set
			{
				_selected = value;
				Transform select = transform.Find("SelectSprite");
				Transform normal = transform.Find("NormalSprite");
				if (select != null)
				{
					select.gameObject.SetActive(value);
				}
				if (normal != null)
				{
					normal.gameObject.SetActive(!value);
				}
			}
		}

		/// <summary>Switches it to the other state.</summary>
		public void Toggle()
		{
			selected = !selected;
		}
	}
}
