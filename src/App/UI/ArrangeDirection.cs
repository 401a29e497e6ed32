namespace Dalnoro.App.UI
{
	/// <summary>The way a list runs: its lines go across (Horizontal) or down (Vertical).</summary>
	public enum ArrangeDirection
	{
		Horizontal,
		Vertical,
		VERTICAL = Vertical,
	}
}
