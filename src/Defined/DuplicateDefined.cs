namespace Dalnoro.Defined
{
	using System.Collections.Generic;

	/// <summary>The DuplicateSection table: the sections of the levels.</summary>
	public class DuplicateDefined
	{
		static DuplicateDefined _instance;
		List<DuplicateSectionDefinition> _sections;

		public static DuplicateDefined GetInstance()
		{
			if (_instance == null)
			{
				_instance = new DuplicateDefined { _sections = ConfigLoader.Load<DuplicateSectionDefinition>("DuplicateSection") };
			}
			return _instance;
		}

		/// <summary>The section's record, or null.</summary>
		public DuplicateSectionDefinition GetSectionDefinition(uint id)
		{
			return _sections.Find(s => s.id == id);
		}
	}
}
