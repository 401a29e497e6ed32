namespace Dalnoro.App.Activity
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Dalnoro.App.Net;
	using Dalnoro.Defined;
	using Dalnoro.Enums;
	using Qingame.Sproto;
	using UnityEngine;

	/// <summary>
	/// The player's activities, from the login reply and the server's "activityChange" pushes: their
	/// state in time, what is left to have, and the join and claim requests with their events.
	/// </summary>
	public static class ActivityManager
	{
		static readonly List<ActivityInfo> _activities = new List<ActivityInfo>();
		static long _serverTime;
		static float _loginRealtime;

		public static readonly ActivityPilePrizeHandler activityPilePrizeHandler = new ActivityPilePrizeHandler();

		/// <summary>A claim was made: activity id, subId, activity type.</summary>
		public static event Action<uint, uint, string> OnGetActivityAwardEvent;
		/// <summary>A join was made: activity id, subId, and the type and param it was sent with.</summary>
		public static event Action<uint, uint, string, int?> OnJoinActivityEvent;
		/// <summary>The server refused a join of the activity.</summary>
		public static event Action<uint> OnJionActivityErrorEvent;
		/// <summary>The server pushed a change of the activity; the flag tells a new activity.</summary>
		public static event Action<uint, bool> OnServicePushActivityChange;

		public static void OnLogin(SpObject reply)
		{
			_activities.Clear();
			_serverTime = Long(reply, "serverTime");
			_loginRealtime = Time.realtimeSinceStartup;
			SpObject list = reply["activities"];
			for (int i = 0; list != null && i < list.Count; i++)
			{
				ActivityInfo info = new ActivityInfo();
				Read(info, list[i]);
				_activities.Add(info);
			}
			NetManager.AddPushListener("activityChange", OnActivityChange);
			OnGetActivityListInfo?.Invoke();
		}

		/// <summary>The server's clock: its time at login and the time run since.</summary>
		internal static DateTime Now
		{
			get { return DateTimeOffset.FromUnixTimeSeconds(_serverTime).UtcDateTime.AddSeconds(Time.realtimeSinceStartup - _loginRealtime); }
		}

		/// <summary>The activities of that type and sub type; with onlyShown, those begun and not closed.</summary>
		public static List<ActivityInfo> GetActivityListByTypeAndSubType(string type, string subType, bool onlyShown)
		{
			return _activities.FindAll(a => a.definition.type == type && a.definition.subType == subType
				&& (!onlyShown || GetActivityOpenState(a) == EActivityOpenState.IN_PROCESS || GetActivityOpenState(a) == EActivityOpenState.END));
		}

		public static ActivityInfo GetActivityInfo(uint id)
		{
			return _activities.Find(a => a.id == id);
		}

		public static EActivityOpenState GetActivityOpenState(ActivityInfo info)
		{
			DateTime now = Now;
			if (now < info.startTime)
			{
				return EActivityOpenState.NOT_START;
			}
			if (now < info.endTime)
			{
				return EActivityOpenState.IN_PROCESS;
			}
			return now < info.closeTime ? EActivityOpenState.END : EActivityOpenState.CLOSE;
		}

		/// <summary>The text of the time left to the end (with countDown), else of the dates; "活动已结束" once ended.</summary>
		public static void GetActivityTimeDes(out string des, ActivityInfo info, bool countDown = false)
		{
			TimeSpan left = info.endTime - Now;
			if (left <= TimeSpan.Zero)
			{
				des = LangDefined.GetText("活动已结束");
			}
			else if (countDown)
			{
				des = string.Format(LangDefined.GetText("剩余时间:{0}"), (left.Days > 0 ? string.Format(LangDefined.GetText("{0}天"), left.Days) : "") + left.ToString("hh\\:mm\\:ss"));
			}
			else
			{
				des = info.startTime.ToString("yyyy-MM-dd HH:mm") + " ~ " + info.endTime.ToString("yyyy-MM-dd HH:mm");
			}
		}

		/// <summary>How many more times the offer can be had; hasLimit is false for an offer without a limit.</summary>
		public static int GetAwardLeftTimes(ActivityInfo info, ActivityShopDefinition def, out bool hasLimit)
		{
			int limit = def.GetLimit()[0];
			hasLimit = limit > 0;
			int got;
			info.getTimes.TryGetValue(def.subId, out got);
			return hasLimit ? limit - got : 0;
		}

		/// <summary>Whether the offer's limit is used up.</summary>
		public static bool IsGetAwardOver(ActivityInfo info, ActivityShopDefinition def)
		{
			bool hasLimit;
			return GetAwardLeftTimes(info, def, out hasLimit) <= 0 && hasLimit;
		}

		/// <summary>Joins the offer (the first step of a paid one); the reply raises OnJoinActivityEvent or OnJionActivityErrorEvent.</summary>
		public static void ReqJoinActivity(uint id, uint subId, string type, int? param)
		{
			SpObject args = Args(id, subId);
			if (type != null)
			{
				args.Insert("type", type);
			}
			if (param.HasValue)
			{
				args.Insert("param", param.Value);
			}
			NetManager.Send("joinActivity", args, reply =>
			{
				if (IsError(reply))
				{
					OnJionActivityErrorEvent?.Invoke(id);
				}
				else
				{
					OnJoinActivityEvent?.Invoke(id, subId, type, param);
				}
			});
		}

		/// <summary>Claims the offer once; a granted claim raises OnGetActivityAwardEvent.</summary>
		public static void ReqGetActivityAward(uint id, uint subId)
		{
			ReqGetActivityAward(id, subId, null, 1);
		}

		/// <summary>Raises OnGetActivityAwardEvent for a granted claim.</summary>
		public static void OnGetActivityAward(uint id, uint subId)
		{
			ActivityInfo info = GetActivityInfo(id);
			OnGetActivityAwardEvent?.Invoke(id, subId, info != null ? info.definition.type : null);
		}

		public static SpObject Args(uint id, uint subId)
		{
			SpObject args = new SpObject();
			args.Insert("id", id);
			args.Insert("subId", subId);
			return args;
		}

		public static bool IsError(SpObject reply)
		{
			return reply == null || Long(reply, "errorCode") != 0;
		}

		static void OnActivityChange(SpObject message)
		{
			ActivityInfo info = GetActivityInfo(message["id"].AsUInt());
			bool isNew = info == null;
			if (isNew)
			{
				info = new ActivityInfo();
				_activities.Add(info);
			}
			Read(info, message);
			OnServicePushActivityChange?.Invoke(info.id, isNew);
			if (info.definition.type == "pilePrize")
			{
				activityPilePrizeHandler.OnActivityChange(info);
			}
			else if (info.definition.type == "payPrize")
			{
				OnPayAmountEvent?.Invoke((int)info.step);
			}
		}

		// Reads the server's record of an activity into the info, in place.
		static void Read(ActivityInfo info, SpObject data)
		{
			info.id = data["id"].AsUInt();
			ActivityDefinition def = new ActivityDefinition();
			ReadFields(def, data);
			def.id = info.id;
			// The type names are keys, not shown texts.
			def.type = Str(data, "type");
			def.subType = Str(data, "subType");
			def.name = LangDefined.GetText(Str(data, "name"));
			def.des = LangDefined.GetText(Str(data, "des"));
			SpObject children = data["children"];
			for (int i = 0; children != null && i < children.Count; i++)
			{
				def.childList.Add(ReadChild(def.type, info.id, children[i]));
			}
			info.definition = def;
			info.startTime = Date(data, "startTime");
			info.endTime = Date(data, "endTime");
			info.closeTime = Date(data, "closeTime");
			info.step = Long(data, "step");
			info.getTimes.Clear();
			SpObject got = data["getTimes"];
			if (got != null)
			{
				foreach (string subId in got.Keys)
				{
					info.getTimes[uint.Parse(subId)] = got[subId].AsInt();
				}
			}
			info.data = data;
			ActivityDefined.GetInstance().SetActivityDefinition(def);
		}

		// The entry of the activity type's class, read field by field, then the fields read under other names.
		static ActivityChildDefinition ReadChild(string type, uint id, SpObject data)
		{
			Type childType;
			ActivityChildDefinition child = ChildTypes.TryGetValue(type, out childType) ? (ActivityChildDefinition)Activator.CreateInstance(childType) : new ActivityChildDefinition();
			ReadFields(child, data);
			ActivityPilePrizeDefinition tier = child as ActivityPilePrizeDefinition;
			if (tier != null)
			{
				tier.processParam.stepMax = Long(data, "stepMax");
			}
			ActivityPayPrizeDefinition prize = child as ActivityPayPrizeDefinition;
			if (prize != null)
			{
				prize.award.list = Awards(data["getList"]);
			}
			child.id = id;
			child.subId = (uint)Long(data, "subId");
			child.des = LangDefined.GetText(Str(data, "des"));
			return child;
		}

		static List<AwardInfoDefinition> Awards(SpObject list)
		{
			List<AwardInfoDefinition> awards = new List<AwardInfoDefinition>();
			for (int i = 0; list != null && i < list.Count; i++)
			{
				awards.Add(new AwardInfoDefinition { type = (byte)Long(list[i], "type"), id = (uint)Long(list[i], "id"), count = (uint)Long(list[i], "count") });
			}
			return awards;
		}

		static long Long(SpObject data, string key)
		{
			return data[key] == null ? 0 : data[key].AsLong();
		}

		static string Str(SpObject data, string key)
		{
			return data[key] == null ? "" : data[key].AsString();
		}

		static DateTime Date(SpObject data, string key)
		{
			return DateTimeOffset.FromUnixTimeSeconds(Long(data, key)).UtcDateTime;
		}

		public static readonly ActivityShopHandler activityShopHandler = new ActivityShopHandler();

		/// <summary>GetAwardLeftTimes for the offer, in its own activity.</summary>
		public static int GetAwardLeftTimes(ActivityShopDefinition def, out bool hasLimit)
		{
			return GetAwardLeftTimes(GetActivityInfo(def.id), def, out hasLimit);
		}

		/// <summary>Claims the offer num times at once; a granted claim raises OnGetActivityAwardEvent.</summary>
		public static void ReqGetActivityAward(uint id, uint subId, string type, int num)
		{
			SpObject args = Args(id, subId);
			args.Insert("num", num);
			NetManager.Send("getActivityAward", args, reply =>
			{
				if (!IsError(reply))
				{
					OnGetActivityAward(id, subId);
				}
			});
		}

		/// <summary>The player's top-up total changed (the step of a top-up reward activity).</summary>
		public static event Action<int> OnPayAmountEvent;
		/// <summary>The player's activities were received.</summary>
		public static event Action OnGetActivityListInfo;

		/// <summary>Whether the entry (a step, a day...) of the activity is claimed.</summary>
		public static bool IsGetAwardOver(ActivityInfo info, ActivityChildDefinition def)
		{
			int got;
			return info.getTimes.TryGetValue(def.subId, out got) && got > 0;
		}

		/// <summary>Whether the entry is claimed, in the activity of its id.</summary>
		public static bool IsGetAwardOver(ActivityChildDefinition def)
		{
			return IsGetAwardOver(GetActivityInfo(def.id), def);
		}

		public static readonly ActivityGachaHandler activityGachaHandler = new ActivityGachaHandler();

		/// <summary>The entry class of each activity type; the entries of another type are plain ActivityChildDefinitions.</summary>
		static readonly Dictionary<string, Type> ChildTypes = new Dictionary<string, Type>
		{
			{ "shop", typeof(ActivityShopDefinition) },
			{ "pilePrize", typeof(ActivityPilePrizeDefinition) },
			{ "payPrize", typeof(ActivityPayPrizeDefinition) },
			{ "loginDay", typeof(ActivityLoginDayDefinition) },
			{ "gacha", typeof(GachaDefinition) },
			{ "luckDraw", typeof(ActivityLuckDrawDefintion) },
			{ "gemReplace", typeof(ActivityGemReplaceDefinition) },
		};

		/// <summary>Notes that the player has looked at the activity; nothing here reads the mark, so none is kept.</summary>
		public static void SetActivityLook(ActivityInfo info)
		{
		}

		/// <summary>The state of the activity of that id; CLOSE for one the player does not have.</summary>
		public static EActivityOpenState GetActivityOpenState(uint id)
		{
			ActivityInfo info = GetActivityInfo(id);
			return info == null ? EActivityOpenState.CLOSE : GetActivityOpenState(info);
		}

		/// <summary>Joins the activity, param telling how (a draw's count, a pick...); the reply raises OnJoinActivityEvent (showWait and onReply go unused: no caller passes a callback).</summary>
		public static void ReqJoinActivity(uint id, uint subId, int? param = null, string type = null, bool showWait = false, Action onReply = null)
		{
			ReqJoinActivity(id, subId, type, param);
		}

		/// <summary>Fills the target's public fields from the record's keys of the same names (texts through LangDefined).</summary>
		static void ReadFields(object target, SpObject data)
		{
			foreach (System.Reflection.FieldInfo field in target.GetType().GetFields())
			{
				SpObject value = data[field.Name];
				if (value == null)
				{
					continue;
				}
				Type t = field.FieldType;
				if (t == typeof(string))
				{
					field.SetValue(target, LangDefined.GetText(value.AsString()));
				}
				else if (t == typeof(bool))
				{
					field.SetValue(target, value.AsBool());
				}
				else if (t.IsPrimitive)
				{
					field.SetValue(target, Convert.ChangeType(value.AsLong(), t));
				}
				else if (t == typeof(uint[]))
				{
					field.SetValue(target, Enumerable.Range(0, value.Count).Select(i => value[i].AsUInt()).ToArray());
				}
				else if (t == typeof(int[]))
				{
					field.SetValue(target, Enumerable.Range(0, value.Count).Select(i => value[i].AsInt()).ToArray());
				}
				else if (t == typeof(AwardListDefinition))
				{
					field.SetValue(target, new AwardListDefinition { list = Awards(value) });
				}
				else if (t == typeof(Dictionary<string, string>))
				{
					Dictionary<string, string> dict = new Dictionary<string, string>();
					foreach (string key in value.Keys)
					{
						dict[key] = value[key].AsString();
					}
					field.SetValue(target, dict);
				}
			}
		}
	}
}
