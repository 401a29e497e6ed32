namespace Dalnoro.Module
{
	using Dalnoro.App.Fight;
	using Dalnoro.App.UI;
	using Dalnoro.Defined;
	using Dalnoro.Hotfix;
	using UnityEngine;

	/// <summary>
	/// The line-up screen's extension, on its "Extend" child: the hero legend mode's list tabs
	/// ("ListTabBar/Tab0", the player's own heroes, and "ListTabBar/Tab1", the added ones).
	/// </summary>
	public class FightSettingPanel2Ex : IGameHotFixItemInterface
	{
		/// <summary>The line-up screen it extends.</summary>
		public FightSettingPanel2 sourcePanel;
		public TabBar _listTabBar;

		public override void Awake()
		{
			_listTabBar = transform.Find("ListTabBar").GetComponent<TabBar>();
			for (int i = 0; i < 2; i++)
			{
				int index = i;
				UIEventListener.Get(_listTabBar.transform.Find("Tab" + i).gameObject).onClick = go =>
				{
					_listTabBar.SelectIndex = index;
					sourcePanel.RefreshHeroList();
				};
			}
		}

		/// <summary>The list tabs show, on the first tab, for the hero legend mode only.</summary>
		public void Init(FightParam param)
		{
			_listTabBar.SelectIndex = 0;
			_listTabBar.gameObject.SetActive(param.fightWayType == (int)FightWayType.HERO_LEGEND);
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
