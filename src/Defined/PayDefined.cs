namespace Dalnoro.Defined
{
	using System.Collections.Generic;

	/// <summary>The paid products' table.</summary>
	public class PayDefined
	{
		static PayDefined _instance;
		readonly List<PayDefinition> _pays = new List<PayDefinition>();

		public static PayDefined GetInstance()
		{
			if (_instance == null)
			{
				_instance = new PayDefined();
				_instance._pays.AddRange(ConfigLoader.Load<PayDefinition>("Pay"));
			}
			return _instance;
		}

		/// <summary>The product that buys the award, or null when the award is not sold for money.</summary>
		public PayDefinition GetPayDefinitionByAwardId(uint awardId)
		{
			return _pays.Find(p => p.awardId == awardId);
		}

		/// <summary>The product's price as shown in the country; the bare price where the country has no entry.</summary>
		public string GetPayConvertShow(string countryCode, PayDefinition def)
		{
			if (def == null)
			{
				return "";
			}
			string show;
			return countryCode != null && def.show.TryGetValue(countryCode, out show) ? show : def.price.ToString();
		}
	}
}
