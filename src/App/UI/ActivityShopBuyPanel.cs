namespace Dalnoro.App.UI
{
	using Dalnoro.App.Activity;
	using Dalnoro.App.Property;
	using Dalnoro.Defined;
	using Dalnoro.Hotfix;
	using Dalnoro.UI;
	using UnityEngine;

	/// <summary>The buy-count panel: what is bought and its cost, the count (from 1, up to the limit) with AddButton and SubButton, and ConfirmButton, which closes it and hands the count back.</summary>
	public class ActivityShopBuyPanel : MonoBehaviour
	{
		ActivityShopBuyInfo _info;
		int _num;
		UILabel _numLabel;
		UILabel _costLabel;

		void Awake()
		{
			_numLabel = transform.Find("NumLabel").GetComponent<UILabel>();
			_costLabel = transform.Find("CostLabel").GetComponent<UILabel>();
			UIEventListener.Get(transform.Find("AddButton").gameObject).onClick = go => SetNum(_num + 1);
			UIEventListener.Get(transform.Find("SubButton").gameObject).onClick = go => SetNum(_num - 1);
			UIEventListener.Get(transform.Find("ConfirmButton").gameObject).onClick = OnConfirm;
		}

		public void Init(object data, bool isResume)
		{
			_info = (ActivityShopBuyInfo)data;
			transform.Find("Icon").gameObject.AddComponent<ItemIconLoad>().Init(_info.get.id);
			transform.Find("CostIcon").gameObject.AddComponent<ItemIconLoad>().Init(_info.cost.id);
			SetNum(1);
		}

		void SetNum(int num)
		{
			_num = Mathf.Clamp(num, 1, _info.limit ?? int.MaxValue);
			_numLabel.text = _num.ToString();
			_costLabel.text = (_info.cost.count * _num).ToString();
		}

		void OnConfirm(GameObject go)
		{
			UIManager.HideModule(GetType().Name);
			// Too few items to pay: where to get them, as the shops do; nothing is claimed.
			if (_info.cost.count * _num > ItemManager.GetItemCount(_info.cost.id))
			{
				ItemDefinition item = ItemDefined.GetInstance().GetItemDefinition(_info.cost.id);
				if (!CostManager.ShowGetPanel(_info.cost.id) && item != null)
				{
					UIManager.ShowModule("GetWayPanel", new object[] { item, false, false });
				}
				return;
			}
			_info.CallBack(_num);
		}
	}
}
