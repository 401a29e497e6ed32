namespace Dalnoro.Channel
{
	using Dalnoro.Defined;
	using UnityEngine;

	/// <summary>The game's bridge to the platform's channel: payments and the player's country.</summary>
	public static class ChannelManager
	{
		/// <summary>
		/// Hands the payment of the award's product to the channel. A payment made is delivered by the
		/// server (it hears of it from the platform), so the client only logs the answer.
		/// </summary>
		public static void PaySend(uint awardId)
		{
			PayDefinition def = PayDefined.GetInstance().GetPayDefinitionByAwardId(awardId);
			if (def == null)
			{
				Debug.LogError("no product for award " + awardId);
				return;
			}
			global::Channel.PayChannel.Pay(def.productId, def.price, paid => Debug.Log("pay " + def.productId + ": " + (paid ? "paid" : "unpaid")));
		}

		public static string GetCountryCode()
		{
			return global::Channel.PayChannel.GetCountryCode();
		}
	}
}
