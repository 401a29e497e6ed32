namespace Dalnoro.App
{
	using System;
	using System.Linq;
	using Dalnoro.App.Property;
	using Dalnoro.Defined;
	using UnityEngine;

	/// <summary>
	/// A hero slot of a formation team: shows its hero's name and level (nothing when empty). Dragged
	/// off it calls onDragOut(this); another slot dropped on it calls onDrop(that slot, this).
	/// </summary>
	public class ArenaChampionFormationHeroIcon : MonoBehaviour
	{
		/// <summary>The hero in the slot; null when it is empty.</summary>
		public HeroInfo heroInfo;

		public Action<ArenaChampionFormationHeroIcon> onDragOut;
		public Action<ArenaChampionFormationHeroIcon, ArenaChampionFormationHeroIcon> onDrop;

		void Awake()
		{
			UIEventListener listener = UIEventListener.Get(gameObject);
			listener.onDragEnd = go => onDragOut?.Invoke(this);
			listener.onDrop = (go, dragged) =>
			{
				ArenaChampionFormationHeroIcon source = dragged.GetComponents<ArenaChampionFormationHeroIcon>().FirstOrDefault();
				if (source != null)
				{
					onDrop?.Invoke(source, this);
				}
			};
		}

		/// <summary>Shows the hero; none empties the slot.</summary>
		public void Init(HeroInfo hero = null)
		{
			heroInfo = hero;
			GetComponent<UILabel>().text = hero != null ? LangDefined.GetText("hero_" + hero.unitId) + " Lv" + hero.level : "";
		}
	}
}
