// Stand-in for the platform payment channel (the app store's billing): every payment comes back
// unpaid.
using System;

namespace Channel
{
	public static class PayChannel
	{
		/// <summary>Asks the platform to take a payment; the answer is false: not paid.</summary>
		public static void Pay(string productId, int price, Action<bool> onResult)
		{
			onResult(false);
		}

		/// <summary>The player's country, as the platform tells it.</summary>
		public static string GetCountryCode()
		{
			return "CN";
		}
	}
}
