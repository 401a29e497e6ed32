namespace Dalnoro.Module
{
	using System;
	using System.Collections.Generic;
	using Dalnoro.App;
	using Dalnoro.App.Arena;
	using Dalnoro.App.Fight;
	using Dalnoro.Hotfix;
	using UnityEngine;

	/// <summary>
	/// A team of the top arena formation: six hero slots ("Hero0".."Hero5"), the pet slot ("Pet"),
	/// the team's power ("FightLabel") and its position button ("PositionBtn"). Taps and drags on
	/// them are raised as its events.
	/// </summary>
	public class TopArenaFormationItem : IGameHotFixItemInterface
	{
		readonly List<ArenaChampionFormationHeroIcon> _icons = new List<ArenaChampionFormationHeroIcon>();
		ArenaPetIconItem _petIcon;
		UILabel _fightLabel;
		int _index;

		/// <summary>The team's pet.</summary>
		public PetNewInfo petInfo;

		/// <summary>A hero dragged off a slot: the slot.</summary>
		public event Action<object> OnDragModelOut;
		/// <summary>A hero slot dropped on another: (dragged, target).</summary>
		public event Func<object, object, int> OnDragReplacing;
		/// <summary>The position button tapped: this team.</summary>
		public event Action<object> OnPositionClick;
		/// <summary>A team's pet slot dropped on another's: (dragged, target).</summary>
		public event Action<ArenaPetIconItem, ArenaPetIconItem> OnDragPetReplacing;

		/// <summary>The team's position, from 1; its pet slot's index follows it, from 0.</summary>
		public int index
		{
			get { return _index; }
			set
			{
				_index = value;
				_petIcon.index = value - 1;
			}
		}

		public override void Awake()
		{
			for (int j = 0; j < TopArenaHandler.TeamSize; j++)
			{
				ArenaChampionFormationHeroIcon icon = transform.Find("Hero" + j).GetComponent<ArenaChampionFormationHeroIcon>();
				icon.onDragOut = i => OnDragModelOut?.Invoke(i);
				icon.onDrop = (s, t) => OnDragReplacing?.Invoke(s, t);
				_icons.Add(icon);
			}
			_petIcon = transform.Find("Pet").GetComponent<ArenaPetIconItem>();
			_petIcon.onDrop = (s, t) => OnDragPetReplacing?.Invoke(s, t);
			_fightLabel = transform.Find("FightLabel").GetComponent<UILabel>();
			UIEventListener.Get(transform.Find("PositionBtn").gameObject).onClick = go => OnPositionClick?.Invoke(this);
		}

		/// <summary>Shows team no (1-3) of the section as it is set in the top arena's teams; the formation is the one loaded there.</summary>
		public void Init(FightSettingInfo info, int no, FightParam param)
		{
			index = no;
			int team = no - 1 + (param.isSaveMode ? 3 : 0);
			TopArenaHandler handler = HotfixArenaManager.topArenaHandler;
			for (int j = 0; j < _icons.Count; j++)
			{
				_icons[j].Init(handler.tempHeroList[team * TopArenaHandler.TeamSize + j]);
			}
			petInfo = handler.tempPetInfo[team];
			_petIcon.SetUid(petInfo != null ? petInfo.uid : 0);
			_petIcon.InitPet(petInfo != null ? petInfo.headIconId : "");
			RefreshFight(no - 1, param.isSaveMode);
		}

		public List<ArenaChampionFormationHeroIcon> GetIcons()
		{
			return _icons;
		}

		/// <summary>The hero slot (0-5).</summary>
		public ArenaChampionFormationHeroIcon GetItem(int slot)
		{
			return _icons[slot];
		}

		/// <summary>Shows the power of team (0-2) of the section as it is set now.</summary>
		public void RefreshFight(int team, bool isSaveMode)
		{
			_fightLabel.text = HotfixArenaManager.topArenaHandler.GetFightPower(team + (isSaveMode ? 3 : 0)).ToString();
		}

		public override void Start()
		{
		}

		public override void OnEnable()
		{
		}

		public override void OnDisable()
		{
		}

		public override void OnDestory()
		{
		}
	}
}
