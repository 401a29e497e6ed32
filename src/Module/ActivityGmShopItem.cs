/*
 * Displays one entry of an activity shop row and handles a tap to buy it. The row shows the
 * entry's name, its remaining purchase limit, a price button and its reward icons. Init takes an
 * ActivityShopItemInfo from the "info" key of the loop item's extended dictionary, and RefreshUI
 * then drives RefreshLimit, which calls RefreshPrice only when the button stays visible, and
 * RefreshList. A tap passes through a chain of checks and then takes one of three paths:
 * real-money payment through a join request, an item cost behind a confirm alert, or a direct
 * award request. The real-money path is spread over calls that share _isWaitPay and
 * _lastClickTime: OnItemClick sets them, OnJoinActivity sends the payment, OnJoinError resets
 * them, and award or push events refresh the limit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dalnoro.App.UI;
using Dalnoro.App.Util;
using Dalnoro.Defined;
using Dalnoro.Channel;
using Dalnoro.Enums;
using Dalnoro.Hotfix;
using Dalnoro.Mount;

using Dalnoro.App.Cache;


using Dalnoro.App.User;
using Dalnoro.App.Property;
using Dalnoro.App.Activity;

namespace Dalnoro.Module
{
    public class ActivityGmShopItem : IGameHotFixLoopItemInterface
    {
        /// <summary>
        /// Shows the remaining purchase count, and is hidden when the entry has no limit at all.
        /// </summary>
        private UILabel _limitLabel;
        private UIGrid _iconGrid;
        private UIScrollView _uiSv;

        /// <summary>
        /// 图标列表
        /// </summary>
        private ListCache<CommonIcon> _iconList;

        /// <summary>
        /// Created on the first Init from the "BuyButton" child and kept for later calls;
        /// RefreshPrice decides whether it shows a real-money, item-cost or free price.
        /// </summary>
        private ActivityCostShow _butButton;

        /// <summary>
        /// 记录购买时间
        /// </summary>
        private DateTime _lastClickTime;
        /// <summary>
        /// Set on a real-money tap and cleared only by OnJoinError or Init, so it stays true after
        /// a payment is sent and OnActivityPushChange can still refresh the row.
        /// </summary>
        private bool _isWaitPay;
        /// <summary>
        /// Shown in place of the buy button once a limited entry has no purchases left.
        /// </summary>
        private GameObject _allBuyed;
        private UILabel _nameLabel;

        /// <summary>
        /// Stays null until Init finds an ActivityShopItemInfo under "info"; RefreshUI does nothing
        /// while it is null.
        /// </summary>
        private ActivityShopItemInfo Info;
        private HotfixCurrencyLoopBaseInfo _baseInfo;

        public override void Awake()
        {
            var transform = gameObject.transform;


            _limitLabel = transform.Find("TimesLabel").GetComponent<UILabel>();
            _uiSv = transform.Find("ScrollView").GetComponent<UIScrollView>();
            _iconGrid = _uiSv.transform.Find("Grid").GetComponent<UIGrid>();
            _iconList = new ListCache<CommonIcon>(null);

            _allBuyed = transform.Find("Purchased").gameObject;
            // NameLabel is optional here, and RefreshUI checks it for null before writing the
            // name.
            _nameLabel = transform.Find("NameLabel")?.GetComponent<UILabel>();

            //解决拖动面板问题
            UIPanel scrollPanel = _uiSv.GetComponent<UIPanel>();
            UIPanel parentPanel = transform.GetComponentInParent<UIPanel>();
            // Each panel value goes one above the parent's, so a parent depth of 5 gives the
            // scroll panel a depth of 6.
            if (parentPanel != null)
            {
                scrollPanel.depth = parentPanel.depth + 1;
                scrollPanel.sortingOrder = parentPanel.sortingOrder + 1;
                scrollPanel.addOrder = parentPanel.addOrder + 1;
            }
        }

        /// <summary>
        /// May run more than once on the same component: the button is found and hooked only on the
        /// first call, while the pay-wait state is reset each time so a purchase pending for
        /// earlier data is dropped. If "info" is absent, Info keeps its previous value.
        /// </summary>
        public override void Init(object obj)
        {
            _baseInfo = obj as HotfixCurrencyLoopBaseInfo;

            if (_baseInfo.hotfixExtendedDict != null)
            {
                if (_baseInfo.hotfixExtendedDict.TryGetValue("info", out var info))
                {
                    Info = info as ActivityShopItemInfo;
                }
            }

           
            if (_butButton == null)
            {
                _butButton = HotfixUIUtil.GetOrAddHotfixItemComponent<ActivityCostShow>(gameObject.transform.Find("BuyButton"));
                // Removing before adding leaves exactly one OnItemClick handler even if one was
                // already attached.
                UIEventListener.Get(_butButton.gameObject).onClick -= OnItemClick;
                UIEventListener.Get(_butButton.gameObject).onClick += OnItemClick;
            }

            _isWaitPay = false;
            _lastClickTime = DateTime.MinValue;
        }
        public override void OnDestory()
        {
            
        }

        /// <summary>
        /// Undoes every subscription OnEnable makes and releases the cached reward icons.
        /// </summary>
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
        /// If _butButton is still null here, Init attaches the click handler when it creates the
        /// button.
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

        public override void OnItemSelected(bool flag)
        {
            
        }

        public override void PlayStartTween(float delay, float time)
        {
           
        }

        public override void RefreshUI()
        {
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

        /// <summary>
        /// 刷新价格显示
        /// </summary>
        private void RefreshPrice()
        {
            //看有没有awardId
            AwardDefinition awardDef = AwardDefined.GetInstance().GetAwardDefinition(Info.activityDef.awardId);
            // Price source order: a real award id with a pay definition means real-money pricing,
            // else the first cost entry is the item price, else the bundle is free.
            if (awardDef != null && PayDefined.GetInstance().GetPayDefinitionByAwardId(Info.activityDef.awardId) != null)
            {
                _butButton.Init(awardDef, "");
            }
            else
            {
                //没有再看costList
                var awards = Info.activityDef.costList.list;
                if (awards.Count > 0)
                {
                    _butButton.InitItemCost(awards[0], "");
                }
                else
                {
                    _butButton.InitFree("");
                }
            }
        }

        /// <summary>
        /// 刷新限制显示
        /// </summary>
        private void RefreshLimit()
        {
            bool hasLimit;

            // The returned count only matters when hasLimit is true; without a cap the button is
            // always offered.
            var leftTimes = ActivityManager.GetAwardLeftTimes(Info.activityInfo, Info.activityDef,out hasLimit);

            if (hasLimit)
            {
                _limitLabel.gameObject.SetActive(true);
                _limitLabel.text = string.Format(LangDefined.GetText("限购:[afff00]{0}[-]"), leftTimes.ToString());

                // A count of zero or below swaps the button for the purchased marker, and the
                // price is not refreshed because the button is hidden.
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
        /// The checks run in order, and the first one that fails shows a tip and stops: no
        /// definition, activity not open, cap reached, VIP level too low, then an unfinished linked
        /// pilePrize step.
        /// </summary>
        private void OnItemClick(GameObject go)
        {
            if (Info.activityDef == null)
            {
                return;
            }

            //看活动是否已经结束
            if (ActivityManager.GetActivityOpenState(Info.activityInfo) != ActivityOpenState.OPEN)
            {
                UIManager.ShowFloatTips(LangDefined.GetText("活动已结束"));
                return;
            }

            //先看有没有达到领取上限
            if (ActivityManager.IsGetAwardOver(Info.activityInfo, Info.activityDef))
            {
                UIManager.ShowFloatTips(LangDefined.GetText("兑换次数已上限"));
                return;
            }

            //Vip等级限制
            if (Info.activityDef.vipLimit > UserManager.vipLevel)
            {
                UIManager.ShowFloatTips(LangDefined.GetText("Vip等级不足,无法购买"));
                return;
            }

            var relationId = ActivityShopDefinitionUtil.GetRelationId(Info.activityDef);
            // The first element names the linked activity and the second names a pilePrize
            // sub-entry; with fewer than two elements the entry has no link.
            if (relationId != null && relationId.Length >= 2)
            {
                //有关联的ActivityId,看是否达成条件
                var activityInfo = ActivityManager.GetActivityInfo(relationId[0]);
                // Only a linked activity of type pilePrize can block the purchase; a missing
                // activity, another type or a step that cannot be found lets it continue.
                if (activityInfo != null && activityInfo.definition.type == "pilePrize")
                {
                    //寻找活动
                    var pileInfo=ActivityManager.activityPilePrizeHandler.GetListById(activityInfo)
                        .Find(p => p.subId == relationId[1]);

                    if (pileInfo != null && !pileInfo.IsStepComplete)
                    {
                        // Without a step description a generic tip is shown; otherwise the
                        // description fills the "{0}" slot of the message.
                        if (string.IsNullOrEmpty(pileInfo.Definition.des))
                        {
                            UIManager.ShowFloatTips(LangDefined.GetText("GM等级不足,无法购买"));
                        }
                        else
                        {
                            UIManager.ShowFloatTips(string.Format(LangDefined.GetText("{0}才能购买"), pileInfo.Definition.des));
                        }


                        return;
                    }
                }
            }


            var awardId = Info.activityDef.awardId;
            //看是不是充值购买,就直接充值了
            if (awardId > 0 && PayDefined.GetInstance().GetPayDefinitionByAwardId(awardId) != null)
            {
                // A tap while its join is unanswered sends no other.
                if (_isWaitPay && _lastClickTime != DateTime.MinValue)
                {
                    return;
                }
                _lastClickTime = DateTime.Now;
                _isWaitPay = true;
                // Only the join is requested here; the payment itself is sent from OnJoinActivity
                // once a join with the same id and subId is confirmed.
                ActivityManager.ReqJoinActivity(Info.activityDef.id, Info.activityDef.subId, null, 1);
                return;
            }

            //看消耗道具
            var costList = Info.activityDef.costList.list;
            // Only the first cost entry is checked, which matches the price RefreshPrice shows.
            if (costList != null && costList.Count > 0)
            {
                var awardDef = costList[0];

                //检查消耗物品是否足够
                if (awardDef.count > ItemManager.GetItemCount(awardDef.id))
                {
                    if (!CostManager.ShowGetPanel(awardDef.id))
                    {
                        var itemDef = ItemDefined.GetInstance().GetItemDefinition(awardDef.id);
                        if (itemDef != null)
                        {
                            //弹出获取窗口
                            UIManager.ShowModule("GetWayPanel", new object[]
                            {
                                itemDef,
                                false,
                                false
                            });
                        }
                    }

                    return;
                }

                // The award request is sent only from the alert's confirm callback.
                UIManager.ShowAlert("DefaultConfirmAlertPanel",
                    string.Format(LangDefined.GetText("是否消耗{0}，购买该物品"),
                        ItemDefined.GetInstance().GetItemName(awardDef.id)),
                    obj => { ActivityManager.ReqGetActivityAward(Info.activityDef.id, Info.activityDef.subId); //发送消息
                    });
                return;
            }

            //都没有要求的话直接发送购买
            ActivityManager.ReqGetActivityAward(Info.activityDef.id, Info.activityDef.subId);
        }

        private void OnGetActivityAwardEvent(uint id, uint subId, string type)
        {
            // Awards for other entries are ignored; a matching award may drop the count to zero
            // and hide the button.
            if (Info != null && Info.activityDef.id == id && Info.activityDef.subId == subId)
            {
                //刷新UI
                RefreshLimit();
            }
        }
        #region 刷新奖励列表
        /// <summary>
        /// A positive awardId takes the rewards from the award definition, and a missing definition
        /// leaves the list null so every cached icon is released; otherwise the entry's getList is
        /// used.
        /// </summary>
        private void RefreshList()
        { 
            //awardId优先
            List<AwardInfoDefinition> awardList = null;

            if (Info.activityDef.awardId > 0)
            {
                var def = AwardDefined.GetInstance().GetAwardDefinition(Info.activityDef.awardId);
                if (def != null)
                {
                    awardList = def.reward;
                }
            }
            else
            {
                awardList = Info.activityDef.getList.list;
            }

            if (awardList != null)
            {
                int index = 0;
                for (int i = 0; i < awardList.Count; i++)
                {
                    var award = awardList[i];

                    if (award.type == (byte)AwardType.Item)
                    {
                        //为34为隐藏道具
                        var itemDef = ItemDefined.GetInstance().GetItemDefinition(award.id);
                        // Rewards with a missing item definition are skipped too, and skipped
                        // rewards take no slot: four rewards with one skipped fill slots 0 to 2.
                        if (itemDef == null || itemDef.section == (uint)EItemSection.SECTION_34)
                            continue;
                    }

                    // Icons are reused by position, and a new one is taken from the shared pool
                    // only when more are needed than are already cached.
                    if (index >= _iconList.Count)
                    {
                        var item = GameObjectPoolManager.iconCache.AddComponent(_iconGrid.gameObject);
                        _iconList.Add(item);
                    }

                    var icon = _iconList[index];

                    // The check stops a reused icon from getting a second copy of the component.
                    if (icon.GetComponent<TwoDragScrollView>() == null)
                    {
                        icon.AddComponent<TwoDragScrollView>();
                    }

                    icon.gameObject.SetActive(true);
                    icon.SetSize(90, 90);
                    UIUtil.UpdateIconShow(icon, award.id, award.type, award.count, false, icon.gameObject,
                        type: TipsTriggerType.CLICK);
                    icon.SetGetNum(award.count);


                    index++;
                }

                //多余的格子隐藏
                var iconList = _iconList.GetList();
                // Extra slots are hidden rather than removed, so a later refresh with more rewards
                // can reuse them.
                for (int i = index; i < iconList.Count; i++)
                {
                    var icon = iconList[i];
                    if (icon != null && icon.gameObject != null)
                    {
                        icon.gameObject.SetActive(false);
                    }
                }

                //重排grid
                _iconGrid.Reposition();
                // The grid is repositioned first so the scroll view resets against the new layout.
                _uiSv.ResetPosition();
            }
            else
            {
                _iconList.OnDisable();
            }

        }
        #endregion
        
        /// <summary>
        /// 成功加入后(领取成功或者购买等)再走下面的充值
        /// </summary>
        private void OnJoinActivity(uint id, uint subId, string type, int? param)
        {
            // Only a row that started a real-money purchase reacts to the join confirmation, once:
            // the click time is cleared, so a later matching join sends no other payment.
            if (_isWaitPay && _lastClickTime != DateTime.MinValue && Info.activityDef.id == id && Info.activityDef.subId == subId)
            {
                _lastClickTime = DateTime.MinValue;
                //发送充值

                //解决  不支持任何支付方式 的问题
                var awardId = Info.activityDef.awardId;
                // A zero id sends no payment, and _isWaitPay is left set so the later push change
                // still refreshes this row.
                if (awardId > 0)
                {
                    ChannelManager.PaySend(awardId);
                }
            }
        }

        /// <summary>
        /// 无法再次加入
        /// </summary>
        private void OnJoinError(uint id)
        {
            // The match uses the activity id alone, so an error reported for that activity clears
            // this row's wait whichever sub-entry failed.
            if (_isWaitPay && Info.activityDef.id == id)
            {
                UIManager.ShowFloatTips(LangDefined.GetText("无法继续购买"));
                _isWaitPay = false;
                _lastClickTime = DateTime.MinValue;
            }
        }

        private void OnActivityPushChange(uint id, bool flag)
        {
            // Only a row still waiting on a payment refreshes, and it can keep doing so for later
            // pushes with the same id.
            if (_isWaitPay && Info.activityDef.id == id)
            {
                //充值回来的,刷新
                RefreshLimit();
            }
        }

        public override void Start()
        {
            
        }
    }
}
