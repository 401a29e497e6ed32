using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalnoro.App.Net;
using Dalnoro.App.Property;
using Qingame.Sproto;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalnoro.Tests
{
	/// <summary>Each test starts the game afresh through the example's start, on the shipped data.</summary>
	public abstract class GameTest
	{
		protected GameTest()
		{
			Example.Program.Start(Path.Combine(AppContext.BaseDirectory, "Config"), Path.Combine(AppContext.BaseDirectory, "PlayerData.json"));
		}

		protected static string Text(Transform panel, string path)
		{
			return panel.Find(path).GetComponent<UILabel>().text;
		}

		protected static void Click(Transform panel, string path)
		{
			UIEventListener.Get(panel.Find(path).gameObject).onClick(null);
		}

		/// <summary>Drops the dragged object on the target, both paths in the module, through the example's drag.</summary>
		protected static void Drop(Transform panel, string dragged, string target = null)
		{
			Assert.Equal("", new Example.Program().Run("drag " + panel.name + "/" + dragged + (target == null ? "" : " " + target)));
		}

		protected static bool Active(Transform panel, string path)
		{
			return panel.Find(path).gameObject.activeSelf;
		}

		/// <summary>The uids in a formation screen's six-slot teams (0 for empty), from slot from on, the teams split by '|'.</summary>
		protected static string Slots(List<HeroInfo> list, int from = 0)
		{
			return string.Join("|", Enumerable.Range(0, 3).Select(t => string.Join(",", list.Skip(from + t * 6).Take(6).Select(h => h == null ? 0 : h.uid))));
		}

		/// <summary>The player's state as the server holds it now.</summary>
		protected static SpObject Login()
		{
			SpObject state = null;
			NetManager.Send("login", null, reply => state = reply);
			return state;
		}

		/// <summary>The formation the server holds for that fight way.</summary>
		protected static SpObject SavedFormation(int id)
		{
			SpObject saved = Login()["formations"];
			return Enumerable.Range(0, saved.Count).Select(i => saved[i]).Single(f => f["fightWayType"].AsInt() == id);
		}
	}
}
