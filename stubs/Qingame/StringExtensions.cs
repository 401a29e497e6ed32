// Stand-in for the studio library Qingame's string extensions: number parsing that gives 0 for text
// that is not a number.
namespace Qingame.Utils
{
	public static class StringExtensions
	{
		public static int ToInt32(this string s)
		{
			int v;
			return int.TryParse(s, out v) ? v : 0;
		}

		public static uint ToUInt32(this string s)
		{
			uint v;
			return uint.TryParse(s, out v) ? v : 0;
		}
	}
}
