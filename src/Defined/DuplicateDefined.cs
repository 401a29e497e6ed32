namespace Dalnoro.Defined
{
	using System.Collections.Generic;
	using Dalnoro.Config;

	/// <summary>The DuplicateSection table: the sections of the levels.</summary>
	public class DuplicateDefined
	{
		static DuplicateDefined _instance;
		List<SectionDefinition> _sections;

		public static DuplicateDefined GetInstance()
		{
			if (_instance == null)
			{
				_instance = new DuplicateDefined { _sections = ConfigLoader.Load<SectionDefinition>("DuplicateSection") };
			}
			return _instance;
		}

		/// <summary>The section's record, or null.</summary>
		public SectionDefinition GetSectionDefinition(uint id)
		{
			return _sections.Find(s => s.id == id);
		}
	}
}
