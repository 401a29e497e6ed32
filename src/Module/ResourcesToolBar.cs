namespace Dalnoro.Module
{
	using Dalnoro.App.Property;
	using Dalnoro.App.UI;
	using Dalnoro.Enums;
	using Dalnoro.Hotfix;
	using UnityEngine;

	/// <summary>
	/// The resource bar widget: under its info's parent, an entry an item ("0", "1"...) with the
	/// item's icon and count, and an "AddButton" when the entry has an action for it.
	/// </summary>
	public class ResourcesToolBar : IGameHotFixPanelInterface
	{
		ResourcesToolBarInfo _info;

		public override void Init(object obj = null, bool isResume = false)
		{
			ResourcesToolBarInfo info = _info = (ResourcesToolBarInfo)obj;
			transform.SetParent(info.parent.transform, false);
			for (int i = 0; i < info.infoList.Count; i++)
			{
				Transform entry = transform.Find(i.ToString());
				if (entry == null)
				{
					entry = Object.Instantiate(Resources.Load<GameObject>("UI/ResourcesToolBarItem"), transform).transform;
					entry.name = i.ToString();
				}
				ResourcesToolBarItemInfo item = info.infoList[i];
				CommonIcon icon = entry.Find("Icon").GetComponent<CommonIcon>();
				UIUtil.UpdateIconShow(icon, item.itemId, (byte)AwardType.Item, ItemManager.GetItemCount(item.itemId), false, null);
				GameObject add = entry.Find("AddButton").gameObject;
				add.SetActive(item.addButtonBack != null);
				UIEventListener.Get(add).onClick = go => item.addButtonBack(item.itemId);
				entry.gameObject.SetActive(true);
			}
			for (int i = info.infoList.Count; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.SetActive(false);
			}
		}

		public override void Awake() { }
		public override void Start() { }
		// While shown, the counts follow the items'.
		public override void OnEnable() { ItemManager.OnCountChange += OnCountChange; }
		public override void OnDisable() { ItemManager.OnCountChange -= OnCountChange; }

		void OnCountChange(uint id, long count)
		{
			if (_info != null && _info.infoList.Exists(i => i.itemId == id))
			{
				Init(_info);
			}
		}

		public override void OnDestory() { }
		public override void OnClose(GameObject button = null) { }
	}
}
