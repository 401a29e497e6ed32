namespace Dalnoro.Defined
{
	/// <summary>An item of the Item table. getPanel is the module that tells how to get the item, if any.</summary>
	public class ItemDefinition
	{
		public uint id;
		public string name;
		public string icon;
		public uint section;
		public string getPanel;
	}
}
