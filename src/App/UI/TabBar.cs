namespace Dalnoro.App.UI
{
	using System;
	using UnityEngine;

	/// <summary>A row of tabs, one of them selected.</summary>
	public class TabBar : MonoBehaviour
	{
		int _selectIndex;

		/// <summary>The number of tabs, "Tab0" on, set on the prefab.</summary>
		public int tabCount = 3;

		/// <summary>Raised with the index whenever a tab is selected.</summary>
		public event Action<int> OnSelectChanged;

		/// <summary>The selected tab's index; setting it raises OnSelectChanged.</summary>
		public int SelectIndex
		{
			get { return _selectIndex; }
			set
			{
				_selectIndex = value;
				OnSelectChanged?.Invoke(value);
			}
		}

		/// <summary>Makes a tap on each tab select it, and selects the tab of that index.</summary>
		public void Initialize(int index)
		{
			for (int i = 0; i < tabCount; i++)
			{
				int tab = i;
				UIEventListener.Get(transform.Find("Tab" + i).gameObject).onClick = go => SelectIndex = tab;
			}
			SelectIndex = index;
		}
	}
}
