namespace Dalnoro.Utils
{
	using Dalnoro.Defined;

	public static class TextUtil
	{
		/// <summary>A cost as shown: in full below 100000, else in 万 (ten thousands), rounded down.</summary>
		public static string ShowCostNum(long num)
		{
			return num < 100000 ? num.ToString() : string.Format(LangDefined.GetText("{0}万"), num / 10000);
		}
	}
}
