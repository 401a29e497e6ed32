/*
 * Shows every gmShop shop activity as a tab, renders the selected one in an embedded
 * HotfixActivityUsualPanel, and displays the level and progress of a linked pilePrize activity.
 * Init reuses pooled tabs and selects the first one. It searches shop by shop for the link,
 * through the relation ids of each first child definition, until it finds a pilePrize activity.
 * The linked steps are sorted by step target before RefreshStep computes the level and bar. Tab
 * clicks move the selection, and while the panel is enabled, pile-prize updates for the linked
 * activity redraw the progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dalnoro.App.Activity;
using Dalnoro.App.AssetHandle;
using Dalnoro.App.Quest;
using Dalnoro.App.UI;
using Dalnoro.App.Util;
using Dalnoro.App.Utils;
using Dalnoro.Defined;
using Dalnoro.Enums;
using Dalnoro.Hotfix;
using Dalnoro.Mount;
using Qingame;

namespace Dalnoro.Module
{
    public class ActivityGmShopMainPanel : IGameHotFixPanelInterface
    {
        private HotfixActivityUsualPanel _panel;

        private List<ActivityGmShopMainTab> _tabList = new List<ActivityGmShopMainTab>();
        private GameObject _tabPrefab;
        private PrefabMount _prefabMount;
        private UIScrollView _sv;
        private UIGrid _grid;
        private UILabel _lvLabel;
        private UIProgressBar _bar;
        private UILabel _proLabel;
        private ActivityGmShopMainTab _selectItem;
        private List<ActivityInfo> _activityInfos;

        private ActivityInfo _pilePrizeInfo;
        private List<PilePrizeInfo> _pilePrizeInfos = new List<PilePrizeInfo>();

        public override void Awake()
        {
            maskClickClose = false;
            var tab = transform.Find("ActivityGmShopPanel");
            _panel = tab.AddComponent<HotfixActivityUsualPanel>();
            _prefabMount = transform.GetComponent<PrefabMount>();
            _sv = transform.Find("TabScrollView").GetComponent<UIScrollView>();
            _grid = _sv.transform.Find("Grid").GetComponent<UIGrid>();
            _tabPrefab = _prefabMount.GetGameObject("ActivityGmShopMainTab");
            _lvLabel = transform.Find("LevelLabel").GetComponent<UILabel>();
            _bar = transform.Find("Bar").GetComponent<UIProgressBar>();
            _proLabel = _bar.transform.Find("ProLabel").GetComponent<UILabel>();
        }


        public override void Init(object obj = null, bool isResume = false)
        {
            // Link and step data are reset, so a panel reopened without a linked pilePrize
            // activity shows no stale progress.
            _pilePrizeInfo = null;
            _pilePrizeInfos.Clear();
            _activityInfos = ActivityManager.GetActivityListByTypeAndSubType("shop",
                "gmShop", true);
            int index = 0;
            _selectItem = null;
            for (int i = 0; i < _activityInfos.Count; i++)
            {
                var info = _activityInfos[i];
                // Only entries whose definition type is "shop" get a tab. The index counts those
                // alone, so the tabs stay contiguous when entries are skipped.
                if (info != null && info.definition.type == "shop")
                {
                    var item = GetTab(index);
                    item.Init(info);
                    item.SetSelect(false);
                    if (_selectItem == null)
                    {
                        _selectItem = item;
                    }
                    if (_pilePrizeInfo == null && info.definition.childList.Count > 0)
                    {
                        uint[] ids = ActivityShopDefinitionUtil.GetRelationId(info.definition.childList[0] as ActivityShopDefinition);
                        // The link is taken from the first relation id, and only when at least two
                        // ids exist and that activity's type is "pilePrize".
                        if (ids != null && ids.Length >= 2)
                        {
                            var relationInfo = ActivityManager.GetActivityInfo(ids[0]);
                            if (relationInfo != null && relationInfo.definition.type == "pilePrize")
                            {
                                this._pilePrizeInfo = relationInfo;
                            }
                        }
                    }
                    index++;
                }
            }
            // Tabs left over from a longer list are hidden.
            for (int i = index; i < _tabList.Count; i++)
            {
                _tabList[i].gameObject.SetActive(false);
            }

            if (_selectItem != null)
            {
                _selectItem.SetSelect(true);
                RefreshUI();
            }

            if (_pilePrizeInfo != null)
            {
                // GetListById may give null. RefreshStep then leaves the level and bar untouched.
                _pilePrizeInfos = ActivityManager.activityPilePrizeHandler.GetListById(_pilePrizeInfo);
                if (_pilePrizeInfos != null)
                {
                    _pilePrizeInfos.Sort(InfoSort);
                }
            }
            RefreshStep();
        }

        /// <summary>
        /// Scans from the last step backwards for the highest completed one. The level is its index
        /// plus one, and the bar targets the next step, or that same step when it is the last. With
        /// targets 100, 300 and 600 and the first two completed, the level is 2 and 450 progress
        /// shows as 450/600. With none completed, the level is 0 and the first step is used.
        /// </summary>
        private void RefreshStep()
        {
            if (_pilePrizeInfos != null && _pilePrizeInfos.Count > 0)
            {
                int lv = 0;
                PilePrizeInfo nextInfo = _pilePrizeInfos[0];
                for (int i = _pilePrizeInfos.Count - 1; i >= 0; i--)
                {
                    if (_pilePrizeInfos[i].IsStepComplete)
                    {
                        lv = i + 1;
                        int nextIndex = i + 1;
                        if (nextIndex < _pilePrizeInfos.Count)
                        {
                            nextInfo = _pilePrizeInfos[nextIndex];
                        }
                        else
                        {
                            nextInfo = _pilePrizeInfos[i];
                        }
                        break;
                    }
                }
                _lvLabel.text = lv.ToString();
                _bar.value = nextInfo.CurrentStep / (float)nextInfo.processParam.stepMax;
                // Progress above the target is shown as target/target. For example, 700 against
                // 600 is written 600/600.
                if (nextInfo.CurrentStep > nextInfo.processParam.stepMax)
                {
                    _proLabel.text = string.Format("{0}/{1}", nextInfo.processParam.stepMax, nextInfo.processParam.stepMax);
                }
                else
                {
                    _proLabel.text = string.Format("{0}/{1}", nextInfo.CurrentStep, nextInfo.processParam.stepMax);
                }
            }
        }

        /// <summary>
        /// Orders steps by stepMax, ascending. Equal targets compare as 0, so their order is left
        /// to the sort.
        /// </summary>
        private int InfoSort(PilePrizeInfo x, PilePrizeInfo y)
        {
            if (x.processParam.stepMax > y.processParam.stepMax)
            {
                return 1;
            }
            else if (x.processParam.stepMax < y.processParam.stepMax)
            {
                return -1;
            }

            return 0;
        }

        private void RefreshUI()
        {
            if (_selectItem != null)
            {
                _panel.Init(_selectItem.activityInfo);
            }
        }

        /// <summary>
        /// Reuses a pooled tab when one exists at the index. Otherwise it adds a new child from the
        /// prefab, and only new tabs get their click handler here.
        /// </summary>
        private ActivityGmShopMainTab GetTab(int index)
        {
            if (index < _tabList.Count)
            {
                var item = _tabList[index];
                item.gameObject.SetActive(true);
                return item;
            }
            else
            {
                var item = NGUITools.AddChild(_grid.gameObject, _tabPrefab).transform
                    .GetOrAddHotfixItemComponent<ActivityGmShopMainTab>();
                UIEventListener.Get(item.gameObject).onClick += OnTabClick;
                _tabList.Add(item);
                return item;
            }
        }

        public override void OnClose(GameObject button = null) { }
        public override void OnDestory() { }

        public override void OnDisable()
        {
            _selectItem = null;
            for (int i = 0; i < _tabList.Count; i++)
            {
                UIEventListener.Get(_tabList[i].gameObject).onClick -= OnTabClick;
            }
            ActivityManager.activityPilePrizeHandler.OnTargetUpdate -= OnTargetUpdate;
        }

        public override void OnEnable()
        {
            for (int i = 0; i < _tabList.Count; i++)
            {
                // Removing before adding keeps exactly one click handler per tab, whether the tab
                // was created before or after this call.
                UIEventListener.Get(_tabList[i].gameObject).onClick -= OnTabClick;
                UIEventListener.Get(_tabList[i].gameObject).onClick += OnTabClick;
            }
            ActivityManager.activityPilePrizeHandler.OnTargetUpdate += OnTargetUpdate;
        }

        private void OnTargetUpdate(PilePrizeInfo info)
        {
            if (_pilePrizeInfo != null && info.Id == _pilePrizeInfo.id)
            {
                RefreshStep();
            }
        }

        private void OnTabClick(GameObject go)
        {
            var hotfixItem = go.GetComponent<HotfixItem>();
            if (hotfixItem != null && hotfixItem.panel is ActivityGmShopMainTab)
            {
                var item = hotfixItem.panel as ActivityGmShopMainTab;
                // Clicking the tab that is already selected does nothing, so the embedded panel is
                // not re-initialised.
                if (item != _selectItem)
                {
                    if (_selectItem != null)
                    {
                        _selectItem.SetSelect(false);
                    }
                    _selectItem = item;
                    _selectItem.SetSelect(true);
                    RefreshUI();
                }
            }
        }

        public override void Start() { }
    }
}
