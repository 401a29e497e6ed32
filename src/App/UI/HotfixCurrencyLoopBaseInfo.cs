namespace Dalnoro.App.UI
{
	using System.Collections.Generic;

	/// <summary>A record of a loop scroll view: its id, its sort key, and the row's data by name.</summary>
	public class HotfixCurrencyLoopBaseInfo
	{
		public ulong uid;
		public int sort;
		public Dictionary<string, object> hotfixExtendedDict;
	}
}
