namespace Dalnoro.App.UI
{
	using UnityEngine;

	public static class UIWidgetExtensions
	{
		/// <summary>Draws the widget grayed, or in its own colors again.</summary>
		public static void SetGray(this UIWidget widget, bool isGray)
		{
			widget.color = isGray ? new Color(0.5f, 0.5f, 0.5f, widget.color.a) : new Color(1f, 1f, 1f, widget.color.a);
		}
	}
}
