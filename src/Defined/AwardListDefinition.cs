namespace Dalnoro.Defined
{
	using System.Collections.Generic;

	/// <summary>A list of cost or reward entries, as an offer holds them.</summary>
	public class AwardListDefinition
	{
		public List<AwardInfoDefinition> list = new List<AwardInfoDefinition>();
	}
}
