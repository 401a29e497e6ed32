// Stand-in for the studio library Meldera's string extensions.
namespace Meldera.Utils
{
	public static class StringExtensions
	{
		public static int ToInt32(this string s)
		{
			return Qingame.Utils.StringExtensions.ToInt32(s);
		}
	}
}
