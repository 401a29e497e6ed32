/*
 * Shows one entry of an activity zone shop in a looping scroll list: its name, the purchase limit,
 * the reward icons and a buy button that shows a money price, an item cost or free. Init takes the
 * entry's ActivityShopItemInfo from the loop data, and RefreshUI draws it. A click branches three
 * ways. A money purchase sends a join request and waits, and OnJoinActivity then passes the award
 * id to the payment channel. An item purchase asks for confirmation before the award request. A
 * free entry requests the award at once. The award event, join error and push events update the
 * limit display or clear the waiting state.
 */
using System;
using Qingame.Event;
using Qingame.Utils;
using UnityEngine;
using Dalnoro.Hotfix;
using Dalnoro.App.UI;
using Dalnoro.Mount;
using Dalnoro.Sproto;
using Dalnoro.App.User;
using System.Collections.Generic;
using Dalnoro.Defined;
using Dalnoro.Enums;
using Dalnoro.App.Util;
using Dalnoro.App.Cache;
using Dalnoro.App.Property;
using Dalnoro.Channel;
using Dalnoro.App.Activity;

namespace Dalnoro.Module
{
    public class ActivityZoneShopItem : IGameHotFixLoopItemInterface
    {
        private UILabel _limitLabel;
        private UIGrid _iconGrid;
        private UIScrollView _uiSv;
        private ListCache<CommonIcon> _iconList;
        private ActivityCostShow _butButton; //花费的价格
        private DateTime _lastClickTime; //点击商品的时间,用于验证支付的有效性

        /// <summary>
        /// A payment counts as pending only while _isWaitPay is true and _lastClickTime is not
        /// MinValue. The flag itself is cleared only by Init or by a join error.
        /// </summary>
        private bool _isWaitPay;
        private GameObject _allBuyed;
        private UILabel _nameLabel;

        /// <summary>
        /// Taken from the "info" entry of the loop data. When the entry is missing, Info keeps
        /// whatever it held before, and RefreshUI draws nothing while it is null.
        /// </summary>
        private ActivityShopItemInfo Info;
        private HotfixCurrencyLoopBaseInfo _baseInfo;
        
        public override void Awake()
        {
            Transform t = gameObject.transform;
            _limitLabel = t.Find("TimesLabel").GetComponent<UILabel>();
            _uiSv = t.Find("ScrollView").GetComponent<UIScrollView>();
            _iconGrid = _uiSv.transform.Find("Grid").GetComponent<UIGrid>();
            _iconList = new ListCache<CommonIcon>();
            _allBuyed = t.Find("Purchased").gameObject;
            // The name label is optional; RefreshUI checks it for null before writing to it.
            _nameLabel = t.Find("NameLabel")?.GetComponent<UILabel>();
            
            UIPanel myPanel = _uiSv.GetComponent<UIPanel>();
            UIPanel parentPanel = gameObject.GetComponentInParent<UIPanel>();
            if (parentPanel != null)
            {
                // Puts the nested scroll view panel one step above the enclosing panel in depth,
                // sorting order and add order, so the clipped icons draw over the item's parent
                // panel.
                myPanel.depth = parentPanel.depth + 1;
                myPanel.sortingOrder = parentPanel.sortingOrder + 1;
                myPanel.addOrder = parentPanel.addOrder + 1;
            }
        }

        public override void Init(object obj)
        {
            _baseInfo = obj as HotfixCurrencyLoopBaseInfo;
            // Every later method reads Info.activityDef, so the entry under "info" has to be an
            // ActivityShopItemInfo.
            if (_baseInfo.hotfixExtendedDict != null && _baseInfo.hotfixExtendedDict.TryGetValue("info", out var info))
            {
                Info = info as ActivityShopItemInfo;
            }
            
            if (_butButton == null)
            {
                // The buy button component is created only once per item. Removing the click
                // handler before adding it keeps a single subscription even when this runs after
                // OnEnable has already subscribed.
                _butButton = HotfixUIUtil.GetOrAddHotfixItemComponent<ActivityCostShow>(gameObject.transform.Find("BuyButton"));
                UIEventListener.Get(_butButton.gameObject).onClick -= OnItemClick;
                UIEventListener.Get(_butButton.gameObject).onClick += OnItemClick;
            }
            // Each Init clears any pending payment, so a new entry never inherits a wait state
            // left by the last one.
            _isWaitPay = false;
            _lastClickTime = DateTime.MinValue;
        }

