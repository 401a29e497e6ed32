namespace Dalnoro.Defined
{
	/// <summary>Top-up amounts as the hotfix side shows them.</summary>
	public static class HotPayDefined
	{
		/// <summary>The amount given in cents (3000) as a price ("¥30").</summary>
		public static string GetPriceByNum(int num)
		{
			return "¥" + (num / 100m).ToString("0.##");
		}
	}
}
