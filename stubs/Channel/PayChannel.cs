// Stand-in for the platform payment channel (the app store's billing): every payment comes back
// unpaid. Only a test's own call to SetPaidForTest makes the next payment come back paid.
using System;

namespace Channel
{
	public static class PayChannel
	{
		static bool _paidForTest;

		/// <summary>Asks the platform to take a payment; the answer is false: not paid.</summary>
		public static void Pay(string productId, int price, Action<bool> onResult)
		{
			bool paid = _paidForTest;
			_paidForTest = false;
			onResult(paid);
		}

		/// <summary>The player's country, as the platform tells it.</summary>
		public static string GetCountryCode()
		{
			return "CN";
		}

		public static void SetPaidForTest()
		{
			_paidForTest = true;
		}
	}
}
