namespace Dalnoro.App.Activity
{
	using System.Collections.Generic;
	using Dalnoro.App.Property;
	using Qingame.Sproto;

	/// <summary>The time-limited boss activities: the heroes and the pet each one gives the player to fight with.</summary>
	public class ActivityTimeLimitBossHandler
	{
		readonly Dictionary<uint, List<HeroInfo>> _heroes = new Dictionary<uint, List<HeroInfo>>();
		readonly Dictionary<uint, ulong> _pets = new Dictionary<uint, ulong>();

		public void OnLogin(SpObject reply)
		{
			_heroes.Clear();
			_pets.Clear();
			SpObject list = reply["timeLimitBoss"];
			for (int i = 0; list != null && i < list.Count; i++)
			{
				uint id = list[i]["id"].AsUInt();
				_heroes[id] = HeroInfo.CreateListFromProto(list[i]["heroes"]);
				_pets[id] = (ulong)list[i]["petUid"].AsLong();
			}
		}

		/// <summary>A new list of the activity's heroes (none for an unknown activity), and its pet.</summary>
		public List<HeroInfo> GetHeroList(uint id, out PetNewInfo pet)
		{
			List<HeroInfo> heroes;
			ulong petUid;
			pet = _pets.TryGetValue(id, out petUid) ? PetNewManager.GetPetInfoByUid(petUid) : null;
			return _heroes.TryGetValue(id, out heroes) ? new List<HeroInfo>(heroes) : new List<HeroInfo>();
		}
	}
}
