namespace Dalnoro.Module
{
	using System;
	using Dalnoro.App.Fight;
	using Dalnoro.App.Gear;
	using UnityEngine;

	/// <summary>
	/// A team of the gem formation, with its share choice ("ShareBtn", marked by "ShareBtn/Selected"
	/// while the team is the shared one).
	/// </summary>
	public class GearFormationItem : FormationTeamItem
	{
		GameObject _shareMark;

		/// <summary>The formation the position is saved as (81-83); it stays with the position when teams swap.</summary>
		public int fightType;

		/// <summary>Whether the team is the shared one, as last shown; it stays with the team when teams swap.</summary>
		public bool isShare { get; private set; }

		/// <summary>The team was chosen as the shared one (GearFormationPanel.shareType is its formation now).</summary>
		public event Action OnShareChange;

		public override void Awake()
		{
			base.Awake();
			Transform share = transform.Find("ShareBtn");
			_shareMark = share.Find("Selected").gameObject;
			UIEventListener.Get(share.gameObject).onClick = go =>
			{
				GearFormationPanel.shareType = fightType;
				OnShareChange?.Invoke();
			};
		}

		/// <summary>Shows team no (1-3) as it is set in the gem teams, saved as formation fightType.</summary>
		public void Init(FightSettingInfo info, int no, FightParam param, int fightType)
		{
			index = no;
			this.fightType = fightType;
			Show(j => GearManager.tempHeroList[(no - 1) * TeamFormationHandler<App.PetNewInfo>.TeamSize + j], GearManager.tempPetInfo[no - 1]);
			RefreshFight(no - 1);
			RefreshShare();
		}

		/// <summary>Shows the power of team (0-2) as it is set now.</summary>
		public void RefreshFight(int team)
		{
			_fightLabel.text = GearManager.GetFightPower(team).ToString();
		}

		/// <summary>Marks the team when it is the shared one.</summary>
		public void RefreshShare()
		{
			isShare = GearFormationPanel.shareType == fightType;
			_shareMark.SetActive(isShare);
		}
	}
}
