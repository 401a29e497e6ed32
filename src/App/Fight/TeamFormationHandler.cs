namespace Dalnoro.App.Fight
{
	using System;
	using System.Collections.Generic;
	using Dalnoro.App.Property;

	/// <summary>
	/// The line-up being set on a screen of several teams, each saved as a formation of its own: team
	/// t holds the six slots t*6 to t*6+5 of tempHeroList (null for an empty slot) and the pet
	/// tempPetInfo[t]. TPet is the pet record the screen keeps.
	/// </summary>
	public abstract class TeamFormationHandler<TPet> where TPet : class
	{
		public const int TeamSize = 6;

		readonly int[] _formationIds;

		public readonly List<HeroInfo> tempHeroList = new List<HeroInfo>();
		public readonly List<TPet> tempPetInfo = new List<TPet>();

		/// <summary>Raised once the teams asked for are all saved.</summary>
		public event Action OnFormationSave;

		/// <summary>The formation ids of the teams, in team order.</summary>
		protected TeamFormationHandler(params int[] formationIds)
		{
			_formationIds = formationIds;
			for (int i = 0; i < formationIds.Length; i++)
			{
				tempHeroList.AddRange(new HeroInfo[TeamSize]);
				tempPetInfo.Add(null);
			}
		}

		protected abstract TPet GetPet(ulong uid);

		protected abstract ulong GetPetUid(TPet pet);

		/// <summary>Takes the saved formation of that id into its team: hero j in slot j (uid 0 leaves it empty), and its pet.</summary>
		public void LoadHeroList(int formationId, FightSettingInfo info)
		{
			LoadTeam(Array.IndexOf(_formationIds, formationId), info);
		}

		/// <summary>Takes the formation into team t; none empties the team.</summary>
		public void LoadTeam(int team, FightSettingInfo info)
		{
			for (int j = 0; j < TeamSize; j++)
			{
				ulong uid = info != null && j < info.list.Count ? info.list[j].uid : 0;
				tempHeroList[team * TeamSize + j] = uid != 0 ? HotfixHeroManager.GetHero(uid) : null;
			}
			tempPetInfo[team] = info != null ? GetPet(info.petUid) : null;
		}

		/// <summary>The power of team t: its heroes' and its pet's.</summary>
		public long GetFightPower(int team)
		{
			long power = 0;
			for (int j = 0; j < TeamSize; j++)
			{
				HeroInfo hero = tempHeroList[team * TeamSize + j];
				power += hero != null ? hero.fightPower : 0;
			}
			PetNewInfo pet = tempPetInfo[team] != null ? PetNewManager.GetPetInfoByUid(GetPetUid(tempPetInfo[team])) : null;
			return power + (pet != null ? pet.fightPower : 0);
		}

		/// <summary>The power of the teams from first on, count of them.</summary>
		public long GetFightPower(int first, int count)
		{
			long power = 0;
			for (int t = first; t < first + count; t++)
			{
				power += GetFightPower(t);
			}
			return power;
		}

		/// <summary>Saves the teams from first on, count of them, each as its formation (six slots, uid 0 for an empty one); raises OnFormationSave when all are saved.</summary>
		protected void SaveTeams(int first, int count)
		{
			List<FightSettingInfo> infos = new List<FightSettingInfo>();
			for (int t = first; t < first + count; t++)
			{
				FightSettingInfo info = new FightSettingInfo();
				info.fightWayType = _formationIds[t];
				info.petUid = tempPetInfo[t] != null ? GetPetUid(tempPetInfo[t]) : 0;
				for (int j = 0; j < TeamSize; j++)
				{
					HeroInfo hero = tempHeroList[t * TeamSize + j];
					info.list.Add(new FightPositionInfo { uid = hero != null ? hero.uid : 0, unitId = hero != null ? hero.unitId : 0 });
				}
				infos.Add(info);
			}
			FightManager.formationHandler.SaveFormations(infos, () => OnFormationSave?.Invoke());
		}
	}
}
