namespace Dalnoro.Defined
{
	/// <summary>A random event of the monopoly crossroads: its name, text and icon.</summary>
	public class CorssRoadsDefinition
	{
		public uint id;
		public string name;
		public string des;
		public string icon;
	}
}
