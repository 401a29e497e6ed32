// Stand-in for NGUI's UIWidget: a drawn rectangle with a pivot, size, depth and color.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public Pivot pivot = Pivot.Center;
	public int width = 100;
	public int height = 100;
	public int depth;
	public Color color = Color.white;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	/// Nothing is drawn, so there is nothing to refresh.
	public void MarkAsChanged()
	{
	}
}
