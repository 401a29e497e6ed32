namespace Dalnoro.App.Fight
{
	using System.Collections.Generic;
	using Dalnoro.App.Property;
	using Dalnoro.App.Util;
	using Qingame.Sproto;

	/// <summary>
	/// The heroes a fight mode holds for the player, as the mode's section of the login reply gives
	/// them, each with the power it has in that mode.
	/// </summary>
	public class FightModeHeroes
	{
		readonly string _section;
		public List<HeroInfo> heroes = new List<HeroInfo>();

		public FightModeHeroes(string section)
		{
			_section = section;
		}

		public void OnLogin(SpObject reply)
		{
			heroes = HeroInfo.CreateListFromProto(reply[_section]);
		}

		/// <summary>A new list of the mode's heroes.</summary>
		public List<HeroInfo> GetList()
		{
			return new List<HeroInfo>(heroes);
		}

		/// <summary>
		/// The team's power in the mode: each hero's power as the mode holds it (its own power when the
		/// mode does not hold it), plus the power the pet lends.
		/// </summary>
		public long GetAllFightPower(List<HeroInfo> team)
		{
			long power = NewPetCalculateUtil.petPower;
			foreach (HeroInfo hero in team)
			{
				HeroInfo own = heroes.Find(h => h.uid == hero.uid);
				power += (own ?? hero).fightPower;
			}
			return power;
		}
	}
}