        public override void OnDestory()
        {
            
        }

        public override void OnDisable()
        {
            ActivityManager.OnGetActivityAwardEvent -= OnGetActivityAwardEvent;
            if (_butButton != null)
            {
                UIEventListener.Get(_butButton.gameObject).onClick -= OnItemClick;
            }
            ActivityManager.OnJoinActivityEvent -= OnJoinActivity;
            ActivityManager.OnJionActivityErrorEvent -= OnJoinError;
            ActivityManager.OnServicePushActivityChange -= OnActivityPushChange;
            _iconList.OnDisable();
        }

        public override void OnEnable()
        {
            // These subscriptions mirror the removals in OnDisable one for one. The button handler
            // is removed first so enabling twice cannot stack it.
            ActivityManager.OnGetActivityAwardEvent += OnGetActivityAwardEvent;
            if (_butButton != null)
            {
                UIEventListener.Get(_butButton.gameObject).onClick -= OnItemClick;
                UIEventListener.Get(_butButton.gameObject).onClick += OnItemClick;
            }
            ActivityManager.OnJoinActivityEvent += OnJoinActivity;
            ActivityManager.OnJionActivityErrorEvent += OnJoinError;
            ActivityManager.OnServicePushActivityChange += OnActivityPushChange;
        }

        public override void OnItemSelected(bool flag)
        {
            
        }

        public override void PlayStartTween(float delay, float time)
        {
            
        }

        public override void RefreshUI()
        {
            // RefreshLimit runs before RefreshList and decides whether the buy button or the
            // purchased mark is shown. It also sets the price.
            if (Info != null)
            {
                if (_nameLabel != null)
                {
                    _nameLabel.text = Info.activityDef.des;
                }
                
                RefreshLimit();
                RefreshList();
            }
        }

        private void RefreshPrice()
        {
            // The price shown matches the branches in OnItemClick: an award definition with a pay
            // definition means a money price, then the first cost item, then free.
            AwardDefinition awardDef = AwardDefined.GetInstance().GetAwardDefinition(Info.activityDef.awardId);
            if (awardDef != null && PayDefined.GetInstance().GetPayDefinitionByAwardId(Info.activityDef.awardId) != null)
            {
                _butButton.Init(awardDef);
            }
            else
            {
                List<AwardInfoDefinition> costList = Info.activityDef.costList.list;
                if (costList.Count > 0)
                {
                    AwardInfoDefinition itemAward = costList[0];
                    _butButton.InitItemCost(itemAward);
                }
                else
                {
                    _butButton.InitFree();
                }
            }
        }

        /// <summary>
        /// 刷新限购
        /// </summary>
        private void RefreshLimit()
        {
            bool hasLimit;
            // GetAwardLeftTimes returns the remaining purchases and reports through hasLimit
            // whether a cap applies. With a cap and 0 left, the purchased mark replaces the
            // button. With 2 left, the label shows 2 and the button shows its price. Without a
            // cap, the label and the mark are hidden.
            int left = ActivityManager.GetAwardLeftTimes(Info.activityInfo, Info.activityDef, out hasLimit);
            if (hasLimit)
            {
                _limitLabel.gameObject.SetActive(true);
                _limitLabel.text = string.Format(LangDefined.GetText("限购:[afff00]{0}[-]"), left.ToString());
                if (left <= 0)
                {
                    _allBuyed.SetActive(true);
                    _butButton.gameObject.SetActive(false);
                }
                else
                {
                    _allBuyed.SetActive(false);
                    _butButton.gameObject.SetActive(true);
                    // The price is refreshed only on the paths that leave the button visible.
                    RefreshPrice();
                }
            }
            else
            {
                _limitLabel.gameObject.SetActive(false);
                _allBuyed.SetActive(false);
                _butButton.gameObject.SetActive(true);
                RefreshPrice();
            }
        }

