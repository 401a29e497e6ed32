namespace Dalnoro.Hotfix
{
	using Dalnoro.App;
	using Dalnoro.App.Pet;

	/// <summary>The champion arena's pets, on the hotfix side.</summary>
	public static class HotChampionHandler
	{
		/// <summary>The pet's record as the champion squads keep it; null for none.</summary>
		public static PetInfo GetPetInfoByPetNewInfo(PetNewInfo pet)
		{
			return pet == null ? null : new PetInfo { uid = pet.uid, petId = pet.petId, level = pet.level, dependHeroUid = pet.dependHeroUid };
		}
	}
}
