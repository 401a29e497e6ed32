namespace Dalnoro.App
{
	using System;
	using Dalnoro.App.Property;
	using Dalnoro.Defined;
	using Dalnoro.Hotfix;
	using UnityEngine;

	/// <summary>
	/// A hero picker's entry: the hero's name and level, a "Choose" mark while it is chosen and a
	/// "Repeat" mark while the open screen's repeat handle says it would repeat a unit.
	/// </summary>
	public class HeroChooseListItem : MonoBehaviour
	{
		public HeroInfo heroInfo;
		/// <summary>Whether the hero shows as chosen.</summary>
		public Func<HeroInfo, bool> isChoose;

		GameObject _choose;
		GameObject _repeat;

		void Awake()
		{
			_choose = new GameObject("Choose");
			_choose.transform.SetParent(transform, false);
			_repeat = new GameObject("Repeat");
			_repeat.transform.SetParent(transform, false);
		}

		public void RefreshUI()
		{
			GetComponent<UILabel>().text = LangDefined.GetText("hero_" + heroInfo.unitId) + " Lv" + heroInfo.level;
			_choose.SetActive(isChoose != null && isChoose(heroInfo));
			HeroChooseListItemRepeatHandle handle = HeroChooseListItemRepeatHandle.itemRepeatHandle;
			_repeat.SetActive(handle != null && handle.IsHeroRepeat(heroInfo));
		}
	}
}
