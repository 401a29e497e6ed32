namespace Dalnoro.Defined
{
	using System.Collections.Generic;

	/// <summary>An award of the Award table: what it costs and what it gives.</summary>
	public class AwardDefinition
	{
		public uint id;
		public List<AwardInfoDefinition> cost = new List<AwardInfoDefinition>();
		public List<AwardInfoDefinition> reward = new List<AwardInfoDefinition>();
	}
}
