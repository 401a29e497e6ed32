namespace Dalnoro.App.Unit
{
	using Dalnoro.App.Pet;

	/// <summary>A pet on the fight scene.</summary>
	public class FightPetMobile : FightUnitMobile
	{
		public PetInfo petInfo;
	}
}
