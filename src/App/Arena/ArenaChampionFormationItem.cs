namespace Dalnoro.App.Arena
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using Dalnoro.App.Fight;
	using Dalnoro.App.Pet;
	using Dalnoro.App.UI;
	using UnityEngine;

	/// <summary>
	/// A squad of the champion arena formation: six hero slots ("Hero0".."Hero5"), the pet slot
	/// ("Pet") and the squad's power ("FightLabel"). Drags on its slots are raised as its events.
	/// </summary>
	public class ArenaChampionFormationItem : MonoBehaviour
	{
		readonly List<ArenaChampionFormationHeroIcon> _icons = new List<ArenaChampionFormationHeroIcon>();
		ArenaPetIconItem _petIcon;
		UILabel _fightLabel;
		PetInfo _petInfo;

		/// <summary>A hero dragged off a slot: the slot.</summary>
		public event Action<object> OnDragModelOut;
		/// <summary>A hero slot dropped on another: (dragged, target).</summary>
		public event Func<object, object, int> OnDragReplacing;

		/// <summary>The squad's pet.</summary>
		public PetInfo petInfo
		{
			get { return _petInfo; }
		}

		void Awake()
		{
			for (int j = 0; j < ChampionHandler.TeamSize; j++)
			{
				ArenaChampionFormationHeroIcon icon = transform.Find("Hero" + j).GetComponent<ArenaChampionFormationHeroIcon>();
				icon.onDragOut = slot => OnDragModelOut?.Invoke(slot);
				icon.onDrop = (s, t) => OnDragReplacing?.Invoke(s, t);
				_icons.Add(icon);
			}
			_petIcon = transform.Find("Pet").GetComponent<ArenaPetIconItem>();
			_petIcon.onDrop = OnPetDrop;
			UIEventListener.Get(_petIcon.gameObject).onClick = go => UIManager.ShowModule(ChampionArenaFormationPanel.PetPanel, this);
			_fightLabel = transform.Find("FightLabel").GetComponent<UILabel>();
		}

		/// <summary>Shows the formation as squad no (1-3) and takes it into the champion squads being set.</summary>
		public void Init(FightSettingInfo info, int no)
		{
			int team = no - 1;
			ChampionHandler handler = ArenaManager.championHandler;
			handler.LoadTeam(team, info);
			for (int j = 0; j < _icons.Count; j++)
			{
				_icons[j].Init(handler.tempHeroList[team * ChampionHandler.TeamSize + j]);
			}
			_petIcon.index = team;
			RefreshPet();
		}

		/// <summary>The squad (0-2).</summary>
		public int index
		{
			get { return _petIcon.index; }
		}

		/// <summary>Shows the squad's pet as the champion squads being set hold it, and the squad's power.</summary>
		public void RefreshPet()
		{
			ChampionHandler handler = ArenaManager.championHandler;
			_petInfo = handler.tempPetInfo[index];
			if (_petInfo != null)
			{
				_petIcon.InitPet(_petInfo);
				_petIcon.SetUid(_petInfo.uid);
			}
			else
			{
				_petIcon.Clear();
			}
			_fightLabel.text = handler.GetFightPower(index).ToString();
		}

		public List<ArenaChampionFormationHeroIcon> GetIcons()
		{
			return _icons;
		}

		// A pet slot of another squad dropped on this squad's; the squads keep their pets.
		void OnPetDrop(ArenaPetIconItem source, ArenaPetIconItem target)
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result, source, target))
			{
				return;
			}
		}
	}
}
