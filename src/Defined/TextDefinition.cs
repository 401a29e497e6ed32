namespace Dalnoro.Defined
{
	/// <summary>A help text of the Text table: its title and body.</summary>
	public class TextDefinition
	{
		public string key;
		public string title;
		public string text;
	}
}
