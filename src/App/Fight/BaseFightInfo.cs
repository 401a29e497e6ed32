namespace Dalnoro.App.Fight
{
	using System.Collections.Generic;

	/// <summary>An entry of a fight log, on the unit of a cell, with the entries it leads to.</summary>
	public class BaseFightInfo
	{
		public byte cellIndex;
		public List<BaseFightInfo> subList;
	}
}
