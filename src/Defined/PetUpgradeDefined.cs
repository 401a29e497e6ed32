/*
 * Holds the NewPet table's records by pet id, loaded from NewPet.json on the first GetInstance
 * call and kept for the rest of the run.
 */
namespace Dalnoro.Defined
{
	using System.Collections.Generic;

	/// <summary>The pets' table.</summary>
	public class PetUpgradeDefined
	{
		static PetUpgradeDefined _instance;
		readonly Dictionary<uint, NewPetDefinition> _pets = new Dictionary<uint, NewPetDefinition>();

		public static PetUpgradeDefined GetInstance()
		{
			if (_instance == null)
			{
				_instance = new PetUpgradeDefined();
				foreach (NewPetDefinition def in ConfigLoader.Load<NewPetDefinition>("NewPet"))
				{
					// A repeated pet id keeps the later record.
					_instance._pets[def.id] = def;
				}
			}
			return _instance;
		}

		public NewPetDefinition GetPetDefinitionById(uint petId)
		{
			NewPetDefinition def;
			// An unknown pet id gives null.
			return _pets.TryGetValue(petId, out def) ? def : null;
		}
	}
}
