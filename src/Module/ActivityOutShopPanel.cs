/*
 * Shows an activity's shop as a horizontal loop scroll view of ActivityOutShopItem entries, with
 * the activity description and a countdown label refreshed each second. Init builds one loop-item
 * record per ActivityShopDefinition child, storing the shop info under the "info" key that each
 * item reads in its own Init. Init also gives sold-out limited entries a higher sort value and
 * orders the list with SortItem before passing it to the scroll view. The per-second tick is
 * registered in Init and removed in OnDisable and OnDestory.
 */
using System.Collections.Generic;
using UnityEngine;
using Qingame.Utils;
using Dalnoro.App.Activity;
using Dalnoro.App.UI;
using Dalnoro.App.Util;
using Dalnoro.Constant;
using Dalnoro.Defined;
using Dalnoro.Enums;
using Dalnoro.Hotfix;
using Dalnoro.Mount;

namespace Dalnoro.Module
{
    public class ActivityOutShopPanel : IGameHotFixActivityPanelInterface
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
            _prefabMount = transform.GetComponent<PrefabMount>();

            _timeLabel = transform.Find("TimeLabel").GetComponent<UILabel>();
            _desLabel = transform.Find("DesLabel").GetComponent<UILabel>();
            // The loop scroll view is added to the ScrollView child at runtime and configured with
            // the ActivityOutShopItem prefab taken from the PrefabMount.
            _svList = transform.Find("ScrollView").AddComponent<HotfixCurrencyLoopScrollView>();

            GameObject go = _prefabMount.GetGameObject("ActivityOutShopItem");
            var grid = _svList.transform.Find("Grid").GetComponent<UIGrid>();
            if (grid != null)
            {
                // Cell size comes from the existing Grid when one is present; otherwise 130 by 130
                // is used.
                _svList.ConfigScrollView(go, ArrangeDirection.Horizontal, grid.cellWidth,
                    grid.cellHeight, 0, 1, false);
            }
            else
            {
                _svList.ConfigScrollView(go, ArrangeDirection.Horizontal, 130, 130, 0, 1, false);    
            }
        }

        public override void CompleteBg(GameObject go)
        {
          
        }

        public override void CompleteTitle(GameObject go)
        {
           
        }

        public override void Init(ActivityInfo info)
        {
            // The description label is hidden when the activity has no description text.
            if (!string.IsNullOrEmpty(activityInfo.definition.des))
            {
                _desLabel.gameObject.SetActive(true);
                _desLabel.text = activityInfo.definition.des;
            }
            else
            {
                _desLabel.gameObject.SetActive(false);
            }

            // The time label is filled immediately, so it does not wait for the first tick.
            // Removing the callback before adding it keeps a single registration when Init runs
            // again.
            SecondsInvoke();
            Tick.RemoveSecondsInvoke(SecondsInvoke);
            Tick.AddSecondsInvoke(SecondsInvoke);

            List<HotfixCurrencyLoopBaseInfo> list = new List<HotfixCurrencyLoopBaseInfo>();
            for (int i = 0; i < activityInfo.definition.childList.Count; i++)
            {
                // Children that are not ActivityShopDefinition are skipped and get no entry.
                ActivityShopDefinition shopDef = activityInfo.definition.childList[i] as ActivityShopDefinition;
                if (shopDef != null)
                {
                    ActivityShopItemInfo itemInfo = new ActivityShopItemInfo();
                    itemInfo.activityInfo = activityInfo;
                    itemInfo.activityDef = shopDef;

                    HotfixCurrencyLoopBaseInfo item = new HotfixCurrencyLoopBaseInfo();
                    item.hotfixExtendedDict = new Dictionary<string, object>();
                    item.hotfixExtendedDict["info"] = itemInfo;
                    // uid is the entry's subId, which SortItem uses as the tie-breaker.
                    item.uid = shopDef.subId;
                    bool hasLimit;
                    int leftTimes = ActivityManager.GetAwardLeftTimes(activityInfo, shopDef, out hasLimit);
                    // A limited entry with no purchases left gets sort 1, so it sorts after
                    // entries with a lower sort value.
                    if (hasLimit && leftTimes <= 0)
                    {
                        item.sort = 1;
                    }
                    list.Add(item);
                }
            }

            list.Sort(SortItem);

            _svList.Init(list);
        }

        /// <summary>
        /// Orders entries by sort ascending, then by uid ascending, and returns 0 only when both
        /// are equal. For example, A(sort 0, uid 5), B(sort 1, uid 2) and C(sort 0, uid 3) are
        /// ordered C, A, B.
        /// </summary>
        public int SortItem(HotfixCurrencyLoopBaseInfo left, HotfixCurrencyLoopBaseInfo right)
        {
            if (left.sort > right.sort)
            {
                return 1;
            }
            else if (left.sort < right.sort)
            {
                return -1;
            }
            else
            {
                if (left.uid > right.uid)
                {
                    return 1;
                }
                else if (left.uid < right.uid)
                {
                    return -1;
                }
                else
                { return 0; }
            }
        }

        private void SecondsInvoke()
        {
            string des = string.Empty;
            // Called once a second by Tick while registered; it rewrites the label from the
            // activity's current time description.
            ActivityManager.GetActivityTimeDes(out des, activityInfo, true);
            _timeLabel.text = des;
        }

        public override void OnDestory()
        {
            Tick.RemoveSecondsInvoke(SecondsInvoke);
        }

        public override void OnDisable()
        {
            // Removing the tick while hidden stops label updates; Init registers it again.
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
