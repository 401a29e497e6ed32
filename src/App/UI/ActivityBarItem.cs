namespace Dalnoro.App.UI
{
	using System;
	using Dalnoro.App.Property;
	using Dalnoro.UI;
	using UnityEngine;

	/// <summary>An entry of an activity's title bar: an item's icon and the player's count of it, and an add button that runs the callback (hidden without one).</summary>
	public class ActivityBarItem : MonoBehaviour
	{
		/// <summary>The offer the add button buys, handed back with the callback.</summary>
		public object def;

		uint _id;
		Action<ActivityBarItem> _onAdd;
		ItemIconLoad _icon;
		UILabel _numLabel;
		GameObject _addButton;

		void Awake()
		{
			_icon = transform.Find("Icon").gameObject.AddComponent<ItemIconLoad>();
			_numLabel = transform.Find("NumLabel").GetComponent<UILabel>();
			_addButton = transform.Find("AddButton").gameObject;
			UIEventListener.Get(_addButton).onClick = go => _onAdd(this);
		}

		void OnEnable()
		{
			ItemManager.OnCountChange += OnCountChange;
		}

		void OnDisable()
		{
			ItemManager.OnCountChange -= OnCountChange;
		}

		public void Init(byte type, uint id, Action<ActivityBarItem> onAdd = null, object def = null, bool hideAddButton = false)
		{
			_id = id;
			_onAdd = onAdd;
			this.def = def;
			_icon.Init(id);
			_numLabel.text = ItemManager.GetItemCount(id).ToString();
			_addButton.SetActive(onAdd != null && !hideAddButton);
		}

		void OnCountChange(uint id, long count)
		{
			if (id == _id)
			{
				_numLabel.text = count.ToString();
			}
		}
	}
}
