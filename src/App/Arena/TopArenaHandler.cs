namespace Dalnoro.App.Arena
{
	using Dalnoro.App.Fight;
	using Dalnoro.App.Property;

	/// <summary>
	/// The top arena's teams being set: the three attack teams (formations 40 to 42, slots 0-17 and
	/// pets 0-2) and, in save mode, the three defence teams (formations 37 to 39, slots 18-35 and
	/// pets 3-5).
	/// </summary>
	public class TopArenaHandler : TeamFormationHandler<PetNewInfo>
	{
		// The section shown last: the defence teams' once formations 37 to 39 are loaded.
		bool _isSaveMode;

		public TopArenaHandler() : base(40, 41, 42, 37, 38, 39)
		{
		}

		protected override PetNewInfo GetPet(ulong uid)
		{
			return PetNewManager.GetPetInfoByUid(uid);
		}

		protected override ulong GetPetUid(PetNewInfo pet)
		{
			return pet.uid;
		}

		/// <summary>Takes the saved formation into its team, and shows that team's section from now on.</summary>
		public new void LoadHeroList(int formationId, FightSettingInfo info)
		{
			_isSaveMode = formationId < 40;
			base.LoadHeroList(formationId, info);
		}

		/// <summary>Puts the hero (null to empty it) in the slot (0-17) of the section.</summary>
		public void SetTempHeroListInfo(HeroInfo hero, int cellIndex, bool isSaveMode)
		{
			tempHeroList[cellIndex + (isSaveMode ? 18 : 0)] = hero;
		}

		/// <summary>Gives team t (0-2) of the section the pet.</summary>
		public void SetTempPetListInfo(PetNewInfo pet, int team, bool isSaveMode)
		{
			tempPetInfo[team + (isSaveMode ? 3 : 0)] = pet;
		}

		/// <summary>The slot of tempHeroList that holds the hero in the section, or -1.</summary>
		public int GetHeroInfoIndex(HeroInfo hero, bool isSaveMode)
		{
			return tempHeroList.IndexOf(hero, isSaveMode ? 18 : 0, 18);
		}

		/// <summary>The power of the shown section's three teams as they are set now.</summary>
		public long GetRealTimeFightPower()
		{
			return GetFightPower(_isSaveMode ? 3 : 0, 3);
		}

		/// <summary>Saves the section's three teams; OnFormationSave follows.</summary>
		public void RegSave3Formation(bool isSaveMode)
		{
			SaveTeams(isSaveMode ? 3 : 0, 3);
		}
	}
}
