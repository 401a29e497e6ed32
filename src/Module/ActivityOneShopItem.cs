/*
 * Shows one purchasable activity entry: its reward icons, how many purchases remain, a sold-out
 * marker and a buy button priced by payment, by item cost or as free. Init stores the activity and
 * its shop definition, then RefreshUI sets the remaining-count state and the price (RefreshLimit,
 * which calls RefreshPrice) and lays out the icons (RefreshList). A click runs guards first, then
 * takes one of three routes. A paid entry sends a join request and pays only when OnJoinActivity
 * answers it, using _isWaitPay and _lastClickTime as shared state. An item-cost entry checks stock
 * and asks for confirmation, and a free entry requests the award at once. Event handlers are
 * attached in OnEnable and detached in OnDisable, and award or push events refresh the remaining
 * count.
 */
using Qingame.Utils;
using System;
using System.Collections.Generic;
using Dalnoro.App.Activity;
using Dalnoro.App.Cache;
using Dalnoro.App.Property;
using Dalnoro.App.UI;
using Dalnoro.App.User;
using Dalnoro.App.Util;
using Dalnoro.Channel;
using Dalnoro.Defined;
using Dalnoro.Enums;
using Dalnoro.Hotfix;
using Dalnoro.Mount;
using UnityEngine;

namespace Dalnoro.Module
{
    public class ActivityOneShopItem : IGameHotFixItemInterface
    {
        /// <summary>
        /// Shows the remaining purchase count; RefreshLimit hides it when there is no limit or when
        /// the first limit entry is 1.
        /// </summary>
        private UILabel _limitLabel;

        UIGrid _iconGrid;
        UIScrollView _uiSv;

        /// <summary>
        /// Icons are reused by index across refreshes; RefreshList hides surplus entries instead of
        /// removing them.
        /// </summary>
        private ListCache<CommonIcon> _iconList;

        /// <summary>
        /// Created on the first Init only, so it is null before that; OnEnable and OnDisable check
        /// for null for this reason.
        /// </summary>
        private ActivityCostShow _butButton;

        /// <summary>
        /// With _isWaitPay this gates the paid route: it is set on a paid click and reset to
        /// MinValue when the join is answered or fails. After a successful join _isWaitPay stays
        /// true but the time is MinValue, so the next click passes the guard in OnItemClick.
        /// </summary>
        private DateTime _lastClickTime;
        private bool _isWaitPay;


        private GameObject _allBuyed;
        public ActivityInfo activityInfo;
        public ActivityShopDefinition activityDef;
        /// <summary>
        /// The scroll view's panel is placed one depth above the nearest parent panel, with the
        /// same sorting order, so the icons draw over it; with no parent panel the depth is left
        /// unchanged.
        /// </summary>
        public override void Awake()
        {
            _limitLabel = transform.Find("TimesLabel").GetComponent<UILabel>();
            _uiSv = transform.Find("ScrollView").GetComponent<UIScrollView>();
            _iconGrid = _uiSv.transform.Find("Grid").GetComponent<UIGrid>();
            _iconList = new ListCache<CommonIcon>(null);

            _allBuyed = transform.Find("Purchased").gameObject;
            UIPanel panel = _uiSv.GetComponent<UIPanel>();

            UIPanel curPanel = gameObject.transform.GetComponentInParent<UIPanel>();
            if (curPanel != null)
            {
                panel.depth = curPanel.depth + 1;
                panel.sortingOrder = curPanel.sortingOrder;
            }
        }

