namespace Dalnoro.App.Cache
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>The components a list shows, kept for reuse; OnDisable puts them all away.</summary>
	public class ListCache<T> where T : Component
	{
		readonly List<T> _items = new List<T>();
		readonly Action<T> _onDisable;

		/// <summary>onDisable puts an item away; null hides its object.</summary>
		public ListCache(Action<T> onDisable = null)
		{
			_onDisable = onDisable;
		}

		public int Count
		{
			get { return _items.Count; }
		}

		public T this[int index]
		{
			get { return _items[index]; }
		}

		public void Add(T item)
		{
			_items.Add(item);
		}

		public List<T> GetList()
		{
			return _items;
		}

		public void OnDisable()
		{
			foreach (T item in _items)
			{
				if (_onDisable != null)
				{
					_onDisable(item);
				}
				else if (item != null)
				{
					item.gameObject.SetActive(false);
				}
			}
		}
	}
}
