namespace Dalnoro.Defined
{
	/// <summary>A level to fight: the section it is in.</summary>
	public class LevelDefinition
	{
		public uint sectionId;
	}
}
