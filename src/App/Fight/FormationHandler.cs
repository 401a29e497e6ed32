namespace Dalnoro.App.Fight
{
	using System;
	using System.Collections.Generic;
	using Dalnoro.App.Net;
	using Qingame.Sproto;

	/// <summary>The player's saved formations, one a fight way, taken from the login reply and saved to the server.</summary>
	public class FormationHandler
	{
		readonly Dictionary<int, FightSettingInfo> _formations = new Dictionary<int, FightSettingInfo>();

		/// <summary>Raised with the formation once the server has saved it.</summary>
		public event Action<FightSettingInfo> OnFormationSave;

		public void OnLogin(SpObject reply)
		{
			_formations.Clear();
			SpObject formations = reply["formations"];
			for (int i = 0; formations != null && i < formations.Count; i++)
			{
				FightSettingInfo info = new FightSettingInfo();
				info.fightWayType = formations[i]["fightWayType"].AsInt();
				info.petUid = (ulong)formations[i]["petUid"].AsLong();
				SpObject heroes = formations[i]["heroes"];
				for (int j = 0; heroes != null && j < heroes.Count; j++)
				{
					info.list.Add(new FightPositionInfo { uid = heroes[j]["uid"].AsUInt(), unitId = heroes[j]["unitId"].AsUInt() });
				}
				_formations[info.fightWayType] = info;
			}
		}

		/// <summary>The way's saved formation, or null when it has none.</summary>
		public FightSettingInfo GetFormation(int fightWayType)
		{
			FightSettingInfo info;
			return _formations.TryGetValue(fightWayType, out info) ? info : null;
		}

		/// <summary>Saves the formation of its way on the server; once saved, it is kept, OnFormationSave is raised and onSaved called.</summary>
		public void SaveFormation(FightSettingInfo info, Action onSaved = null)
		{
			SpObject args = new SpObject();
			args.Insert("fightWayType", info.fightWayType);
			args.Insert("petUid", (long)info.petUid);
			SpObject heroes = new SpObject();
			foreach (FightPositionInfo pos in info.list)
			{
				SpObject hero = new SpObject();
				hero.Insert("uid", (long)pos.uid);
				hero.Insert("unitId", pos.unitId);
				heroes.Append(hero);
			}
			args.Insert("heroes", heroes);
			NetManager.Send("saveFormation", args, reply =>
			{
				if (reply["errorCode"].AsInt() != 0)
				{
					return;
				}
				_formations[info.fightWayType] = info;
				if (OnFormationSave != null)
				{
					OnFormationSave(info);
				}
				if (onSaved != null)
				{
					onSaved();
				}
			});
		}

		/// <summary>Saves each formation as SaveFormation does; once all are saved, onSaved is called.</summary>
		public void SaveFormations(List<FightSettingInfo> infos, Action onSaved)
		{
			int left = infos.Count;
			foreach (FightSettingInfo info in infos)
			{
				SaveFormation(info, () =>
				{
					if (--left == 0)
					{
						onSaved();
					}
				});
			}
		}
	}
}
