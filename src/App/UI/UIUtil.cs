namespace Dalnoro.App.UI
{
	using Dalnoro.Defined;
	using Dalnoro.Enums;
	using Dalnoro.Hotfix;
	using UnityEngine;

	public static class UIUtil
	{
		/// <summary>
		/// Shows the award (an item: its icon, the count unless hideNum) on the icon; the trigger on
		/// tipsTarget opens the item's tips ("ItemTipsPanel").
		/// </summary>
		public static void UpdateIconShow(CommonIcon icon, uint id, byte awardType, long count, bool hideNum, GameObject tipsTarget, TipsTriggerType type = TipsTriggerType.CLICK)
		{
			ItemDefinition def = awardType == (byte)AwardType.Item ? ItemDefined.GetInstance().GetItemDefinition(id) : null;
			icon.Show(def != null ? def.icon : "", hideNum ? "" : count.ToString());
			if (tipsTarget != null && type == TipsTriggerType.CLICK)
			{
				UIEventListener.Get(tipsTarget).onClick = go => UIManager.ShowModule("ItemTipsPanel", def);
			}
			else if (tipsTarget != null && type == TipsTriggerType.Press)
			{
				UIEventListener.Get(tipsTarget).onPress = (go, pressed) =>
				{
					if (pressed)
					{
						UIManager.ShowModule("ItemTipsPanel", def);
					}
				};
			}
		}

		/// <summary>The same, on an icon of that look (CommonIcon's ICON_TYPE_…), which this plain icon draws alike.</summary>
		public static void UpdateIconShow(CommonIcon icon, uint id, byte awardType, long count, bool hideNum, GameObject tipsTarget, TipsTriggerType type, int iconType)
		{
			UpdateIconShow(icon, id, awardType, count, hideNum, tipsTarget, type);
		}

		/// <summary>Sets the panel's draw order above its parent's (UIPanel.addOrder).</summary>
		public static void UpdatePanelOrder(UIPanel panel, int addOrder)
		{
			panel.addOrder = addOrder;
		}

		/// <summary>UpdateIconShow with the corner the tips open at (the tips panel takes no corner here).</summary>
		public static void UpdateIconShow(CommonIcon icon, uint id, byte awardType, long count, bool hideNum, GameObject tipsTarget, TipsTriggerType type, CommonIcon.OpenMode openMode)
		{
			UpdateIconShow(icon, id, awardType, count, hideNum, tipsTarget, type);
		}

		/// <summary>Shows the award on the icon, with its count when showNum, and its tips on a click when showTips.</summary>
		public static void UpdateIcon(CommonIcon icon, uint id, byte awardType, long count, bool showNum, bool showTips)
		{
			UpdateIconShow(icon, id, awardType, count, !showNum, showTips ? icon.gameObject : null);
		}
	}
}
