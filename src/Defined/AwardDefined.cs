/*
 * Loads the Award table on the first GetInstance call into a map by id; ConfigLoader.folder must
 * be set before then, as later calls never reload it.
 */
namespace Dalnoro.Defined
{
	using System.Collections.Generic;

	/// <summary>The awards' table.</summary>
	public class AwardDefined
	{
		static AwardDefined _instance;
		readonly Dictionary<uint, AwardDefinition> _awards = new Dictionary<uint, AwardDefinition>();

		public static AwardDefined GetInstance()
		{
			if (_instance == null)
			{
				_instance = new AwardDefined();
				foreach (AwardDefinition def in ConfigLoader.Load<AwardDefinition>("Award"))
				{
					// A repeated id keeps the later record.
					_instance._awards[def.id] = def;
				}
			}
			return _instance;
		}

		public AwardDefinition GetAwardDefinition(uint id)
		{
			AwardDefinition def;
			return _awards.TryGetValue(id, out def) ? def : null;
		}
	}
}
