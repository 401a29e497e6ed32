namespace Dalnoro.App.Activity
{
	using System;
	using Dalnoro.Defined;

	/// <summary>What the buy-count panel ("ActivityShopBuyPanel") sells: one get for one cost, up to limit (null: no limit); its confirm gives onCallBack the count and callBackObj.</summary>
	public class ActivityShopBuyInfo
	{
		public AwardInfoDefinition get;
		public AwardInfoDefinition cost;
		public object callBackObj;
		public int? limit;
		public event Action<int, object> onCallBack;

		/// <summary>Hands the chosen count to the listeners.</summary>
		public void CallBack(int num)
		{
			onCallBack?.Invoke(num, callBackObj);
		}
	}
}
