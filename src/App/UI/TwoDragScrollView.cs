namespace Dalnoro.App.UI
{
	/// <summary>Lets a drag on an object of a list nested in another list move the lists.</summary>
	public class TwoDragScrollView : UIDragScrollView
	{
	}
}
