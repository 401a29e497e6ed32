/*
 * Fills one row of the activity shop from an ActivityShopItemInfo. Awake caches the row's labels,
 * icon and sold-out mark, and gets the hosted buy row (adding its host if needed); Init must come
 * after, because it writes through those cached children. Init then hands the same info to the buy
 * row, inside the "info" entry of a record, and calls its RefreshUI.
 */
namespace Dalnoro.App.UI
{
	using System.Collections.Generic;
	using Dalnoro.App.Activity;
	using Dalnoro.App.Util;
	using Dalnoro.Defined;
	using Dalnoro.UI;
	using UnityEngine;

	/// <summary>A row of an ActivityShopScrollView: the offer's name, what it gives, its price, what is left of its limit, and its BuyButton.</summary>
	public class ActivityShopItem : MonoBehaviour
	{
		UILabel _nameLabel;
		ItemIconLoad _icon;
		UILabel _priceLabel;
		UILabel _timesLabel;
		GameObject _purchased;
		// The buy, with the same calls and checks as the other shops' rows.
		Dalnoro.Module.ActivityOutShopItem _buy;

		void Awake()
		{
			_nameLabel = transform.Find("NameLabel").GetComponent<UILabel>();
			_icon = transform.Find("Icon").gameObject.AddComponent<ItemIconLoad>();
			_priceLabel = transform.Find("PriceLabel").GetComponent<UILabel>();
			_timesLabel = transform.Find("TimesLabel").GetComponent<UILabel>();
			_purchased = transform.Find("Purchased").gameObject;
			_buy = transform.GetOrAddHotfixItemComponent<Dalnoro.Module.ActivityOutShopItem>();
		}

		public void Init(ActivityShopItemInfo info)
		{
			ActivityShopDefinition def = info.activityDef;
			AwardDefinition award = AwardDefined.GetInstance().GetAwardDefinition(def.awardId);
			_nameLabel.text = def.des;
			// The icon uses the award's first reward when the offer has an award definition.
			// Otherwise it uses the first entry of getList, or id 0 when that list is empty.
			_icon.Init(award != null ? award.reward[0].id : def.getList.list.Count > 0 ? def.getList.list[0].id : 0);
			// An offer with an award shows the pay price converted for the channel's country code.
			// Otherwise it shows the first cost's count, or the text table's free label when there
			// is no cost.
			_priceLabel.text = award != null ? PayDefined.GetInstance().GetPayConvertShow(Dalnoro.Channel.ChannelManager.GetCountryCode(), PayDefined.GetInstance().GetPayDefinitionByAwardId(def.awardId))
				: def.costList.list.Count > 0 ? def.costList.list[0].count.ToString() : LangDefined.GetText("免费");
			bool isLimit;
			// The remaining-times label is shown only when isLimit comes back true. Its text is
			// set either way.
			int left = ActivityManager.GetAwardLeftTimes(info.activityInfo, def, out isLimit);
			_timesLabel.gameObject.SetActive(isLimit);
			_timesLabel.text = string.Format(LangDefined.GetText("限购:[afff00]{0}[-]"), left);
			_purchased.SetActive(info.sortFlag);
			_buy.Init(new HotfixCurrencyLoopBaseInfo { hotfixExtendedDict = new Dictionary<string, object> { { "info", info } } });
			_buy.RefreshUI();
		}
	}
}
