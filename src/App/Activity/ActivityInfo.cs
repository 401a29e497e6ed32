namespace Dalnoro.App.Activity
{
	/// <summary>An activity of the player's, as the server keeps it.</summary>
	public class ActivityInfo
	{
		public uint id;
	}
}
