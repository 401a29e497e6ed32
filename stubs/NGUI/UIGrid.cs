// Stand-in for NGUI's UIGrid: places its children in cells, row by row.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// Cells a line before wrapping; 0 never wraps.
	public int maxPerLine;
	/// Set to reposition on the next Update.
	public bool repositionNow;
	public Comparison<Transform> onCustomSort;

	/// The children that are placed: the active ones, sorted by onCustomSort when set.
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
			{
				list.Add(child);
			}
		}
		if (onCustomSort != null)
		{
			list = list.OrderBy(t => t, Comparer<Transform>.Create(onCustomSort)).ToList();
		}
		return list;
	}

	/// Places the children cell by cell and puts them in that order in the transform.
	public void Reposition()
	{
		repositionNow = false;
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++)
		{
			Transform t = list[i];
			t.SetSiblingIndex(i);
			int along = maxPerLine > 0 ? i % maxPerLine : i;
			int across = maxPerLine > 0 ? i / maxPerLine : 0;
			float z = t.localPosition.z;
			t.localPosition = new Vector3(along * cellWidth, -across * cellHeight, z);
		}
	}

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			Reposition();
		}
	}
}
