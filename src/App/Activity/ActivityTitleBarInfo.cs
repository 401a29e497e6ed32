namespace Dalnoro.App.Activity
{
	/// <summary>An entry of an activity's title bar: the award shown (type, id), the offer it quick-buys and whether its add button is hidden.</summary>
	public class ActivityTitleBarInfo
	{
		public byte type;
		public uint id;
		public object def;
		public bool hideAddButton;
	}
}
