namespace Dalnoro.Defined
{
	/// <summary>A pet's record in the NewPet table.</summary>
	public class NewPetDefinition
	{
		public uint id;
		public string name;
		public int quality;
		public string icon;
	}
}
