namespace Dalnoro.App.Fight
{
	using System;
	using System.Collections.Generic;
	using Dalnoro.App.Property;

	/// <summary>The line-up being set on the line-up screen: its heroes in place order and its pet.</summary>
	public class FightSettingHandler
	{
		public const int MaxHeroCount = 5;

		public int fightWayType;
		public ulong petUid;
		public readonly List<HeroInfo> heroList = new List<HeroInfo>();

		/// <summary>Raised when the line-up changes.</summary>
		public event Action OnChange;

		/// <summary>Takes the way's saved formation; its heroes are found by uid among the heroes given.</summary>
		public void Load(int way, List<HeroInfo> heroes)
		{
			fightWayType = way;
			heroList.Clear();
			FightSettingInfo formation = FightManager.formationHandler.GetFormation(way);
			petUid = formation != null ? formation.petUid : 0;
			foreach (FightPositionInfo pos in formation != null ? formation.list : new List<FightPositionInfo>())
			{
				HeroInfo hero = heroes.Find(h => h.uid == pos.uid);
				if (hero != null && heroList.Count < MaxHeroCount)
				{
					heroList.Add(hero);
				}
			}
			Changed();
		}

		/// <summary>
		/// Puts the hero at the place (the end past it) of the way's line-up, moving it when it is
		/// already there; in a full line-up it takes the place of the hero there.
		/// </summary>
		public void InsertUnit(uint way, int pos, HeroInfo hero)
		{
			if (way != fightWayType)
			{
				return;
			}
			heroList.RemoveAll(h => h.uid == hero.uid);
			if (heroList.Count >= MaxHeroCount)
			{
				heroList.RemoveAt(Math.Min(pos, heroList.Count - 1));
			}
			heroList.Insert(Math.Min(pos, heroList.Count), hero);
			Changed();
		}

		public void RemoveUnit(HeroInfo hero)
		{
			heroList.RemoveAll(h => h.uid == hero.uid);
			Changed();
		}

		/// <summary>The line-up as a formation to save.</summary>
		public FightSettingInfo ToFormation()
		{
			FightSettingInfo info = new FightSettingInfo();
			info.fightWayType = fightWayType;
			info.petUid = petUid;
			foreach (HeroInfo hero in heroList)
			{
				info.list.Add(new FightPositionInfo { uid = hero.uid, unitId = hero.unitId });
			}
			return info;
		}

		void Changed()
		{
			if (OnChange != null)
			{
				OnChange();
			}
		}
	}
}
