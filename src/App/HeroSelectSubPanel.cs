namespace Dalnoro.App
{
	using System.Collections.Generic;
	using Dalnoro.App.Property;
	using UnityEngine;

	/// <summary>A hero picker: the heroes given, sorted, in a list where a tap chooses one.</summary>
	public class HeroSelectSubPanel : MonoBehaviour
	{
		HeroChooseList _heroListPanel;

		void Awake()
		{
			_heroListPanel = gameObject.AddComponent<HeroChooseList>();
		}

		public void Init(HeroSelectPassInfo info)
		{
			List<HeroInfo> heroes = new List<HeroInfo>(info.heroList);
			heroes.Sort(info.sortComparison);
			_heroListPanel.Init(heroes, info.OnHeroChoose, info.IsHeroChoose);
		}

		/// <summary>Redraws the hero's entry.</summary>
		public void RefreshItem(HeroInfo hero)
		{
			HeroChooseListItem item = _heroListPanel.GetItem(hero);
			if (item != null)
			{
				item.RefreshUI();
			}
		}
	}
}
