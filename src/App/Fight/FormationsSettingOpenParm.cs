namespace Dalnoro.App.Fight
{
	using System;
	using System.Collections.Generic;
	using Dalnoro.App.Property;

	/// <summary>
	/// What the owner of a several-team formation screen (the throne arena) opens it with: the teams
	/// (dataSource, one formation a team, its heroes in slot order and its pet in petList), or the
	/// mirror teams when isMirror is set, the heroes to pick from, and onClickSave, which the owner
	/// answers by saving dataSource and calling the screen's OnSaveFormationCallBack.
	/// </summary>
	public class FormationsSettingOpenParm
	{
		public FightParam fightParam;
		public List<FightSettingInfo> dataSource = new List<FightSettingInfo>();
		public List<FightMirrorInfo> mirrorList = new List<FightMirrorInfo>();
		public List<HeroInfo> heroList = new List<HeroInfo>();
		public Comparison<HeroInfo> heroSort;
		public bool isMirror;
		/// <summary>False when the teams' heroes and pets are fixed (only their order may change).</summary>
		public bool canSetHeroAndPet = true;
		public Action onClickSave;

		/// <summary>Team i's formation, or null.</summary>
		public FightSettingInfo GetFormation(int i)
		{
			return i < dataSource.Count ? dataSource[i] : null;
		}

		/// <summary>Team i's mirror, or null.</summary>
		public FightMirrorInfo GetMirrorFormation(int i)
		{
			return i < mirrorList.Count ? mirrorList[i] : null;
		}

		/// <summary>The hero of that uid in heroList, or null.</summary>
		public HeroInfo GetHeroByUid(ulong uid)
		{
			return heroList.Find(h => h.uid == uid);
		}

		/// <summary>The player's pet of that uid, or null.</summary>
		public PetNewInfo GetPetByUid(ulong uid)
		{
			return PetNewManager.GetPetInfoByUid(uid);
		}
	}
}
