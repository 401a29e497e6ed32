namespace Dalnoro.App.Activity
{
	using System.Collections.Generic;
	using Dalnoro.Defined;
	using Qingame.Sproto;

	/// <summary>The gacha activities' states, kept up to date with the server's changes.</summary>
	public class ActivityGachaHandler
	{
		readonly Dictionary<uint, ActivityGachaData> _data = new Dictionary<uint, ActivityGachaData>();

		public ActivityGachaHandler()
		{
			ActivityManager.OnServicePushActivityChange += (id, isNew) =>
			{
				if (_data.ContainsKey(id))
				{
					GetData(id);
				}
			};
		}

		/// <summary>The state of the gacha activity of that id (the same object, updated in place), or null.</summary>
		public ActivityGachaData GetData(uint id)
		{
			ActivityInfo info = ActivityManager.GetActivityInfo(id);
			GachaDefinition def = info == null ? null : info.definition.childList.Find(c => c is GachaDefinition) as GachaDefinition;
			if (def == null)
			{
				return null;
			}
			ActivityGachaData data;
			if (!_data.TryGetValue(id, out data))
			{
				_data[id] = data = new ActivityGachaData();
			}
			data.def = def;
			data.dayCount = info.data["dayCount"] == null ? 0 : info.data["dayCount"].AsInt();
			data.freeTime = info.data["freeTime"] == null ? 0 : info.data["freeTime"].AsLong();
			data.lastHeroIdList.Clear();
			SpObject heroes = info.data["lastHeroIds"];
			for (int i = 0; heroes != null && i < heroes.Count; i++)
			{
				data.lastHeroIdList.Add(heroes[i].AsUInt());
			}
			return data;
		}
	}
}
