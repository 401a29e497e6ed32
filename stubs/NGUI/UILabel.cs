// Stand-in for NGUI's UILabel: a widget showing a text.
public class UILabel : UIWidget
{
	public string text = "";
}
