/*
 * Reads the CorssRoads table once, on the first GetInstance call, into a map by id that every
 * later lookup uses; the table is never read again.
 */
namespace Dalnoro.Defined
{
	using System.Collections.Generic;

	/// <summary>The crossroads events' table.</summary>
	public class CorssRoadsDefined
	{
		static CorssRoadsDefined _instance;
		readonly Dictionary<uint, CorssRoadsDefinition> _defs = new Dictionary<uint, CorssRoadsDefinition>();

		public static CorssRoadsDefined GetInstance()
		{
			if (_instance == null)
			{
				_instance = new CorssRoadsDefined();
				foreach (CorssRoadsDefinition def in ConfigLoader.Load<CorssRoadsDefinition>("CorssRoads"))
				{
					_instance._defs[def.id] = def;
				}
			}
			return _instance;
		}

		public CorssRoadsDefinition GetCorssRoadDefById(uint id)
		{
			CorssRoadsDefinition def;
			// An unknown id gives null rather than throwing.
			return _defs.TryGetValue(id, out def) ? def : null;
		}
	}
}
