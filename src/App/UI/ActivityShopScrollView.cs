namespace Dalnoro.App.UI
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// A list of shop rows under its "Grid": one ActivityShopItem a record, made from the prefab and kept
	/// for reuse, named by index. With isImmediately the first immediatelyNum rows are filled at once,
	/// the others one a frame.
	/// </summary>
	public class ActivityShopScrollView : HotfixCurrencyLoopScrollView
	{
		List<ActivityShopItemInfo> _infos = new List<ActivityShopItemInfo>();
		int _filled;
		readonly List<ActivityShopItem> _rows = new List<ActivityShopItem>();

		public void Init(List<ActivityShopItemInfo> infos)
		{
			_infos = infos;
			_filled = 0;
			for (int i = infos.Count; i < _rows.Count; i++)
			{
				_rows[i].gameObject.SetActive(false);
			}
			while (_filled < infos.Count && (!isImmediately || _filled < immediatelyNum))
			{
				Fill();
			}
		}

		void Update()
		{
			if (_filled < _infos.Count)
			{
				Fill();
			}
		}

		// Shows the next record in its row.
		void Fill()
		{
			int i = _filled++;
			if (i == _rows.Count)
			{
				GameObject go = NGUITools.AddChild((transform.Find("Grid") ?? transform).gameObject, prefab);
				go.name = i.ToString();
				_rows.Add(go.AddComponent<ActivityShopItem>());
			}
			Place(_rows[i].transform, i);
			_rows[i].gameObject.SetActive(true);
			_rows[i].Init(_infos[i]);
		}
	}
}
