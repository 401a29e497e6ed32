namespace Dalnoro.App
{
	using System;
	using System.Collections.Generic;
	using Dalnoro.App.Property;
	using UnityEngine;

	/// <summary>The entries of a hero picker, "Hero" and the uid each; a tap on one calls onChoose with its hero.</summary>
	public class HeroChooseList : MonoBehaviour
	{
		List<HeroChooseListItem> _items = new List<HeroChooseListItem>();

		public void Init(List<HeroInfo> heroes, Action<HeroInfo> onChoose, Func<HeroInfo, bool> isChoose)
		{
			foreach (HeroChooseListItem old in _items)
			{
				Destroy(old.gameObject);
			}
			_items.Clear();
			foreach (HeroInfo hero in heroes)
			{
				GameObject go = new GameObject("Hero" + hero.uid);
				go.transform.SetParent(transform, false);
				go.AddComponent<UILabel>();
				HeroChooseListItem item = go.AddComponent<HeroChooseListItem>();
				item.heroInfo = hero;
				item.isChoose = isChoose;
				UIEventListener.Get(go).onClick = g => onChoose(item.heroInfo);
				item.RefreshUI();
				_items.Add(item);
			}
		}

		/// <summary>The hero's entry, or null.</summary>
		public HeroChooseListItem GetItem(HeroInfo hero)
		{
			return _items.Find(i => i.heroInfo == hero);
		}
	}
}
