namespace Dalnoro.App.Property
{
	using System;
	using System.Collections.Generic;
	using Dalnoro.App.Net;
	using Qingame.Sproto;

	/// <summary>The player's item counts, from the login reply and the server's "itemChange" pushes.</summary>
	public static class ItemManager
	{
		static readonly Dictionary<uint, long> _counts = new Dictionary<uint, long>();

		/// <summary>An item's count changed: item id, new count.</summary>
		public static event Action<uint, long> OnCountChange;

		public static void OnLogin(SpObject reply)
		{
			_counts.Clear();
			SetCounts(reply["items"], false);
			NetManager.AddPushListener("itemChange", message => SetCounts(message, true));
		}

		// The message holds the counts by item id.
		static void SetCounts(SpObject items, bool notify)
		{
			if (items == null)
			{
				return;
			}
			foreach (string key in items.Keys)
			{
				uint id = uint.Parse(key);
				long old = GetItemCount(id);
				_counts[id] = items[key].AsLong();
				if (notify)
				{
					PropertyManager.OnItemAdd(id, _counts[id] - old);
					OnCountChange?.Invoke(id, _counts[id]);
				}
			}
		}

		public static long GetItemCount(uint id)
		{
			long count;
			return _counts.TryGetValue(id, out count) ? count : 0;
		}
	}
}
