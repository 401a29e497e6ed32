/*
 * Lists an activity's shop entries in a horizontal looping scroll view, together with the activity
 * description, a countdown label updated every second and a button that opens a help text. Init
 * wraps each ActivityShopDefinition child of the inherited activityInfo in a loop info that
 * carries it under "info" for ActivityGmShopItem. It sorts limited entries that are sold out after
 * the rest, orders them by subId and hands the list to the scroll view. The seconds timer
 * registered in Init is removed in OnDisable and OnDestory.
 */
using System;
using UnityEngine;
using Dalnoro.App.UI;
using Dalnoro.Defined;
using Dalnoro.Hotfix;
using Dalnoro.Mount;
using Meldera.Utils;
using Dalnoro.App.Activity;
using Dalnoro.App.User;

namespace Dalnoro.Module
{
    public class ActivityGmShopPanel : IGameHotFixActivityPanelInterface
    {
        private PrefabMount _prefabMount;

        /// <summary>
        ///     时间
        /// </summary>
        private UILabel _timeLabel;

        /// <summary>
        ///     描述文本
        /// </summary>
        private UILabel _desLabel;

        /// <summary>
        /// 活动按钮
        /// </summary>
        private GameObject _textButton;
        private HotfixCurrencyLoopScrollView _svList;

        #region override方法

        //数据刷新通知
        public override void ActivityListInfoToReset()
        {
          
        }

        public override void Awake()
        {
            _prefabMount = transform.GetComponent<PrefabMount>();
            _timeLabel = transform.Find("TimeLabel").GetComponent<UILabel>();
            _desLabel = transform.Find("DesLabel").GetComponent<UILabel>();
            // The loop scroll view is added in code, and its layout comes from the existing Grid
            // child.
            _svList = transform.Find("ScrollView").AddComponent<HotfixCurrencyLoopScrollView>();
            
            var prefab = _prefabMount.GetGameObject("ActivityGmShopItem");

            var grid = _svList.transform.Find("Grid").GetComponent<UIGrid>();
            if (grid != null)
            {
                // A maxPerLine of 0 is passed on as 1 line; any other value is passed on unchanged
                // with the grid's cell size.
                if (grid.maxPerLine == 0)
                {
                    _svList.ConfigScrollView(prefab, ArrangeDirection.Horizontal, grid.cellWidth, grid.cellHeight, 0,
                        1);
                }
                else
                {
                    _svList.ConfigScrollView(prefab, ArrangeDirection.Horizontal, grid.cellWidth, grid.cellHeight, 0,
                        grid.maxPerLine);
                }
            }
            else
            {
                // Without a grid, cells default to 130 by 130 in a single line.
                _svList.ConfigScrollView(prefab, ArrangeDirection.Horizontal, 130, 130, 0, 1);
            }

            _textButton = transform.Find("TextButton").gameObject;
            
        }

        public override void CompleteBg(GameObject go)
        {
           
        }

        public override void CompleteTitle(GameObject go)
        {
           
        }

        /// <summary>
        /// Reads the inherited activityInfo rather than the passed parameter.
        /// </summary>
        public override void Init(ActivityInfo info)
        {
            //初始化介绍显示
            if (!string.IsNullOrEmpty(activityInfo.definition.des))
            {
                _desLabel.gameObject.SetActive(true);
                _desLabel.text = activityInfo.definition.des;
            }
            else
            {
                _desLabel.gameObject.SetActive(false);
            }


            // The immediate call fills the label before the first tick, and removing before adding
            // keeps a single timer registration when Init runs again.
            SecondsInvoke();
            Tick.RemoveSecondsInvoke(SecondsInvoke);
            Tick.AddSecondsInvoke(SecondsInvoke);

            var infoList = new System.Collections.Generic.List<HotfixCurrencyLoopBaseInfo>();

            for (var i = 0; i < activityInfo.definition.childList.Count; i++)
            {
                var def = activityInfo.definition.childList[i] as ActivityShopDefinition;
                // Children that are not shop definitions are skipped and get no row.
                if (def == null) continue;
                var data = new ActivityShopItemInfo();
                data.activityInfo = activityInfo;
                data.activityDef = def;

                var hotfixItemInfo = new HotfixCurrencyLoopBaseInfo();

                hotfixItemInfo.hotfixExtendedDict = new System.Collections.Generic.Dictionary<string, object>();

                hotfixItemInfo.hotfixExtendedDict["info"] = data;
                // The uid set to subId is the tie-breaker that SortItem uses.
                hotfixItemInfo.uid = def.subId;

                var leftTimes=ActivityManager.GetAwardLeftTimes(activityInfo,def,out var hasLimit);
                // Only limited entries with nothing left get a sort value of 1; every other entry
                // keeps the sort value the new info starts with.
                if (hasLimit && leftTimes <= 0)
                {
                    hotfixItemInfo.sort = 1;
                }

                infoList.Add(hotfixItemInfo);
            }

            infoList.Sort(SortItem);

            _svList.Init(infoList);
            
        }

        /// <summary>
        /// Sorts ascending by sort and then by uid, so an available subId 5 comes before a sold-out
        /// subId 3.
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

                return 0;
            }
        }

        private void SecondsInvoke()
        {
            //一秒刷新一次时间
            var endTimeDes = string.Empty;
            // Rebuilds the remaining-time text on every tick from the current activity state.
            ActivityManager.GetActivityTimeDes(out endTimeDes, activityInfo, true);
            _timeLabel.text = endTimeDes;
        }

        public override void OnDestory()
        {
            Tick.RemoveSecondsInvoke(SecondsInvoke);
            
        }

        public override void OnDisable()
        {
            Tick.RemoveSecondsInvoke(SecondsInvoke);
            // Removes the click handler that OnEnable adds, so repeated enables do not stack
            // handlers.
            UIEventListener.Get(_textButton).onClick -= OnTextClick;
        }

        public override void OnEnable()
        {
            UIEventListener.Get(_textButton).onClick += OnTextClick;
        }

        #endregion

        #region 按钮

        private void OnTextClick(GameObject go)
        {
            UIManager.ShowModule("DesPanel", TextDefined.GetInstance().GetDefinition("GmShop"));
        }

        #endregion

        public override void Start()
        {
            
        }
    }
}
