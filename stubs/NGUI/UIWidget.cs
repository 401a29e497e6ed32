// Stand-in for NGUI's UIWidget: a drawn rectangle with a pivot, size and color.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		Center,
		Right,
	}

	public Pivot pivot = Pivot.Center;
	public int width = 100;
	public int height = 100;
	public Color color = Color.white;
}
