// Stand-in for the game server's activity requests: a join counts the join, a claim takes the cost,
// adds the rewards and counts the claim; each pushes the changes ("itemChange", "activityChange").
// Both are refused before the activity's start time and from its end time on.
using System.Collections;
using Qingame.Sproto;

namespace Server
{
	public partial class GameServer
	{
		SpObject JoinActivity(SpObject args)
		{
			if (!InTime(args))
			{
				return Error(5);
			}
			SpObject drawn = JoinDraw(args);
			if (drawn != null)
			{
				return drawn;
			}
			Hashtable activity;
			Hashtable offer = FindOffer(args, out activity);
			if (offer == null)
			{
				return Error(2);
			}
			Count(activity, "joinTimes", args["subId"].AsLong());
			SendPush("activityChange", ToSp(activity));
			return args;
		}

		// Claims num times (1 when not given); refused (error 3) when the items to pay are short.
		SpObject GetActivityAward(SpObject args)
		{
			if (!InTime(args))
			{
				return Error(5);
			}
			Hashtable activity;
			Hashtable offer = FindOffer(args, out activity);
			if (offer == null)
			{
				return Error(2);
			}
			long num = args["num"] == null ? 1 : args["num"].AsLong();
			if (!Pay(offer["costList"] as ArrayList ?? new ArrayList(), num))
			{
				return Error(3);
			}
			Give(offer["getList"] as ArrayList ?? new ArrayList(), num);
			Count(activity, "getTimes", args["subId"].AsLong(), num);
			SendPush("activityChange", ToSp(activity));
			return args;
		}

		// Whether the activity has begun and not ended; a join or a claim outside it is refused (error 5).
		bool InTime(SpObject args)
		{
			foreach (Hashtable a in (ArrayList)_state["activities"])
			{
				if ((long)a["id"] == args["id"].AsLong())
				{
					return (long)(a["startTime"] ?? 0L) <= Now && Now < (long)(a["endTime"] ?? long.MaxValue);
				}
			}
			return true;
		}

		Hashtable FindOffer(SpObject args, out Hashtable activity)
		{
			activity = null;
			foreach (Hashtable a in (ArrayList)_state["activities"])
			{
				if ((long)a["id"] == args["id"].AsLong())
				{
					activity = a;
					foreach (Hashtable offer in (ArrayList)a["children"])
					{
						if ((long)offer["subId"] == args["subId"].AsLong())
						{
							return offer;
						}
					}
				}
			}
			return null;
		}

		static long ItemCount(Hashtable items, Hashtable entry)
		{
			object count = items[entry["id"].ToString()];
			return count == null ? 0 : (long)count;
		}

		static void Count(Hashtable activity, string key, long subId, long num = 1)
		{
			Hashtable counts = activity[key] as Hashtable;
			if (counts == null)
			{
				activity[key] = counts = new Hashtable();
			}
			object n = counts[subId.ToString()];
			counts[subId.ToString()] = (n == null ? 0L : (long)n) + num;
		}

		static SpObject Error(int code)
		{
			SpObject error = new SpObject();
			error.Insert("errorCode", code);
			return error;
		}
	}
}
