// Stand-in for the game server's draws and picks: a gacha draw, a lucky-wheel spin or a crossroads
// pick takes its cost and hands out the next results listed in the activity's entries, keeping the
// player's state as it says; each pushes the changes ("itemChange", "activityChange", "heroAdd").
using System.Collections;
using Qingame.Sproto;

namespace Server
{
	public partial class GameServer
	{
		// The server's clock runs from its data's serverTime with the game's time.
		readonly float _createdAt = UnityEngine.Time.realtimeSinceStartup;

		long Now
		{
			get { return (long)_state["serverTime"] + (long)(UnityEngine.Time.realtimeSinceStartup - _createdAt); }
		}

		/// <summary>The reply to a join of a gacha, lucky-wheel or monopoly activity; null for the other activities.</summary>
		SpObject JoinDraw(SpObject args)
		{
			foreach (Hashtable activity in (ArrayList)_state["activities"])
			{
				if ((long)activity["id"] != args["id"].AsLong())
				{
					continue;
				}
				switch ((string)activity["type"])
				{
					case "gacha":
						return Gacha(activity, args["param"] == null ? 1 : args["param"].AsLong(), args);
					case "luckDraw":
						return Spin(activity, args);
					case "monopoly":
						return Pick(activity, args);
				}
			}
			return null;
		}

		// One draw is free once its freeTime has run since the last free one; else costNum1 or
		// costNum10 of costItem. The heroes come from the entry's "heroes", in turn.
		SpObject Gacha(Hashtable activity, long times, SpObject args)
		{
			Hashtable draw = (Hashtable)((ArrayList)activity["children"])[0];
			long freeTime = (long)(draw["freeTime"] ?? 0L);
			if (times == 1 && freeTime > 0 && (long)(activity["freeTime"] ?? 0L) + freeTime <= Now)
			{
				activity["freeTime"] = Now;
			}
			else if (!Pay(new ArrayList { new Hashtable { { "id", draw["costItem"] }, { "count", draw[times == 1 ? "costNum1" : "costNum10"] } } }, 1))
			{
				return Error(3);
			}
			ArrayList pool = (ArrayList)draw["heroes"];
			ArrayList heroes = (ArrayList)_state["heroes"];
			ArrayList got = new ArrayList(), added = new ArrayList();
			long drawn = (long)(activity["drawn"] ?? 0L);
			for (long i = 0; i < times; i++, drawn++)
			{
				long unitId = (long)pool[(int)(drawn % pool.Count)];
				got.Add(unitId);
				Hashtable hero = new Hashtable { { "uid", (long)(1000 + heroes.Count) }, { "unitId", unitId }, { "level", 1L }, { "fightPower", 100L } };
				heroes.Add(hero);
				added.Add(hero);
			}
			SendPush("heroAdd", ToSp(added));
			activity["drawn"] = drawn;
			activity["lastHeroIds"] = got;
			activity["dayCount"] = (long)(activity["dayCount"] ?? 0L) + times;
			SendPush("activityChange", ToSp(activity));
			return args;
		}

		// The prize is the first entry not taken yet (the first one once all are); the spin costs the
		// first entry's costItems.
		SpObject Spin(Hashtable activity, SpObject args)
		{
			ArrayList prizes = (ArrayList)activity["children"];
			if (!Pay((ArrayList)((Hashtable)prizes[0])["costItems"], 1))
			{
				return Error(3);
			}
			Hashtable taken = activity["getTimes"] as Hashtable ?? new Hashtable();
			Hashtable prize = (Hashtable)prizes[0];
			foreach (Hashtable p in prizes)
			{
				if (taken[p["subId"].ToString()] == null)
				{
					prize = p;
					break;
				}
			}
			Give((ArrayList)prize["getList"], 1);
			Count(activity, "getTimes", (long)prize["subId"]);
			activity["lastSubId"] = prize["subId"];
			SendPush("activityChange", ToSp(activity));
			return args;
		}

		// The event is the next of the activity's "forkings"; a pick is refused (error 4) when none is to be made.
		SpObject Pick(Hashtable activity, SpObject args)
		{
			if (!(bool)(activity["isSelect"] ?? false))
			{
				return Error(4);
			}
			ArrayList forkings = (ArrayList)activity["forkings"];
			long picks = (long)(activity["picks"] ?? 0L);
			activity["lastForkingId"] = forkings[(int)(picks % forkings.Count)];
			activity["picks"] = picks + 1;
			activity["isSelect"] = false;
			SendPush("activityChange", ToSp(activity));
			return args;
		}

		// Takes num times each cost entry's count of its item; false (nothing taken) when one is short.
		bool Pay(ArrayList costs, long num)
		{
			Hashtable items = (Hashtable)_state["items"];
			foreach (Hashtable cost in costs)
			{
				if (ItemCount(items, cost) < (long)cost["count"] * num)
				{
					return false;
				}
			}
			Give(costs, -num);
			return true;
		}

		// Adds num times each entry's count of its item (takes it for a negative num) and pushes the new counts
		// and the steps of the pile-prize activities that count it.
		void Give(ArrayList entries, long num)
		{
			Hashtable items = (Hashtable)_state["items"];
			Hashtable changed = new Hashtable();
			foreach (Hashtable entry in entries)
			{
				changed[entry["id"].ToString()] = items[entry["id"].ToString()] = ItemCount(items, entry) + (long)entry["count"] * num;
				// A pile-prize activity counts the item it names as given ("stepGot") or as taken ("stepSpent").
				foreach (Hashtable activity in (ArrayList)_state["activities"])
				{
					if (Equals(activity[num > 0 ? "stepGot" : "stepSpent"], entry["id"]))
					{
						activity["step"] = (long)(activity["step"] ?? 0L) + System.Math.Abs((long)entry["count"] * num);
						SendPush("activityChange", ToSp(activity));
					}
				}
			}
			SendPush("itemChange", ToSp(changed));
		}
	}
}
