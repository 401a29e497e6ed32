namespace Dalnoro.App.HeroPathPVE
{
	using System.Collections.Generic;
	using Dalnoro.App.Fight;
	using Dalnoro.App.Property;
	using Qingame.Sproto;

	/// <summary>The hero path PvE mode: the player's heroes that died there, and the heroes it adds.</summary>
	public static class HeroPathPVEManager
	{
		static readonly FightModeHeroes _addHeroes = new FightModeHeroes("addHeroes");
		static readonly List<ulong> _dead = new List<ulong>();

		public static void OnLogin(SpObject reply)
		{
			SpObject mode = reply["heroPathPve"] ?? new SpObject();
			_addHeroes.OnLogin(mode);
			_dead.Clear();
			for (int i = 0; mode["dead"] != null && i < mode["dead"].Count; i++)
			{
				_dead.Add((ulong)mode["dead"][i].AsLong());
			}
		}

		public static bool IsHeroDie(ulong uid)
		{
			return _dead.Contains(uid);
		}

		/// <summary>The added heroes that have not died.</summary>
		public static List<HeroInfo> GetAddAliveHeros()
		{
			return _addHeroes.heroes.FindAll(h => !IsHeroDie(h.uid));
		}

		public static long GetAllFightPower(List<HeroInfo> list)
		{
			return _addHeroes.GetAllFightPower(list);
		}
	}
}
