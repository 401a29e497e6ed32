// Stand-in for the game server: the fight requests (saving a formation).
using System.Collections;
using Qingame.Sproto;

namespace Server
{
	public partial class GameServer
	{
		// Stores the formation in place of the saved one of its fight way.
		SpObject SaveFormation(SpObject args)
		{
			ArrayList formations = _state["formations"] as ArrayList ?? new ArrayList();
			_state["formations"] = formations;
			Hashtable formation = (Hashtable)FromSp(args);
			for (int i = formations.Count - 1; i >= 0; i--)
			{
				if (System.Convert.ToInt64(((Hashtable)formations[i])["fightWayType"]) == args["fightWayType"].AsLong())
				{
					formations.RemoveAt(i);
				}
			}
			formations.Add(formation);
			SpObject reply = new SpObject();
			reply.Insert("errorCode", 0);
			return reply;
		}

		/// <summary>Turns a message into the state's form (Hashtable, ArrayList, values).</summary>
		static object FromSp(SpObject sp)
		{
			if (sp.IsArray)
			{
				ArrayList list = new ArrayList();
				for (int i = 0; i < sp.Count; i++)
				{
					list.Add(FromSp(sp[i]));
				}
				return list;
			}
			if (sp.value != null)
			{
				return sp.value;
			}
			Hashtable table = new Hashtable();
			foreach (string key in sp.Keys)
			{
				table[key] = FromSp(sp[key]);
			}
			return table;
		}
	}
}