        /// <summary>
        /// OnEnable can run before the first Init, while the button is still null, so the click
        /// handler is attached here when the button is created.
        /// </summary>
        public void Init(ActivityInfo info, ActivityShopDefinition def)
        {

            if (_butButton == null)
            {
                _butButton = HotfixUIUtil.GetOrAddHotfixItemComponent<ActivityCostShow>(transform.Find("BuyButton"));

                // Removing before adding keeps exactly one OnItemClick handler however often this
                // runs.
                UIEventListener.Get(_butButton.gameObject).onClick -= OnItemClick;
                UIEventListener.Get(_butButton.gameObject).onClick += OnItemClick;
            }

            activityInfo = info;
            activityDef = def;
            RefreshUI();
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

        /// <summary>
        /// Each subscription here is matched by a removal in OnDisable, so re-enabling never stacks
        /// handlers.
        /// </summary>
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


        /// <summary>
        /// Does nothing until a definition is set; an Init with a null definition therefore leaves
        /// the previous display in place.
        /// </summary>
        public void RefreshUI()
        {
            if (activityDef != null)
            {
                RefreshLimit();

                RefreshList();
            }
        }


        /// <summary>
        /// Picks the price mode. If an award definition exists and a pay definition is tied to the
        /// same award id, the entry is shown as a payment; otherwise it shows the first cost entry,
        /// or free when the cost list is empty. Only costList[0] is ever shown.
        /// </summary>
        private void RefreshPrice()
        {

            AwardDefinition awardDef = AwardDefined.GetInstance().GetAwardDefinition(activityDef.awardId);
            if (awardDef != null && PayDefined.GetInstance().GetPayDefinitionByAwardId(activityDef.awardId) != null)
            {
                _butButton.Init(awardDef, "");
            }
            else
            {
                List<AwardInfoDefinition> costList = activityDef.costList.list;

                if (costList.Count > 0)
                {
                    _butButton.InitItemCost(costList[0], "");
                }
                else
                {
                    _butButton.InitFree("");
                }
            }
        }

        /// <summary>
        /// Example: hasLimit true and leftTimes 0 shows the purchased marker and hides the button
        /// without touching the price. hasLimit true, leftTimes 3 and a first limit entry other
        /// than 1 shows "3" with an active button.
        /// </summary>
        private void RefreshLimit()
        {
            bool hasLimit = false;
            int leftTimes = ActivityManager.GetAwardLeftTimes(activityInfo, activityDef, out hasLimit);
            if (hasLimit)
            {
                // A first limit entry of 1 hides the count label while the sold-out logic below
                // still applies.
                if (activityDef.GetLimit()[0] == 1)
                {
                    _limitLabel.gameObject.SetActive(false);
                }
                else
                {
                    _limitLabel.gameObject.SetActive(true);
                    _limitLabel.text = leftTimes.ToString();
                }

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

        /// <summary>
        /// Guards run in order: missing definition, activity not in progress, purchases used up,
        /// then VIP level too low. Each failing guard except the first shows a localized tip and
        /// stops.
        /// </summary>
        private void OnItemClick(GameObject go)
        {
            if (activityDef == null)
            {
                return;
            }

            EActivityOpenState openState = ActivityManager.GetActivityOpenState(activityInfo);
            if (openState != EActivityOpenState.IN_PROCESS)
            {
                UIManager.ShowFloatTips(LangDefined.GetText("活动已结束"), 1);
                return;
            }

            if (ActivityManager.IsGetAwardOver(activityInfo, activityDef))
            {
                UIManager.ShowFloatTips(LangDefined.GetText("兑换次数已上限"), 1);
                return;
            }
            if (activityDef.vipLimit > UserManager.vipLevel)
            {
                UIManager.ShowFloatTips(LangDefined.GetText("Vip等级不足,无法购买"), 1);
                return;
            }

            uint awardId = activityDef.awardId;
            // A pay definition is looked up only for a non-zero award id, so a zero id always
            // falls through to the cost route.
            PayDefinition payDef = awardId > 0 ? PayDefined.GetInstance().GetPayDefinitionByAwardId(awardId) : null;
            if (payDef != null)
            {
                // A tap while its join is unanswered sends no other.
                if (_isWaitPay && _lastClickTime != DateTime.MinValue)
                {
                    return;
                }
                // Payment is not sent here; the join request only reserves the purchase, and
                // OnJoinActivity calls PaySend when the matching join arrives.
                _lastClickTime = DateTime.Now;
                _isWaitPay = true;
                ActivityManager.ReqJoinActivity(activityDef.id, activityDef.subId, null, 1);
            }
            else
            {
                // Only the first cost entry is checked. Example: it costs 5 and 3 are held, so the
                // get-more path opens. CostManager.ShowGetPanel returning true ends the click;
                // otherwise GetWayPanel opens for that item.
                var costList = activityDef.costList.list;

                if (costList != null && costList.Count > 0)
                {
                    var costItem = costList[0];
                    long count = ItemManager.GetItemCount(costItem.id);

                    if (costItem.count > count)
                    {
                        if (CostManager.ShowGetPanel(costItem.id))
                        {
                            return;
                        }

                        ItemDefinition itemDefinition = ItemDefined.GetInstance().GetItemDefinition(costItem.id);
                        if (itemDefinition != null)
                        {
                            UIManager.ShowModule("GetWayPanel", new object[] { itemDefinition, false, false });
                        }
                    }
                    else
                    {
                        // The award request is sent only from the confirm callback, so cancelling
                        // the alert sends nothing.
                        UIManager.ShowAlert("DefaultConfirmAlertPanel", string.Format(LangDefined.GetText("是否消耗{0}，购买该物品"), ItemDefined.GetInstance().GetItemName(costItem.id)), (obj) =>
                        {
                            HotActivityManager.HotfixReqGetActivityAward(activityDef.id, activityDef.subId);
                        });
                    }
                }
                else
                {
                    // With no cost entries the award is requested straight away, with no
                    // confirmation.
                    HotActivityManager.HotfixReqGetActivityAward(activityDef.id, activityDef.subId);
                }
            }
        }

        /// <summary>
        /// Only events for this exact id and subId refresh the view, and only the limit part; the
        /// icon list is not rebuilt.
        /// </summary>
        private void OnGetActivityAwardEvent(uint id, uint subId, string type)
        {
            if (activityDef != null && activityDef.id == id && activityDef.subId == subId)
            {
                RefreshLimit();
            }
        }

        /// <summary>
        /// Rewards come from the award definition when awardId is non-zero (none if that definition
        /// is missing), otherwise from getList. Item rewards with no item definition or in
        /// SECTION_34 are skipped. Example: 4 rewards with one skipped and 5 cached icons gives 3
        /// icons shown, with icons 3 and 4 hidden.
        /// </summary>
        private void RefreshList()
        {
            List<AwardInfoDefinition> awardList = null;
            if (activityDef.awardId > 0)
            {
                var awardDef = AwardDefined.GetInstance().GetAwardDefinition(activityDef.awardId);
                if (awardDef != null)
                {
                    awardList = awardDef.reward;
                }
            }
            else
            {
                awardList = activityDef.getList.list;
            }


            if (awardList != null)
            {
                int count = 0;
                for (int i = 0; i < awardList.Count; i++)
                {
                    AwardInfoDefinition award = awardList[i];

                    if (award.type == (byte)AwardType.Item)
                    {
                        ItemDefinition def = ItemDefined.GetInstance().GetItemDefinition(award.id);
                        if (def == null || def.section == (uint)EItemSection.SECTION_34)
                        {
                            continue;
                        }
                    }

                    // count only grows for rewards that are shown, so the cache gains at most one
                    // icon per visible reward.
                    if (count >= _iconList.Count)
                    {
                        CommonIcon rewardIcon = GameObjectPoolManager.iconCache.AddComponent(_iconGrid.gameObject);
                        _iconList.Add(rewardIcon);
                    }
                    CommonIcon icon = _iconList[count];

                    // Checked before adding so repeated refreshes never add the component twice to
                    // a reused icon.
                    if (icon.GetComponent<TwoDragScrollView>() == null)
                    {
                        icon.AddComponent<TwoDragScrollView>();
                    }
                    icon.gameObject.SetActive(true);
                    icon.SetSize(90, 90);



                    UIUtil.UpdateIconShow(icon, award.id, award.type, award.count, false, icon.gameObject);
                    icon.SetGetNum(award.count);
                    count++;
                }

                List<CommonIcon> iconList = _iconList.GetList();
                for (int i = count; i < iconList.Count; i++)
                {
                    CommonIcon icon = iconList[i];
                    if (icon != null && icon.gameObject != null)
                    {
                        icon.gameObject.SetActive(false);
                    }
                }

                // Repositioning runs after all activation changes so hidden icons leave no gaps,
                // and the scroll view then returns to its start.
                _iconGrid.Reposition();
                _uiSv.ResetPosition();
            }
            else
            {
                _iconList.OnDisable();
            }
        }

        private void OnJoinActivity(uint id, uint subId, string type, int? param)
        {
            // The join answers the click once: the click time is cleared, so a later matching join
            // sends no other payment.
            if (_isWaitPay && _lastClickTime != DateTime.MinValue && activityDef.id == id && activityDef.subId == subId)
            {
                _lastClickTime = DateTime.MinValue;
                //点击以后满足充值条件，才实际调用充值，否则无反应
                uint awardId = activityDef.awardId;
                if (awardId > 0)
                {
                    ChannelManager.PaySend(awardId);
                }
            }
        }

        /// <summary>
        /// Matches on activity id only, not subId. Clearing both fields lets the next click send a
        /// new join.
        /// </summary>
        private void OnJoinError(uint id)
        {
            if (_isWaitPay && activityDef.id == id)
            {
                UIManager.ShowFloatTips(LangDefined.GetText("无法继续购买"), 1);
                _isWaitPay = false;
                _lastClickTime = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Refreshes only while a paid join is outstanding for this activity.
        /// </summary>
        private void OnActivityPushChange(uint id, bool flag)
        {
            if (_isWaitPay && activityDef.id == id)
            {
                RefreshLimit();
            }
        }

        public override void Start()
        {
        }
    }
}
