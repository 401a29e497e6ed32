namespace Dalnoro.App.Gear
{
	using System;
	using System.Collections.Generic;
	using Dalnoro.App.Fight;
	using Dalnoro.App.Net;
	using Dalnoro.App.Property;
	using Qingame.Sproto;

	/// <summary>
	/// The gem formation: the three teams being set (formations 81 to 83, slots t*6 to t*6+5 and pet t
	/// of team t) and the shared team (shareType, its formation; 0 when none was saved).
	/// </summary>
	public static class GearManager
	{
		static readonly Teams _teams = new Teams();

		public static int shareType;

		/// <summary>Raised once the teams and the shared team are saved.</summary>
		public static event Action OnSaveFight;

		public static List<HeroInfo> tempHeroList
		{
			get { return _teams.tempHeroList; }
		}

		public static List<PetNewInfo> tempPetInfo
		{
			get { return _teams.tempPetInfo; }
		}

		public static void OnLogin(SpObject reply)
		{
			shareType = reply["gearShareType"] != null ? reply["gearShareType"].AsInt() : 0;
		}

		/// <summary>Takes the saved formation (81-83) into its team.</summary>
		public static void LoadHeroList(int fightType, FightSettingInfo info)
		{
			_teams.LoadHeroList(fightType, info);
		}

		/// <summary>Puts the hero (null to empty it) in the slot (0-17).</summary>
		public static void SetTempHeroListInfo(HeroInfo hero, int cellIndex)
		{
			tempHeroList[cellIndex] = hero;
		}

		/// <summary>Gives team t (0-2) the pet.</summary>
		public static void SetTempPetListInfo(PetNewInfo pet, int team)
		{
			tempPetInfo[team] = pet;
		}

		/// <summary>The slot that holds the hero, or -1.</summary>
		public static int GetHeroInfoIndex(HeroInfo hero)
		{
			return tempHeroList.IndexOf(hero);
		}

		/// <summary>The power of team t (0-2) as it is set now.</summary>
		public static long GetFightPower(int team)
		{
			return _teams.GetFightPower(team);
		}

		/// <summary>The power of the three teams as they are set now.</summary>
		public static long GetRealTimeFightPower()
		{
			return _teams.GetFightPower(0, 3);
		}

		/// <summary>Saves the shared team (a formation id), then the three teams; OnSaveFight follows.</summary>
		public static void ReqSaveFight(int share)
		{
			SpObject args = new SpObject();
			args.Insert("shareType", share);
			NetManager.Send("saveGearShare", args, reply =>
			{
				shareType = share;
				_teams.Save();
			});
		}

		class Teams : TeamFormationHandler<PetNewInfo>
		{
			public Teams() : base(81, 82, 83)
			{
				OnFormationSave += () => OnSaveFight?.Invoke();
			}

			protected override PetNewInfo GetPet(ulong uid)
			{
				return PetNewManager.GetPetInfoByUid(uid);
			}

			protected override ulong GetPetUid(PetNewInfo pet)
			{
				return pet.uid;
			}

			public void Save()
			{
				SaveTeams(0, 3);
			}
		}
	}
}
