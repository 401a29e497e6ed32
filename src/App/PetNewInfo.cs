namespace Dalnoro.App
{
	using Dalnoro.Defined;

	/// <summary>A pet's newer record, kept by PetNewManager.</summary>
	public class PetNewInfo
	{
		public uint uid;
		public uint petId;
		public int level;
		public long fightPower;
		/// <summary>The hero the pet depends on; 0 for none.</summary>
		public ulong dependHeroUid;

		/// <summary>The pet's record in the NewPet table.</summary>
		public NewPetDefinition definition
		{
			get { return PetUpgradeDefined.GetInstance().GetPetDefinitionById(petId); }
		}

		/// <summary>The pet's head icon.</summary>
		public string headIconId
		{
			get { return definition.icon; }
		}
	}
}
