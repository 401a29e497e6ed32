namespace Dalnoro.App.UI
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>A row of tabs, one of them selected.</summary>
	public class TabBar : MonoBehaviour
	{
		int _selectIndex;

		/// <summary>The tabs that Initialize found, in order.</summary>
		public readonly List<TabButton> items = new List<TabButton>();

		/// <summary>The number of tabs, set on the prefab.</summary>
		public int tabCount = 3;

		/// <summary>Raised with the index when another tab is selected.</summary>
		public event Action<int> OnSelectChanged;

		/// <summary>The selected tab's index (-1: none); a change shows the tab selected and raises OnSelectChanged.</summary>
		public int SelectIndex
		{
			get { return _selectIndex; }
			set
			{
				if (value == _selectIndex)
				{
					return;
				}
				_selectIndex = value;
				for (int i = 0; i < items.Count; i++)
				{
					items[i].normalTarget.gameObject.SetActive(i != value);
					items[i].selectTarget.gameObject.SetActive(i == value);
				}
				OnSelectChanged?.Invoke(value);
			}
		}

		/// <summary>Takes the tabs named itemName0, itemName1..., each with its "NormalSprite" and "SelectSprite"; a click on one selects it. None is selected yet.</summary>
		public void Initialize(string itemName)
		{
			for (int i = 0; i < tabCount; i++)
			{
				Transform tab = transform.Find(itemName + i);
				int index = i;
				items.Add(new TabButton { target = tab, normalTarget = tab.Find("NormalSprite"), selectTarget = tab.Find("SelectSprite") });
				UIEventListener.Get(tab).onClick = go => SelectIndex = index;
			}
			_selectIndex = -1;
		}

		/// <summary>Takes the tabs "Tab0", "Tab1"... and selects the tab of that index.</summary>
		public void Initialize(int index)
		{
			Initialize("Tab");
			SelectIndex = index;
		}

		/// <summary>A tab: its object, and its looks when not selected and when selected.</summary>
		public class TabButton
		{
			public Transform target;
			public Transform normalTarget;
			public Transform selectTarget;
		}
	}
}
