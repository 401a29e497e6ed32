namespace Dalnoro.App.Arena
{
	using Dalnoro.App.Fight;
	using Dalnoro.App.Pet;
	using Dalnoro.Hotfix;

	/// <summary>The champion arena's three squads being set, saved as formations 23, 24 and 25.</summary>
	public class ChampionHandler : TeamFormationHandler<PetInfo>
	{
		public ChampionHandler() : base(23, 24, 25)
		{
		}

		protected override PetInfo GetPet(ulong uid)
		{
			return HotChampionHandler.GetPetInfoByPetNewInfo(PetNewManager.GetPetInfoByUid(uid));
		}

		protected override ulong GetPetUid(PetInfo pet)
		{
			return pet.uid;
		}

		/// <summary>The power of the three squads as they are set now.</summary>
		public long GetRealTimeFightPower()
		{
			return GetFightPower(0, 3);
		}

		/// <summary>Saves the three squads; OnFormationSave follows.</summary>
		public void RegSave3Formation()
		{
			SaveTeams(0, 3);
		}
	}
}
