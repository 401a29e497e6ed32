// Stand-in for the game server: the fight requests (saving a formation, fighting a way's enemy team).
//
// A fight is worked out by the stand-in's own plain rule, not the game's:
// - the attackers are the player's saved formation of the way (or of the formation that the way's enemy
//   entry names), its heroes on cells 0 to 5 by place (each as the way's own list of the line-up screen holds it,
//   else as the player's), and its pet on cell 6; the defenders are the
//   entry's "monsters" or "players" (a recorded player team), on cells 10 to 15, and its "pet" on 16;
// - every unit starts with its power as hp; each round, each living hero or monster in cell order hits
//   the first living unit of the other side for a quarter of its power, and a unit at 0 hp dies; then
//   each side's pet heals the most hurt living unit of its side for a quarter of its power;
// - the fight ends when a side has no living unit, or after 20 rounds.
// The log is an entry a round, each holding its actions, each action the hp changes and deaths it causes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Qingame.Sproto;

namespace Server
{
	public partial class GameServer
	{
		const int AttackPetCell = 6, DefendCellStart = 10, MaxRounds = 20;

		// Stores the formation in place of the saved one of its fight way.
		SpObject SaveFormation(SpObject args)
		{
			ArrayList formations = _state["formations"] as ArrayList ?? new ArrayList();
			_state["formations"] = formations;
			Hashtable formation = (Hashtable)FromSp(args);
			for (int i = formations.Count - 1; i >= 0; i--)
			{
				if (Convert.ToInt64(((Hashtable)formations[i])["fightWayType"]) == args["fightWayType"].AsLong())
				{
					formations.RemoveAt(i);
				}
			}
			formations.Add(formation);
			SpObject reply = new SpObject();
			reply.Insert("errorCode", 0);
			return reply;
		}

		class Fighter
		{
			public long cell, power, hp;
			public bool isPet;
		}

		// The fight of a way: its units ("units" messages, "records" JSON records of a player team, "pets")
		// and its log; refused (error 5) when the data keeps no enemy team for the way.
		SpObject Fight(SpObject args)
		{
			long way = args["fightWayType"].AsLong();
			Hashtable enemy = ((ArrayList)(_state["enemies"] ?? new ArrayList())).Cast<Hashtable>().FirstOrDefault(e => (long)e["fightWayType"] == way);
			if (enemy == null)
			{
				return Error(5);
			}
			long formationWay = (long)(enemy["formation"] ?? way);
			Hashtable formation = ((ArrayList)_state["formations"]).Cast<Hashtable>().FirstOrDefault(f => Convert.ToInt64(f["fightWayType"]) == formationWay) ?? new Hashtable();
			SpObject units = new SpObject(), records = new SpObject(), pets = new SpObject();
			List<Fighter> fighters = new List<Fighter>();
			ArrayList places = formation["heroes"] as ArrayList ?? new ArrayList();
			for (int i = 0; i < places.Count; i++)
			{
				Hashtable hero = FightHeroes(way).FirstOrDefault(h => (long)h["uid"] == Convert.ToInt64(((Hashtable)places[i])["uid"]));
				if (hero != null)
				{
					units.Append(ToSp(new Hashtable { { "cellIndex", (long)i }, { "heroId", hero["unitId"] }, { "uid", hero["uid"] }, { "userId", _state["userId"] }, { "level", hero["level"] }, { "clothes", hero["clothes"] ?? 0L }, { "skinId", hero["unitId"] } }));
					fighters.Add(new Fighter { cell = i, power = (long)hero["fightPower"] });
				}
			}
			Hashtable pet = ((ArrayList)_state["newPets"]).Cast<Hashtable>().FirstOrDefault(p => (long)p["uid"] == Convert.ToInt64(formation["petUid"] ?? 0L));
			AddPet(pet, AttackPetCell, pets, fighters);
			ArrayList monsters = enemy["monsters"] as ArrayList ?? new ArrayList();
			for (int i = 0; i < monsters.Count; i++)
			{
				Hashtable monster = (Hashtable)monsters[i];
				units.Append(ToSp(new Hashtable { { "cellIndex", (long)(DefendCellStart + i) }, { "monsterId", monster["monsterId"] }, { "skinId", monster["skinId"] } }));
				fighters.Add(new Fighter { cell = DefendCellStart + i, power = (long)monster["power"] });
			}
			ArrayList players = enemy["players"] as ArrayList ?? new ArrayList();
			for (int i = 0; i < players.Count; i++)
			{
				Hashtable player = (Hashtable)players[i];
				string extras = JsonSerializer.Serialize(new Dictionary<string, object> { { "FightPower", player["fightPower"] } });
				records.Append(new SpObject(JsonSerializer.Serialize(new Dictionary<string, object> { { "cellIndex", DefendCellStart + i }, { "heroId", player["unitId"] }, { "uid", player["uid"] }, { "userId", enemy["userId"] }, { "level", player["level"] }, { "clothes", player["clothes"] ?? 0L }, { "skinId", player["unitId"] }, { "monsterId", player["unitId"] }, { "g", extras } })));
				fighters.Add(new Fighter { cell = DefendCellStart + i, power = (long)player["fightPower"] });
			}
			AddPet(enemy["pet"] as Hashtable, DefendCellStart + AttackPetCell, pets, fighters);
			SpObject reply = new SpObject();
			reply.Insert("errorCode", 0);
			reply.Insert("units", units);
			reply.Insert("records", records);
			reply.Insert("pets", pets);
			reply.Insert("log", Play(fighters.OrderBy(f => f.cell).ToList()));
			return reply;
		}

