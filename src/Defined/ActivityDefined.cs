namespace Dalnoro.Defined
{
	using System.Collections.Generic;

	/// <summary>The activities' definitions, as the server sends them with the activities.</summary>
	public class ActivityDefined
	{
		static readonly ActivityDefined _instance = new ActivityDefined();
		readonly Dictionary<uint, ActivityDefinition> _defs = new Dictionary<uint, ActivityDefinition>();

		public static ActivityDefined GetInstance()
		{
			return _instance;
		}

		/// <summary>Keeps the definition, in place of an older one of the same id.</summary>
		public void SetActivityDefinition(ActivityDefinition def)
		{
			_defs[def.id] = def;
		}

		public ActivityDefinition GetActivityDefinition(uint id)
		{
			ActivityDefinition def;
			return _defs.TryGetValue(id, out def) ? def : null;
		}
	}
}
