namespace Dalnoro.Config
{
	/// <summary>A section's record in the DuplicateSection table: the scene its levels are fought in.</summary>
	public class SectionDefinition
	{
		public uint id;
		public uint bgPreview;
	}
}