        private void OnItemClick(GameObject go)
        {
            // After this null check the gates run in order: the activity must be open, the
            // purchase cap must not be used up and the VIP level must be high enough. Each failed
            // gate shows a tip and stops.
            if (Info.activityDef == null)
            {
                return;
            }
            // 验证活动领取条件
            if (ActivityManager.GetActivityOpenState(Info.activityInfo) != ActivityState.ACTIVITY_OPEN)
            {
                UIManager.ShowFloatTips(LangDefined.GetText("活动已结束"));
                return;
            }

            if (ActivityManager.IsGetAwardOver(Info.activityInfo, Info.activityDef))
            {
                UIManager.ShowFloatTips(LangDefined.GetText("兑换次数已上限"));
                return;
            }

            if (Info.activityDef.vipLimit > UserManager.vipLevel)
            {
                UIManager.ShowFloatTips(LangDefined.GetText("Vip等级不足,无法购买"));
                return;
            }
            uint payId = Info.activityDef.awardId;
            // A nonzero award id with a pay definition marks a money purchase; anything else is
            // paid with the first cost item or is free, matching RefreshPrice.
            if (payId > 0 && PayDefined.GetInstance().GetPayDefinitionByAwardId(payId) != null)
            {
                // A tap while its join is unanswered sends no other.
                if (_isWaitPay && _lastClickTime != DateTime.MinValue)
                {
                    return;
                }
                // The time stamp and the flag together mark this item as waiting for the join
                // answer that OnJoinActivity handles.
                _lastClickTime = DateTime.Now;
                _isWaitPay = true;
                // This only joins the activity. The actual payment is sent from OnJoinActivity
                // once the matching join event arrives.
                ActivityManager.ReqJoinActivity(Info.activityDef.id, Info.activityDef.subId, null, 1);
            }
            else
            {
                List<AwardInfoDefinition> costList = Info.activityDef.costList.list;
                if (costList != null && costList.Count > 0)
                {
                    AwardInfoDefinition itemAward = costList[0];
                    // When the player holds fewer than the cost count (needs 5, has 3), the get
                    // panel is tried first. If that shows nothing, the GetWayPanel for the item is
                    // opened instead, provided the item has a definition.
                    if (itemAward.count > ItemManager.GetItemCount(itemAward.id))
                    {
                        if (!CostManager.ShowGetPanel(itemAward.id))
                        {
                            ItemDefinition itemDef = ItemDefined.GetInstance().GetItemDefinition(itemAward.id);
                            if (itemDef != null)
                            {
                                UIManager.ShowModule("GetWayPanel", new object[] { itemDef, false, false });
                            }
                        }
                    }
                    else
                    {
                        // The award request is sent only from the confirm callback, so cancelling
                        // the dialog spends nothing.
                        UIManager.ShowAlert("DefaultConfirmAlertPanel",
                            string.Format(LangDefined.GetText("是否消耗{0}，购买该物品"), ItemDefined.GetInstance().GetItemName(itemAward.id)),
                            (obj) =>
                            {
                                ActivityManager.ReqGetActivityAward(Info.activityDef.id, Info.activityDef.subId);
                            });
                    }
                }
                else
                {
                    // With no cost item the entry is free and is requested directly, without a
                    // dialog.
                    ActivityManager.ReqGetActivityAward(Info.activityDef.id, Info.activityDef.subId);
                }
            }
        }
        
        private void OnGetActivityAwardEvent(uint id,uint subId,string type)
        {
            // Both id and subId must match, so an award for another entry of the same activity
            // leaves this item unchanged.
            if (Info != null && Info.activityDef.id == id && Info.activityDef.subId == subId)
            {
                RefreshLimit();
            }
            
        }
        

