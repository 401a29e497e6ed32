/*
 * Shows one shop entry of an activity shop. Init reads the entry's ActivityShopItemInfo from the
 * loop item's extended dictionary, and RefreshUI then draws the name, the remaining-purchase
 * limit, the price button and the reward icons. A click runs one of three paths: a paid entry
 * joins the activity and sends payment when the join answer arrives, an item-cost entry asks for
 * confirmation, and a free entry claims the award directly. Activity events subscribed in OnEnable
 * and removed in OnDisable refresh the limit after a claim or a push. _isWaitPay and
 * _lastClickTime carry the pending-payment state between the click and the join answer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dalnoro.App.Activity;
using Dalnoro.App.Cache;
using Dalnoro.App.Property;
using Dalnoro.App.UI;
using Dalnoro.App.UI.Effect;
using Dalnoro.App.Util;
using Dalnoro.App.User;
using Dalnoro.Channel;
using Dalnoro.Defined;
using Dalnoro.Enums;
using Dalnoro.Hotfix;
using Dalnoro.Mount;
using Dalnoro.Network;
using Dalnoro.Tools;

namespace Dalnoro.Module
{
    public class ActivityOutShopItem : IGameHotFixLoopItemInterface
    {
        private UILabel _limitLabel;
        private UIGrid _iconGrid;
        private UIScrollView _uiSv;
        private ListCache<CommonIcon> _iconList;
        private ActivityCostShow _butButton;
        private DateTime _lastClickTime;
        private bool _isWaitPay;
        private GameObject _allBuyed;
        private UILabel _nameLabel;

        private ActivityShopItemInfo Info;
        private HotfixCurrencyLoopBaseInfo _baseInfo;

        public override void Awake()
        {
            Transform tran = gameObject.transform;
            _limitLabel = tran.Find("TimesLabel").GetComponent<UILabel>();
            // The scroll view holding the reward icons gets its own UIPanel, which is placed later
            // in this method one step above the enclosing panel.
            _uiSv = tran.Find("ScrollView").GetComponent<UIScrollView>();

            _iconGrid = _uiSv.transform.Find("Grid").GetComponent<UIGrid>();
            _iconList = new ListCache<CommonIcon>(null);
            _allBuyed = tran.Find("Purchased").gameObject;
            // NameLabel is optional; when the child is missing, _nameLabel stays null and
            // RefreshUI skips the name.
            _nameLabel = tran.Find("NameLabel")==null?null:tran.Find("NameLabel").GetComponent<UILabel>();
            UIPanel panel = _uiSv.GetComponent<UIPanel>();
            UIPanel parent_panel = tran.GetComponentInParent<UIPanel>();
            if (parent_panel != null)
            {
                // Depth, sorting order and add order are each set one above the parent panel's, so
                // the icon scroll view draws above the item it sits in.
                panel.depth = parent_panel.depth + 1;
                panel.sortingOrder = parent_panel.sortingOrder + 1;
                panel.addOrder = parent_panel.addOrder + 1;
            }
        }

       

        public override void Init(object obj)
        {
            // If the dictionary has no "info" entry, Info keeps whatever value it held before this
            // call.
            _baseInfo = obj as HotfixCurrencyLoopBaseInfo;
            if (_baseInfo.hotfixExtendedDict != null && _baseInfo.hotfixExtendedDict.TryGetValue("info", out object v)) {
                Info = v as ActivityShopItemInfo;
            }
            // The button component is created and hooked only on the first Init; later Init calls
            // reuse it.
            if (_butButton == null)
            {
                _butButton = HotfixUIUtil.GetOrAddHotfixItemComponent<ActivityCostShow>(gameObject.transform.Find("BuyButton"));
                // Removing the handler before adding it keeps at most one OnItemClick
                // subscription, so one tap cannot fire the handler twice.
                UIEventListener.Get(_butButton.gameObject).onClick -= OnItemClick;
                UIEventListener.Get(_butButton.gameObject).onClick += OnItemClick;
            }
            // Each Init clears the pending-payment state, so a new entry starts with no unanswered
            // join.
            _isWaitPay = false;
            _lastClickTime = DateTime.MinValue;
        }

        public override void OnDestory()
        {
           
        }

        public override void OnDisable()
        {
            // Unsubscribing every activity event here stops a hidden item from refreshing or
            // paying; OnEnable adds them back.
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
            // Without Info there is nothing to draw, so the name, limit and icons keep their
            // previous state.
            if (Info != null)
            {
                if (_nameLabel!=null) {
                    _nameLabel.text = Info.activityDef.des;
                }
                RefreshLimit();
                RefreshList();
            }
        }

        /// <summary>
        /// The price source is chosen in order: an award definition with a pay definition means
        /// real-money payment, then the first item cost, otherwise the goods are free. Only
        /// costList[0] is shown; later costs are ignored.
        /// </summary>
        private void RefreshPrice()
        {
            var awardDef = Defined.AwardDefined.GetInstance().GetAwardDefinition(Info.activityDef.awardId);
            if (awardDef != null && PayDefined.GetInstance().GetPayDefinitionByAwardId(Info.activityDef.awardId) != null)
            {
                _butButton.Init(awardDef, "");
            }
            else
            {
                var costList = Info.activityDef.costList.list;
                if (costList.Count > 0)
                {
                    var cost = costList[0];
                    _butButton.InitItemCost(cost, "");
                }
                else
                {
                    _butButton.InitFree("");
                }
            }
        }

        /// <summary>
        /// Shows the remaining purchase count and decides whether the buy button or the Purchased
        /// marker is visible. For example, a limited entry with 0 left shows the count 0, shows
        /// Purchased, hides the button and does not refresh the price. With 2 left, or with no
        /// limit at all, the button is shown and its price is redrawn.
        /// </summary>
        private void RefreshLimit()
        {
            bool hasLimit = false;
            int leftTimes = ActivityManager.GetAwardLeftTimes(Info.activityInfo, Info.activityDef, out hasLimit);
            if (hasLimit)
            {
                _limitLabel.gameObject.SetActive(true);
                _limitLabel.text = string.Format(LangDefined.GetText("限购:[afff00]{0}[-]"), leftTimes.ToString());
                if (leftTimes <= 0)
                {
                    _allBuyed.SetActive(true);
                    _butButton.gameObject.SetActive(false);
                }
                else
                {
                    _allBuyed.SetActive(false);
                    _butButton.gameObject.SetActive(true);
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

        void OnItemClick(GameObject go)
        {
            // A click is refused in this order: a missing definition, then an activity that is not
            // Opening, then a used-up award count, then a VIP level below the entry's vipLimit.
            // Each refusal except the first shows a float tip.
            if (Info.activityDef == null)
            {
                return;
            }

            if (ActivityManager.GetActivityOpenState(Info.activityInfo) != ActivityOpenState.Opening)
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

            uint costAwardId = Info.activityDef.awardId;
            // An entry is paid only when its awardId is non-zero and it has a pay definition.
            // Otherwise the first item cost, if any, decides the path.
            if (costAwardId > 0 && PayDefined.GetInstance().GetPayDefinitionByAwardId(costAwardId) != null)
            {
                // _isWaitPay marks that this entry started the join, so join results from other
                // entries are not acted on here. A tap while its join is unanswered sends no other.
                if (_isWaitPay && _lastClickTime != DateTime.MinValue)
                {
                    return;
                }
                _lastClickTime = DateTime.Now;
                _isWaitPay = true;
                ActivityManager.ReqJoinActivity(Info.activityDef.id, Info.activityDef.subId, null, 1);
            }
            else
            {
                /// 不需要支付，直接兑换物品
                List<AwardInfoDefinition> costList = Info.activityDef.costList.list;
                if (costList != null && costList.Count > 0)
                {
                    AwardInfoDefinition cost = costList[0];
                    // If the owned count is too low, for example a cost of 5 against 3 owned, a
                    // way to get the item is shown instead of buying. CostManager's panel is tried
                    // first, and GetWayPanel opens only if that returns false and the item
                    // definition exists.
                    if (cost.count > ItemManager.GetItemCount(cost.id))
                    {
                        if (!CostManager.ShowGetPanel(cost.id))
                        {
                            ItemDefinition item = ItemDefined.GetInstance().GetItemDefinition(cost.id);
                            if (item != null)
                            {
                                UIManager.ShowModule("GetWayPanel", new object[] { item, false, false });
                            }
                        }
                    }
                    else
                    {
                        // With enough items, the award request is sent only after the player
                        // confirms the alert that names the cost item.
                        UIManager.ShowAlert("DefaultConfirmAlertPanel", string.Format(LangDefined.GetText("是否消耗{0}，购买该物品"), ItemDefined.GetInstance().GetItemName(cost.id)), (dels) =>
                        {
                            ActivityManager.ReqGetActivityAward(Info.activityDef.id, Info.activityDef.subId);
                        });
                    }
                }
                else
                {
                    // An entry without any item cost is claimed at once, with no confirmation.
                    ActivityManager.ReqGetActivityAward(Info.activityDef.id, Info.activityDef.subId);
                }
            }
        }

        private void OnGetActivityAwardEvent(uint id, uint subId, string type)
        {
            // Only an award event for this entry's own id and subId refreshes its limit.
            if (Info != null && Info.activityDef.id == id && Info.activityDef.subId == subId)
            {
                RefreshLimit();
            }
        }

        /// <summary>
        /// Fills the icon grid with the entry's rewards, reusing pooled CommonIcon objects. When
        /// awardId is non-zero, the list comes from that award definition. If that definition is
        /// missing, awardList stays null and the else branch at the end runs.
        /// </summary>
        private void RefreshList()
        {
            List<AwardInfoDefinition> awardList = null;
            if (Info.activityDef.awardId > 0)
            {
                AwardDefinition award = AwardDefined.GetInstance().GetAwardDefinition(Info.activityDef.awardId);
                if (award != null)
                {
                    awardList = award.reward;
                }
            }
            else
            {
                /// 为兼容外域商店判断新方式的值是否有
                awardList = Info.activityDef.getList.list;
            }

            if (awardList != null)
            {
                int showCount = 0;

                for (int i = 0; i < awardList.Count; ++i)
                {
                    AwardInfoDefinition award = awardList[i];
                    //[莫名其妙下值为34的物品还在一直推送， 所以必须加此处处理]
                    if (award.type == (int)ItemType.Item)
                    {
                        ItemDefinition itemDef = ItemDefined.GetInstance().GetItemDefinition(award.id);
                        if (itemDef == null || itemDef.section == (uint)ItemSectionType.Section_34)
                        {
                            continue;
                        }
                    }
                    // showCount counts the icons actually shown, so skipped awards leave no gaps.
                    // A new icon is added to the pool only when every pooled icon is already in
                    // use.
                    if (showCount >= _iconList.Count)
                    {
                        CommonIcon icon = GameObjectPoolManager.iconCache.AddComponent(_iconGrid.gameObject);
                        _iconList.Add(icon);
                    }
                    CommonIcon item = _iconList[showCount];
                    // The drag helper is added only once per icon, because pooled icons keep their
                    // components.
                    if (item.GetComponent<TwoDragScrollView>() == null)
                    {
                        item.AddComponent<TwoDragScrollView>();
                    }
                    item.gameObject.SetActive(true);
                    item.SetSize(90, 90);
                    UIUtil.UpdateIconShow(item, award.id, award.type, award.count, 
                        false, item.gameObject, TipsTriggerType.OnPress, CommonIcon.OpenMode.BottomLeft);
                    item.SetGetNum(award.count);
                    showCount++;
                }
                List<CommonIcon> list = _iconList.GetList();
                // Pooled icons past showCount are hidden. For example, with 4 pooled icons and 3
                // awards of which one is skipped, showCount is 2, so icons 2 and 3 are hidden.
                for (int i = showCount; i < list.Count; ++i)
                {
                    CommonIcon icon = list[i];
                    if (icon != null && icon.gameObject != null)
                    {
                        icon.gameObject.SetActive(false);
                    }
                }

                /// reposition
                _iconGrid.Reposition();
                _uiSv.ResetPosition();
            }
            else
            {
                // With no reward list, OnDisable is called on the icon cache instead of laying out
                // icons.
                _iconList.OnDisable();
            }
        }

        void OnJoinActivity(uint id, uint subId, string type, int? param)
        {
            // The join answers the click once: the click time is cleared, so a later matching join
            // sends no other payment.
            if (_isWaitPay && _lastClickTime != DateTime.MinValue && Info.activityDef.id == id && Info.activityDef.subId == subId)
            {
                _lastClickTime = DateTime.MinValue;
                /// 可以购买商品
                uint costAwardId = Info.activityDef.awardId;
                // Payment is sent with the awardId, and only when that id is non-zero. _isWaitPay
                // stays set after sending.
                if (costAwardId > 0)
                {

                    /// 支付
                    ChannelManager.PaySend(costAwardId);
                }
            }
        }

        void OnJoinError(uint id)
        {
            // This match checks only the activity id, so a join error for any entry of the same
            // activity clears the wait on every entry of it that is waiting.
            if (_isWaitPay && Info.activityDef.id == id )
            {
                UIManager.ShowFloatTips(LangDefined.GetText("无法继续购买"));
                _isWaitPay = false;
                _lastClickTime = DateTime.MinValue;
            }
        }

        private void OnActivityPushChange(uint id, bool flag)
        {
            // A pushed change is applied only while this entry waits on a payment, and only when
            // the activity id matches.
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
