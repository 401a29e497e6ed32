namespace Dalnoro.App.UI
{
	using System.Collections.Generic;
	using Dalnoro.Hotfix;
	using UnityEngine;

	/// <summary>
	/// A list of rows under its "Grid": one row a record, made from the prefab and kept for reuse, each
	/// hosting the hotfix class named after the prefab, which gets Init(record) then RefreshUI().
	/// Rows are named by their index.
	/// </summary>
	public class HotfixCurrencyLoopScrollView : MonoBehaviour
	{
		GameObject _prefab;
		ArrangeDirection _direction;
		float _cellWidth;
		float _cellHeight;
		float _space;
		int _perLine = 1;
		readonly List<IGameHotFixLoopItemInterface> _rows = new List<IGameHotFixLoopItemInterface>();

		/// <summary>The row prefab, the way the lines run, the cell size, the space between cells and the rows a line; the rows do not wrap round (isLoop is false wherever it is called).</summary>
		public void ConfigScrollView(GameObject prefab, ArrangeDirection direction, float cellWidth, float cellHeight, float space, int perLine, bool isLoop = false)
		{
			_prefab = prefab;
			_direction = direction;
			_cellWidth = cellWidth;
			_cellHeight = cellHeight;
			_space = space;
			_perLine = perLine;
		}

		public void Init(List<HotfixCurrencyLoopBaseInfo> infos)
		{
			Transform grid = transform.Find("Grid") ?? transform;
			// The rows are placed here, so the grid's own layout is switched off.
			foreach (UIGrid layout in grid.gameObject.GetComponents<UIGrid>())
			{
				layout.enabled = false;
			}
			for (int i = 0; i < infos.Count; i++)
			{
				if (i == _rows.Count)
				{
					GameObject go = NGUITools.AddChild(grid.gameObject, _prefab);
					go.name = i.ToString();
					HotfixItem host = go.AddComponent<HotfixItem>();
					host.InitWithHotfixName(_prefab.name);
					_rows.Add(host.panel as IGameHotFixLoopItemInterface);
				}
				IGameHotFixLoopItemInterface row = _rows[i];
				Place(row.transform, i);
				row.gameObject.SetActive(true);
				row.Init(infos[i]);
				row.RefreshUI();
			}
			for (int i = infos.Count; i < _rows.Count; i++)
			{
				_rows[i].gameObject.SetActive(false);
			}
		}

		/// <summary>The row prefab.</summary>
		protected GameObject prefab
		{
			get { return _prefab; }
		}

		/// <summary>Puts the i-th row in its cell.</summary>
		protected void Place(Transform row, int i)
		{
			int line = i / _perLine;
			int place = i % _perLine;
			row.localPosition = _direction == ArrangeDirection.Horizontal
				? new Vector3(line * (_cellWidth + _space), -place * (_cellHeight + _space), 0)
				: new Vector3(place * (_cellWidth + _space), -line * (_cellHeight + _space), 0);
		}

		/// <summary>Whether only the first immediatelyNum rows are filled at once on Init (here every row is; ActivityShopScrollView fills the others one a frame).</summary>
		public bool isImmediately;
		public int immediatelyNum;
	}
}
