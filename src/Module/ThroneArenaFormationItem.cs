namespace Dalnoro.Module
{
	using System.Collections.Generic;
	using System.Linq;
	using Dalnoro.App;
	using Dalnoro.App.Fight;
	using Dalnoro.App.Property;

	/// <summary>A team of the throne arena formation, drawn from its screen's setting.</summary>
	public class ThroneArenaFormationItem : FormationTeamItem
	{
		FormationsSettingOpenParm _setting;

		public void InitSetting(FormationsSettingOpenParm setting)
		{
			_setting = setting;
		}

		/// <summary>Shows the formation (heroes in slot order, none for an empty team) as team no (1-3).</summary>
		public void Init(FightSettingInfo info, int no, FightParam param)
		{
			info = info ?? new FightSettingInfo();
			index = no;
			Show(j => j < info.list.Count ? _setting.GetHeroByUid(info.list[j].uid) : null, info.petList.Count > 0 ? _setting.GetPetByUid(info.petList[0].uid) : null);
			RefreshFight(info);
		}

		/// <summary>Shows the mirror team (none for an empty team) as team no (1-3).</summary>
		public void Init(FightMirrorInfo info, int no, FightParam param)
		{
			info = info ?? new FightMirrorInfo();
			index = no;
			Show(j => j < info.heroList.Count ? info.heroList[j] : null, info.petInfo);
			ShowPower(info.heroList, info.petInfo);
		}

		/// <summary>The hero slot of the fight cell (UnitFightPlace).</summary>
		public new ArenaChampionFormationHeroIcon GetItem(int cellIndex)
		{
			return _icons.Find(i => UnitFightPlace.GetCellIndexByUIIndex(_icons.IndexOf(i)) == cellIndex);
		}

		/// <summary>Shows the power of the team as it is set in the formation.</summary>
		public void RefreshFight(FightSettingInfo info)
		{
			ShowPower(info.list.Select(p => _setting.GetHeroByUid(p.uid)), info.petList.Count > 0 ? _setting.GetPetByUid(info.petList[0].uid) : null);
		}

		void ShowPower(IEnumerable<HeroInfo> heroes, PetNewInfo pet)
		{
			_fightLabel.text = (heroes.Sum(h => h != null ? h.fightPower : 0) + (pet != null ? pet.fightPower : 0)).ToString();
		}
	}
}
