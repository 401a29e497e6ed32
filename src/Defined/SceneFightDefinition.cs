namespace Dalnoro.Defined
{
	/// <summary>A fight scene's record in the SceneFight table: the background panel it shows.</summary>
	public class SceneFightDefinition
	{
		public uint id;
		public uint bgPanelId;
	}
}
