namespace Dalnoro.Defined
{
	/// <summary>The project's settings table: one record.</summary>
	public class ProjectDefined
	{
		static ProjectDefined _instance;

		/// <summary>The level a hero needs for the hero path PvE mode.</summary>
		public int heroPathHeroLevelLimit;

		/// <summary>The most heroes a player can hold.</summary>
		public int heroMaxCount;

		public static ProjectDefined GetInstance()
		{
			if (_instance == null)
			{
				_instance = ConfigLoader.Load<ProjectDefined>("Project")[0];
			}
			return _instance;
		}
	}
}
