namespace Dalnoro.Utils
{
	public static class TextColorUtil
	{
		/// <summary>The text in red (NGUI's color code).</summary>
		public static string GetRed(string text)
		{
			return "[ff0000]" + text + "[-]";
		}
	}
}
