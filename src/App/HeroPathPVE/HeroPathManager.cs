/*
 * Rebuilds, at each login, the player's hero path heroes from the reply's "heroPath" entries, each
 * matched by uid to the player's hero and marked with its died flag.
 */
namespace Dalnoro.App.HeroPathPVE
{
	using System.Collections.Generic;
	using Dalnoro.App.Property;
	using Qingame.Sproto;

	/// <summary>The hero path: the player's heroes that have gone on it.</summary>
	public static class HeroPathManager
	{
		static readonly List<HeroPathHero> _heroes = new List<HeroPathHero>();

		public static void OnLogin(SpObject reply)
		{
			_heroes.Clear();
			SpObject list = reply["heroPath"];
			for (int i = 0; list != null && i < list.Count; i++)
			{
				// A uid the player no longer has leaves info null.
				_heroes.Add(new HeroPathHero { info = HotfixHeroManager.GetHero((ulong)list[i]["uid"].AsLong()), isDie = list[i]["die"].AsBool() });
			}
		}

		public static List<HeroPathHero> GetMyHeroList()
		{
			// Hands out the shared list itself, which the next login clears and refills.
			return _heroes;
		}
	}
}
