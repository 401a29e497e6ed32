namespace Dalnoro.App
{
	using System.Collections.Generic;
	using Qingame.Sproto;

	/// <summary>The player's pets by their newer records, taken from the login reply.</summary>
	public static class PetNewManager
	{
		static readonly Dictionary<ulong, PetNewInfo> _pets = new Dictionary<ulong, PetNewInfo>();

		public static void OnLogin(SpObject reply)
		{
			_pets.Clear();
			SpObject pets = reply["newPets"];
			for (int i = 0; pets != null && i < pets.Count; i++)
			{
				PetNewInfo pet = new PetNewInfo();
				pet.uid = pets[i]["uid"].AsUInt();
				pet.petId = pets[i]["petId"].AsUInt();
				pet.level = pets[i]["level"].AsInt();
				pet.fightPower = pets[i]["fightPower"] != null ? pets[i]["fightPower"].AsLong() : 0;
				pet.dependHeroUid = pets[i]["dependHeroUid"] != null ? (ulong)pets[i]["dependHeroUid"].AsLong() : 0;
				_pets[pet.uid] = pet;
			}
		}

		/// <summary>The player's pets, in the order they were got.</summary>
		public static List<PetNewInfo> GetPetList()
		{
			return new List<PetNewInfo>(_pets.Values);
		}

		/// <summary>The newer record of the pet, or null when it has none.</summary>
		public static PetNewInfo GetPetInfoByUid(ulong uid)
		{
			PetNewInfo pet;
			return _pets.TryGetValue(uid, out pet) ? pet : null;
		}
	}
}