        /// <summary>
        /// A money entry (awardId &gt; 0) shows the rewards of its award definition; any other
        /// entry shows its own get list. Item rewards with no definition or in section 34 are
        /// skipped. poolCount counts the icons actually shown, so with 4 rewards, 1 skipped and 5
        /// cached icons, icons 0 to 2 are filled and 3 to 4 are hidden.
        /// </summary>
        private void RefreshList()
        {
            List<AwardInfoDefinition> awardList = null;
            if (Info.activityDef.awardId > 0)
            {
                AwardDefinition awardDef = AwardDefined.GetInstance().GetAwardDefinition(Info.activityDef.awardId);
                if (awardDef != null)
                {
                    awardList = awardDef.reward;
                }
            }
            else
            {
                awardList = Info.activityDef.getList.list;
            }

            if (awardList != null)
            {
                int poolCount = 0;
                for (int i = 0; i < awardList.Count; i++)
                {
                    AwardInfoDefinition pair = awardList[i];
                    if (pair.type == (int) EAwardType.Eitem)
                    {
                        ItemDefinition itemDef = ItemDefined.GetInstance().GetItemDefinition(pair.id);
                        if (itemDef == null || itemDef.section == (uint)EItemSection.SECTION_34)
                        {
                            //扭蛋协议不需要
                            continue;
                        }
                    }

                    CommonIcon commonItem;
                    // Icons are reused by shown position, not by reward index, so a skipped reward
                    // leaves no gap in the grid.
                    if (poolCount < _iconList.Count)
                    {
                        commonItem = _iconList[poolCount];
                    }
                    else
                    {
                        commonItem = GameObjectPoolManager.iconCache.AddComponent(this._iconGrid.gameObject);
                        _iconList.Add(commonItem);
                    }

                    // TwoDragScrollView is added only once per pooled icon, because pooled icons
                    // are reused across refreshes.
                    if (commonItem.GetComponent<TwoDragScrollView>() == null)
                    {
                        commonItem.AddComponent<TwoDragScrollView>();
                    }
                    commonItem.gameObject.SetActive(true);
                    commonItem.SetSize(90, 90, false);
                    UIUtil.UpdateIconShow(commonItem, pair.id, pair.type, pair.count, false,
                        commonItem.gameObject, TipsTriggerType.CLICK);
                    #region 集合和代币类型的道具需要特殊处理
                    commonItem.SetGetNum(pair.count);

                    #endregion
                    poolCount++;
                }

                var activeList = _iconList.GetList();
                // Pooled icons past the last shown one are hidden rather than removed, so they
                // stay available for later refreshes.
                for (int i = poolCount; i < activeList.Count; i++)
                {
                    CommonIcon commonItem = activeList[i];
                    if (commonItem != null && commonItem.gameObject != null)
                    {
                        commonItem.gameObject.SetActive(false);
                    }
                }
                this._iconGrid.Reposition();
                _uiSv.ResetPosition();
            }
            else
            {
                // With no reward list, the icon cache's OnDisable is called and the grid is not
                // repositioned.
                _iconList.OnDisable();
            }
        }

        private void OnJoinActivity(uint id, uint subId, string type, int? param)
        {
            // Only this item's own pending payment goes on to the channel, once: the click time is
            // cleared; join events for other bundles, without a wait state or answered are ignored.
            if (_isWaitPay && _lastClickTime != DateTime.MinValue && Info.activityDef.id == id && Info.activityDef.subId == subId)
            {
                _lastClickTime = DateTime.MinValue;
                uint awardId = Info.activityDef.awardId;
                if (awardId > 0)
                {
                    // The payment channel is given the award id, the same id that OnItemClick used
                    // to find the pay definition.
                    ChannelManager.PaySend(awardId);
                    return;
                }
            }
        }

        //报错后需要处理
        private void OnJoinError(uint id)
        {
            // Only the activity id is compared, so every item of this activity that is waiting on
            // a payment clears its wait state and shows the tip.
            if (_isWaitPay && Info.activityDef.id == id)
            {
                UIManager.ShowFloatTips(LangDefined.GetText("无法继续购买"));
                _isWaitPay = false;
                _lastClickTime = DateTime.MinValue;
            }
        }

        private void OnActivityPushChange(uint id, bool flag)
        {
            // A push for this activity refreshes the limit only while this item still has its wait
            // flag set.
            if (_isWaitPay && Info.activityDef.id == id)
            {
                RefreshLimit();
            }
        }
        public override void Start()
        {
        }
    }
}
