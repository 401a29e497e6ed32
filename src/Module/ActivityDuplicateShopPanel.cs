/*
 * Runs a shop activity panel: a vertical scroll view of shop entries, a description, a countdown
 * refreshed every second and a row of title-bar items. Init checks whether the related activity
 * (relationInfo) is running and, if so, splits the activity's child shop definitions. Entries
 * flagged for display, with no hero numbers and exactly one reward and one cost, become bar items;
 * the rest become scroll-view rows, ordered so that entries IsGetAwardOver reports true for come
 * last. Clicking a bar item opens ActivityShopBuyPanel with the reward, the cost and the remaining
 * purchases. The chosen quantity comes back through OnBuyCallBack and is sent as an award request.
 * Bar items are pooled in _barList, and extras are hidden on each rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalnoro.App.Activity;
using Dalnoro.App.UI;
using Dalnoro.Defined;
using Dalnoro.Enums;
using Dalnoro.Hotfix;
using Dalnoro.Mount;
using Qingame.Utils;
using Dalnoro.Utils;

namespace Dalnoro.Module
{
    internal class ActivityDuplicateShopPanel : IGameHotFixActivityPanelInterface
    {
        private PrefabMount _prefabMount;
        private UILabel _desLabel;
        private UILabel _timeLabel;
        private GameObject _dragContainer;
        private UIScrollView _barSv;
        private UIGrid _barGrid;
        private Transform _endLabel;
        /// <summary>
        /// Pool of created bar items, reused by index in GetBarItem.
        /// </summary>
        private List<ActivityBarItem> _barList;
        private ActivityShopScrollView _scrollView;
        /// <summary>
        /// Filled by SetTitleInfo from the bar definitions and read by SetBarItemList.
        /// </summary>
        private List<ActivityTitleBarInfo> _barInfoList;

        /// <summary>
        /// Rebuilds everything from the stored activity; does nothing before activityInfo has been
        /// set.
        /// </summary>
        public override void ActivityListInfoToReset()
        {
            if (this.activityInfo != null)
            {
                this.Init(this.activityInfo);
            }
        }

        public override void Awake()
        {
            this._prefabMount = this.transform.GetComponent<PrefabMount>();
            this._desLabel = this.transform.Find("DesLabel").GetComponent<UILabel>();
            this._timeLabel = this.transform.Find("TimeLabel").GetComponent<UILabel>();
            this._endLabel = this._timeLabel.transform.Find("EndLabel");
            this._scrollView = this.transform.Find("Scroll View").AddComponent<ActivityShopScrollView>();
            this._scrollView.immediatelyNum = 4;
            this._scrollView.isImmediately = true;
            this._scrollView.ConfigScrollView(this._prefabMount.GetGameObject("ActivityShopItem"), ArrangeDirection.Vertical, 322, 148, 0, 2, false);
            this._dragContainer = this.transform.Find("DragContainer").gameObject;
            this._barSv = this._dragContainer.transform.Find("BarScrollView").GetComponent<UIScrollView>();
            this._barGrid = this._barSv.transform.Find("Grid").GetComponent<UIGrid>();
            // Starts hidden; SetBarItemList shows it only when at least one bar item is built.
            this._dragContainer.SetActive(false);
        }

        public override void CompleteBg(GameObject go)
        {
        }

        public override void CompleteTitle(GameObject go)
        {
        }

        /// <summary>
        /// Order matters: InitInfo returns the bar definitions that SetTitleInfo turns into
        /// _barInfoList, which SetBarItemList then reads. SetBarItemList, RefreshUI and RefreshTime
        /// use this.activityInfo rather than info, so that field must already be set.
        /// </summary>
        public override void Init(ActivityInfo info)
        {
            ActivityManager.activityShopHandler.InitHeroSelect();
            List<ActivityShopDefinition> barDefs = this.InitInfo(info);
            this.SetTitleInfo(info, barDefs);
            this.SetBarItemList();
            RefreshUI();
            RefreshTime();
        }

        private List<ActivityShopDefinition> InitInfo(ActivityInfo info)
        {
            List<ActivityShopItemInfo> list = new List<ActivityShopItemInfo>();
            List<ActivityShopDefinition> result = new List<ActivityShopDefinition>();
            if (info != null && info.relationInfo != null)
            {
                // When the related activity is not running, the scroll view gets an empty list and
                // no bar items are built from shop definitions.
                if (ActivityManager.GetActivityOpenState(info.relationInfo) == ActivityStatus.Activity_Ing)
                {
                    for (int i = 0; i < info.relationInfo.definition.childList.Count; i++)
                    {
                        ActivityShopDefinition shopDef = info.definition.childList[i] as ActivityShopDefinition;
                        // The same four-part test is repeated in OnBarItemCallBack before the buy
                        // panel opens.
                        if (shopDef.flagShow && shopDef.heroNums == null && shopDef.getList.list.Count == 1 && shopDef.costList.list.Count == 1)
                        {
                            result.Add(shopDef);
                        }
                        else
                        {
                            ActivityShopItemInfo item = new ActivityShopItemInfo();
                            item.activityInfo = info;
                            item.activityDef = shopDef;
                            // Marks entries IsGetAwardOver reports true for, so InfoSort can move
                            // them after the others.
                            item.sortFlag = ActivityManager.IsGetAwardOver(info, item.activityDef);
                            list.Add(item);
                        }
                    }
                }
            }
            // List.Sort is not stable, so entries with equal flags may change their relative
            // order.
            list.Sort(InfoSort);
            this._scrollView.Init(list);
            return result;
        }

        private void RefreshUI()
        {
            this._desLabel.text = this.activityInfo.definition.des;
        }

        private void RefreshTime()
        {
            // Removing before adding keeps a single tick registration across repeated Init calls;
            // the direct call fills the label without waiting a second.
            Tick.RemoveSecondsInvoke(SecondsInvoke);
            SecondsInvoke();
            Tick.AddSecondsInvoke(SecondsInvoke);
        }

        private void SecondsInvoke()
        {
            if (this._endLabel != null)
            {
                // EndLabel is hidden on every tick, if the prefab has one.
                this._endLabel.gameObject.SetActive(false);
            }
            string str = string.Empty;
            ActivityManager.GetActivityTimeDes(out str, this.activityInfo, true);
            this._timeLabel.text = str;
        }

        private void SetTitleInfo(ActivityInfo info, List<ActivityShopDefinition> flagList)
        {
            this._barInfoList = new List<ActivityTitleBarInfo>();
            for (int i = 0; i < flagList.Count; i++)
            {
                ActivityTitleBarInfo item = new ActivityTitleBarInfo();
                List<AwardInfoDefinition> list = flagList[i].getList.list;
                // Index 0 is the only entry, because InitInfo kept only definitions with exactly
                // one reward.
                item.type = list[0].type;
                item.id = list[0].id;
                item.def = flagList[i];
                _barInfoList.Add(item);
            }
        }

        public void SetBarItemList()
        {
            if (this._barList == null)
            {
                this._barList = new List<ActivityBarItem>();
            }
            this._dragContainer.SetActive(true);
            // index counts shown items from both sources, shop bars first and then title item ids.
            // Example: 2 shop bars and 3 title ids fill slots 0 to 4, and a pool of 7 hides slots
            // 5 and 6.
            int index = 0;
            if (this._barInfoList != null)
            {
                for (int i = 0; i < this._barInfoList.Count; i++)
                {
                    ActivityTitleBarInfo info = this._barInfoList[i];
                    GetBarItem(index).Init(info.type, info.id, OnBarItemCallBack, info.def, info.hideAddButton);
                    index++;
                }
            }
            if (this.activityInfo.definition.titleItemId != null)
            {
                for (int i = 0; i < this.activityInfo.definition.titleItemId.Length; i++)
                {
                    GetBarItem(index).Init((byte)AwardType.Item, this.activityInfo.definition.titleItemId[i]);
                    index++;
                }
            }
            // Sets visibility again from the real count, undoing the unconditional show above when
            // nothing was added.
            this._dragContainer.SetActive(index > 0);
            for (int i = index; i < this._barList.Count; i++)
            {
                this._barList[i].gameObject.SetActive(false);
            }
            this._barGrid.Reposition();
            this._barSv.ResetPosition();
        }

        private ActivityBarItem GetBarItem(int index)
        {
            ActivityBarItem item;
            if (index >= this._barList.Count)
            {
                item = NGUITools.AddChild(this._barGrid.gameObject, this._prefabMount.GetGameObject("ActivityBarItem")).GetComponent<ActivityBarItem>();
                // The drag helper is added only when an item is created, so reused items already
                // carry it.
                item.gameObject.AddComponent<TwoDragScrollView>();
                this._barList.Add(item);
            }
            else
            {
                item = this._barList[index];
                item.gameObject.SetActive(true);
            }
            return item;
        }

        private void OnBarItemCallBack(ActivityBarItem item)
        {
            if (item != null && item.def != null)
            {
                ActivityShopDefinition def = item.def as ActivityShopDefinition;
                if (def != null && def.flagShow && def.heroNums == null && def.getList.list.Count == 1 && def.costList.list.Count == 1)
                {
                    bool hasLimit;
                    // A left count of zero or less blocks the purchase only when the offer is
                    // limited; an unlimited offer passes a null limit to the buy panel.
                    var left = ActivityManager.GetAwardLeftTimes(def, out hasLimit);
                    if (left <= 0 && hasLimit)
                    {
                        UIManager.ShowFloatTips(LangDefined.GetText("购买次数已达上限"), 1f);
                        return;
                    }
                    ActivityShopBuyInfo buyInfo = new ActivityShopBuyInfo();
                    buyInfo.@get = def.getList.list[0];
                    buyInfo.cost = def.costList.list[0];
                    buyInfo.callBackObj = def;
                    // The handler returns left and hasLimit together; an unlimited offer overrides
                    // left with null on the next line.
                    buyInfo.limit = left;
                    if (!hasLimit) { buyInfo.limit = null; }
                    // A new buyInfo is built on each click, so handlers never pile up on one
                    // object.
                    buyInfo.onCallBack += OnBuyCallBack;
                    UIManager.ShowModule("ActivityShopBuyPanel", buyInfo);
                }
            }
        }

        private void OnBuyCallBack(int num, object p)
        {
            var def = p as ActivityShopDefinition;
            if (def != null)
            {
                // Checked again at callback time because the panel's activity may have ended while
                // the buy panel was open; a quantity of 0 or less sends nothing.
                if (ActivityManager.GetActivityOpenState(this.activityInfo) == ActivityStatus.Activity_Ing)
                {
                    if (num > 0)
                    {
                        ActivityManager.ReqGetActivityAward(def.id, def.subId, null, num);
                    }
                }
                else
                {
                    UIManager.ShowFloatTips(LangDefined.GetText("活动已结束"), 1f);
                }
            }
        }

        /// <summary>
        /// Sorts false flags before true ones: x true and y false returns 1, so x goes after y;
        /// equal flags compare as 0.
        /// </summary>
        private int InfoSort(ActivityShopItemInfo x, ActivityShopItemInfo y)
        {
            if (x.sortFlag && !y.sortFlag)
            {
                return 1;
            }
            else if (!x.sortFlag && y.sortFlag)
            {
                return -1;
            }
            return 0;
        }

        public override void OnDestory()
        {
        }

        public override void OnDisable()
        {
            // Stops the countdown; OnEnable does not restart it, and the next Init does.
            Tick.RemoveSecondsInvoke(SecondsInvoke);
        }

        public override void OnEnable()
        {
        }

        public override void Start()
        {
        }
    }
}
