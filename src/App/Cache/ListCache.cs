namespace Dalnoro.App.Cache
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>The components a list shows; OnDisable puts them all away and empties the list.</summary>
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
			_items.Clear();
		}
	}
}
