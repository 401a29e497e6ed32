namespace Dalnoro.Module
{
	using System;
	using System.Collections.Generic;
	using Dalnoro.App;
	using Dalnoro.App.Fight;
	using Dalnoro.App.Property;
	using Dalnoro.Hotfix;
	using UnityEngine;

	/// <summary>
	/// A team of a three-team formation screen: six hero slots ("Hero0".."Hero5"), the pet slot ("Pet"),
	/// the team's power ("FightLabel") and its position button ("PositionBtn"). Taps and drags on
	/// them are raised as its events.
	/// </summary>
	public abstract class FormationTeamItem : IGameHotFixItemInterface
	{
		protected readonly List<ArenaChampionFormationHeroIcon> _icons = new List<ArenaChampionFormationHeroIcon>();
		protected ArenaPetIconItem _petIcon;
		protected UILabel _fightLabel;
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
			for (int j = 0; j < TeamFormationHandler<PetNewInfo>.TeamSize; j++)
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

		/// <summary>Shows the hero of each slot (0-5) and the pet (none empties the pet slot).</summary>
		protected void Show(Func<int, HeroInfo> heroAt, PetNewInfo pet)
		{
			for (int j = 0; j < _icons.Count; j++)
			{
				_icons[j].Init(heroAt(j));
			}
			petInfo = pet;
			_petIcon.SetUid(pet != null ? pet.uid : 0);
			_petIcon.InitPet(pet != null ? pet.headIconId : "");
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
