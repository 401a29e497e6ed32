namespace Dalnoro.Defined
{
	/// <summary>A section's record in the DuplicateSection table: the scene its levels are fought in.</summary>
	public class DuplicateSectionDefinition
	{
		public uint id;
		public uint bgPreview;
	}
}
