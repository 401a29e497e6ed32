/*
 * Shows a zone shop activity as a vertical looping list of shop entries, together with its
 * description and a remaining-time label. Awake sets up the loop scroll view with the
 * ActivityZoneShopItem prefab. Init wraps each child shop definition in loop data and sorts the
 * entries so that sold-out ones follow the others, ordered by subId. A per-second tick updates the
 * time label until the panel is disabled or destroyed.
 */
using System;
using System.Collections.Generic;
using Qingame.Event;
using Qingame.Utils;
using UnityEngine;
using Dalnoro.App.UI;
using Dalnoro.Defined;
using Dalnoro.Enums;
using Dalnoro.Hotfix;
using Dalnoro.Mount;

namespace Dalnoro.Module
{
    public class ActivityZoneShopPanel : IGameHotFixActivityPanelInterface
    {
        private PrefabMount _prefabMount;

        private UILabel _timeLabel;
        private UILabel _desLabel;
        private HotfixCurrencyLoopScrollView _svList;



        public override void ActivityListInfoToReset()
        {

        }

        public override void Awake()
        {
            _prefabMount = gameObject.GetComponent<PrefabMount>();
            _timeLabel = transform.Find("TimeLabel").GetComponent<UILabel>();
            _desLabel = transform.Find("DesLabel").GetComponent<UILabel>();
            _svList = transform.Find("ScrollView").AddComponent<HotfixCurrencyLoopScrollView>();
            var itemGo = _prefabMount.GetGameObject("ActivityZoneShopItem");
            UIGrid uiGrid = _svList.transform.Find("Grid").GetComponent<UIGrid>();

            if (uiGrid != null)
            {
                // Cell size comes from the grid's cell size, with one item per row.
                _svList.ConfigScrollView(itemGo, ArrangeDirection.VERTICAL, uiGrid.cellWidth, uiGrid.cellHeight,0f,1);
            }
            else
            {
                // Used only when the grid has no UIGrid; cells then fall back to 130x130.
                _svList.ConfigScrollView(itemGo, ArrangeDirection.VERTICAL, 130, 130, 0f, 1);
            }
        }
        public override void CompleteBg(GameObject go)
        {

        }

        public override void CompleteTitle(GameObject go)
        {

        }

        public override void Init(App.Activity.ActivityInfo info)
        {
            // Init works from the activityInfo field; the info argument is not read anywhere in
            // this method.
            if (!string.IsNullOrEmpty(activityInfo.definition.des))
            {
                _desLabel.gameObject.SetActive(true);
                _desLabel.text = activityInfo.definition.des;
            }
            else
            {
                _desLabel.gameObject.SetActive(false);
            }
            // The label is filled at once, then once per second. Removing the callback before
            // adding it keeps a single registration when Init runs again.
            SecondsInvoke();
            Qingame.Utils.Tick.RemoveSecondsInvoke(SecondsInvoke);
            Qingame.Utils.Tick.AddSecondsInvoke(SecondsInvoke);
            List<HotfixCurrencyLoopBaseInfo> currList = new List<HotfixCurrencyLoopBaseInfo>();
            for (int i = 0; i < activityInfo.definition.childList.Count; i++)
            {
                // Children that are not ActivityShopDefinition are skipped.
                ActivityShopDefinition childActivity = activityInfo.definition.childList[i] as ActivityShopDefinition;
                if (childActivity != null)
                {
                    ActivityShopItemInfo itemInfo = new ActivityShopItemInfo();
                    itemInfo.activityInfo = this.activityInfo;
                    itemInfo.activityDef = childActivity;
                    HotfixCurrencyLoopBaseInfo baseInfo = new HotfixCurrencyLoopBaseInfo();
                    baseInfo.hotfixExtendedDict = new Dictionary<string, object>();
                    baseInfo.hotfixExtendedDict["info"] = itemInfo;
                    // The subId is the tie-break key in SortItem.
                    baseInfo.uid = childActivity.subId;
                    
                    //处理排序问题
                    bool hasLimit = false;
                    int leftTimes = Dalnoro.App.Activity.ActivityManager.GetAwardLeftTimes(activityInfo, childActivity, out hasLimit);
                    // Only a capped entry with no purchases left gets sort 1; every other entry
                    // keeps its default sort value.
                    if (hasLimit && leftTimes <= 0)
                    {
                        baseInfo.sort = 1;
                    }
                    
                    currList.Add(baseInfo);
                }
            }
            currList.Sort(SortItem);
            
            _svList.Init(currList);
        }

        /// <summary>
        /// Orders entries by ascending sort, then by ascending uid. Comparing sort 1 with sort 0
        /// returns 1, so a sold-out entry follows an available one. Two entries with equal sort,
        /// uids 4 and 2, put uid 2 first.
        /// </summary>
        public int SortItem(HotfixCurrencyLoopBaseInfo left, HotfixCurrencyLoopBaseInfo right)
        {
            if (left.sort > right.sort)
            {
                return 1;
            }

            if (left.sort < right.sort)
            {
                return -1;
            }

            if (left.uid > right.uid)
            {
                return 1;
            }

            if (left.uid < right.uid)
            {
                return -1;
            }

            return 0;
        }

        private void SecondsInvoke()
        {
            string time = String.Empty;
            // The time text comes back through the out parameter.
            Dalnoro.App.Activity.ActivityManager.GetActivityTimeDes(out time, activityInfo, true);
            _timeLabel.text = time;
        }

        public override void OnDestory()
        {
            Qingame.Utils.Tick.RemoveSecondsInvoke(SecondsInvoke);
        }

        public override void OnDisable()
        {
            // OnEnable does not add the tick back, so the time label resumes updating only when
            // Init runs again.
            Qingame.Utils.Tick.RemoveSecondsInvoke(SecondsInvoke);
        }

        public override void OnEnable()
        {

        }

        public override void Start()
        {

        }
    }
}
