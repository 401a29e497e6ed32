namespace Dalnoro.App.Util
{
	using Dalnoro.App.Fight;

	/// <summary>The power that the pet of a fight way's formation lends its team while the team's power is worked out.</summary>
	public static class NewPetCalculateUtil
	{
		/// <summary>The pet power counted in the team powers now; 0 outside CalPetPower and ResetPower.</summary>
		public static long petPower;

		/// <summary>Counts the power of the pet saved in the way's formation (none without one).</summary>
		public static void CalPetPower(int way)
		{
			FightSettingInfo formation = FightManager.formationHandler.GetFormation(way);
			PetNewInfo pet = formation != null ? PetNewManager.GetPetInfoByUid(formation.petUid) : null;
			petPower = pet != null ? pet.fightPower : 0;
		}

		/// <summary>Stops counting the way's pet power.</summary>
		public static void ResetPower(int way)
		{
			petPower = 0;
		}
	}
}
