// Stand-in for NGUI's UIPanel: draw order of the widgets under it (depth, sortingOrder and this
// project's addOrder).
public class UIPanel : UIRect
{
	public int depth;
	public int sortingOrder;
	public int addOrder;
}