		// The heroes that a way's line-up screen takes from the mode's own list (snow zone 3, fair arena 5, the
		// bosses 6, hero path PvE 8, hero legend 10), then the player's.
		IEnumerable<Hashtable> FightHeroes(long way)
		{
			object own = way == 3 ? _state["snowZone"] : way == 5 ? _state["fairArena"] : way == 8 ? (_state["heroPathPve"] as Hashtable)?["addHeroes"] : way == 10 ? (_state["heroLegend"] as Hashtable)?["addHeroes"] : null;
			IEnumerable<Hashtable> bosses = way == 6 ? (_state["timeLimitBoss"] as ArrayList ?? new ArrayList()).Cast<Hashtable>().SelectMany(b => ((ArrayList)b["heroes"]).Cast<Hashtable>()) : Enumerable.Empty<Hashtable>();
			return ((ArrayList)own ?? new ArrayList()).Cast<Hashtable>().Concat(bosses).Concat(((ArrayList)_state["heroes"]).Cast<Hashtable>());
		}

		static void AddPet(Hashtable pet, long cell, SpObject pets, List<Fighter> fighters)
		{
			if (pet != null)
			{
				pets.Append(ToSp(new Hashtable { { "cellIndex", cell }, { "uid", pet["uid"] }, { "petId", pet["petId"] }, { "showId", pet["showId"] ?? 0L }, { "skinId", pet["petId"] } }));
				fighters.Add(new Fighter { cell = cell, power = (long)pet["fightPower"], isPet = true });
			}
		}

		static SpObject Play(List<Fighter> fighters)
		{
			foreach (Fighter f in fighters)
			{
				f.hp = f.power;
			}
			Func<Fighter, bool> isAttack = f => f.cell < DefendCellStart;
			Func<Fighter, bool> living = f => !f.isPet && f.hp > 0;
			SpObject log = new SpObject();
			for (int round = 0; round < MaxRounds && fighters.Where(living).Any(isAttack) && fighters.Where(living).Any(f => !isAttack(f)); round++)
			{
				SpObject actions = new SpObject();
				foreach (Fighter f in fighters.Where(f => !f.isPet))
				{
					Fighter target = fighters.Where(living).FirstOrDefault(t => isAttack(t) != isAttack(f));
					if (f.hp > 0 && target != null)
					{
						long hurt = Math.Min(target.hp, f.power / 4);
						target.hp -= hurt;
						SpObject effects = new SpObject();
						effects.Append(Entry("hp", target.cell, -hurt, null));
						if (target.hp == 0)
						{
							effects.Append(Entry("die", target.cell, 0, null));
						}
						actions.Append(Entry("action", f.cell, 0, effects));
					}
				}
				foreach (Fighter p in fighters.Where(f => f.isPet))
				{
					Fighter hurtMost = fighters.Where(living).Where(t => isAttack(t) == isAttack(p) && t.hp < t.power).OrderBy(t => t.hp - t.power).FirstOrDefault();
					if (hurtMost != null)
					{
						long heal = Math.Min(hurtMost.power - hurtMost.hp, p.power / 4);
						hurtMost.hp += heal;
						SpObject effects = new SpObject();
						effects.Append(Entry("hp", hurtMost.cell, heal, null));
						actions.Append(Entry("action", p.cell, 0, effects));
					}
				}
				log.Append(Entry("round", 0, 0, actions));
			}
			return log;
		}

		static SpObject Entry(string kind, long cell, long hp, SpObject sub)
		{
			SpObject entry = new SpObject();
			entry.Insert("kind", kind);
			entry.Insert("cellIndex", cell);
			entry.Insert("hp", hp);
			if (sub != null)
			{
				entry.Insert("sub", sub);
			}
			return entry;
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
