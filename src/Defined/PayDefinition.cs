namespace Dalnoro.Defined
{
	using System.Collections.Generic;

	/// <summary>A paid product of the Pay table: the award it buys, the store's product, and its price shown per country.</summary>
	public class PayDefinition
	{
		public uint id;
		public uint awardId;
		public string productId;
		public int price;
		public Dictionary<string, string> show = new Dictionary<string, string>();
	}
}
