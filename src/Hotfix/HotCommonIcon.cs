namespace Dalnoro.Hotfix
{
	using Dalnoro.App;
	using Dalnoro.App.UI;
	using Dalnoro.Defined;

	/// <summary>Draws CommonIcons from the records that the hotfix side adds.</summary>
	public static class HotCommonIcon
	{
		/// <summary>Shows the pet's icon from its newer record, with its level when showLevel is set.</summary>
		public static void Init(CommonIcon icon, PetNewInfo pet, bool showLevel)
		{
			icon.Show(PetUpgradeDefined.GetInstance().GetPetDefinitionById(pet.petId).icon, showLevel ? "Lv." + pet.level : "");
		}
	}
}
