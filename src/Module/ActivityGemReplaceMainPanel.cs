/*
 * Shows one tab per child definition of a gem-replace activity, and hands the definition of the
 * chosen tab to an embedded ActivityGemReplaceGroup hotfix panel. Init fills the tab labels, hides
 * spare tabs, builds a resource bar from the cost items and starts the end-time countdown when the
 * activity has an end time. OnEnable and OnDisable attach and detach the tab and help handlers. A
 * tab change reaches the group through OnSelectChanged, which ignores indices outside the
 * definition list.
 */
using System;
using System.Collections.Generic;
using Qingame;
using Qingame.Utils;
using UnityEngine;
using Dalnoro.App.Activity;
using Dalnoro.App.UI;
using Dalnoro.App.Utils;
using Dalnoro.Defined;
using Dalnoro.Hotfix;
using Dalnoro.Mount;

namespace Dalnoro.Module
{
    public class ActivityGemReplaceMainPanel : IGameHotFixPanelInterface
    {
        private List<ActivityGemReplaceDefinition> _defList = new List<ActivityGemReplaceDefinition>();

        private UIGrid _grid;
        private TabBar _bar;
        private ActivityGemReplaceGroup _group;
        private UILabel _timeLabel;

        private GameObject _helpButton;
        private GameObject _resBar;

        private ActivityInfo _info;

        public override void Awake()
        {
            maskClickClose = false;

            // The tab bar is built from the existing children named "Item", so the number of tabs
            // is fixed by the prefab. Init shows only as many as there are definitions.
            _bar = transform.Find("TabBar").AddComponent<TabBar>();
            _bar.Initialize("Item");
            _grid = _bar.transform.GetComponent<UIGrid>();

            _helpButton = transform.Find("HelpButton").gameObject;
            _timeLabel = transform.Find("TimeLabel").GetComponent<UILabel>();

            // The group area is driven by a hotfix panel looked up by name. It draws icons at size
            // 75 and uses this panel's TextureMount.
            var item = transform.Find("Group").AddComponent<HotfixItem>();
            item.InitWithHotfixName(nameof(ActivityGemReplaceGroup));
            _group = item.panel as ActivityGemReplaceGroup;
            _group.mount = transform.GetComponent<TextureMount>();
            _group.iconSize = 75;

            _resBar = transform.Find("ResourcesBar").gameObject;
        }

        /// <summary>
        /// Turns the given item ids into a resource toolbar widget, named after this object and
        /// placed top-left inside the ResourcesBar node.
        /// </summary>
        private void AddBar(params uint[] ids)
        {
            var list = ComponentUtil.CreateResourceBar(ids);
            var info = new ResourcesToolBarInfo();
            info.parent = this._resBar;
            info.infoList = list;
            UIManager.ShowWidget("ResourcesToolBar", gameObject.name + "ResourcesToolBar", info, "tl", 0, 0);
        }

        public override void Init(object obj = null, bool isResume = false)
        {
            _info = obj as ActivityInfo;
            // The list is cleared first, so repeated Init calls rebuild it rather than append to
            // it.
            _defList.Clear();

            if (_info != null)
            {
                // An end time of DateTime.MinValue counts as no end, and the countdown label stays
                // hidden.
                if (_info.endTime == DateTime.MinValue)
                {
                    _timeLabel.gameObject.SetActive(false);
                }
                else
                {
                    _timeLabel.gameObject.SetActive(true);
                    RefreshTime();
                    // The tick is removed before it is added, so calling Init again does not
                    // register RefreshTime twice.
                    Tick.RemoveSecondsInvoke(RefreshTime);
                    Tick.AddSecondsInvoke(RefreshTime);
                }

                List<uint> ids = new List<uint>();
                for (var i = 0; i < _info.definition.childList.Count; i++)
                {
                    var childDef = this._info.definition.childList[i] as ActivityGemReplaceDefinition;
                    this._defList.Add(childDef);
                    // A cost id of 0 is skipped and repeats are dropped. Three children costing
                    // items 5, 5 and 0 give a toolbar with item 5 only.
                    if (childDef.costId != 0 && !ids.Contains(childDef.costId))
                    {
                        ids.Add(childDef.costId);
                    }
                }

                AddBar(ids.ToArray());

                for (var i = 0; i < _bar.items.Count; i++)
                {
                    var item = this._bar.items[i];
                    if (i < this._defList.Count)
                    {
                        var def = this._defList[i];
                        item.target.gameObject.SetActive(true);
                        if (item.normalTarget != null)
                        {
                            var label = item.normalTarget.GetComponentInChildren<UILabel>();
                            if (label != null)
                            {
                                label.text = def.name;
                            }
                        }
                        if (item.selectTarget != null)
                        {
                            var label = item.selectTarget.GetComponentInChildren<UILabel>();
                            if (label != null)
                            {
                                label.text = def.name;
                            }
                        }
                    }
                    else
                    {
                        item.target.gameObject.SetActive(false);
                    }
                }
                _grid.Reposition();
                // Selection is set after the labels and grid are ready, and the first tab becomes
                // the active one.
                this._bar.SelectIndex = 0;
                
            }
        }

        private void RefreshTime()
        {
            if (_info != null)
            {
                string timeStr = string.Empty;
                ActivityManager.GetActivityTimeDes(out timeStr, _info, true);
                _timeLabel.text = timeStr;
            }
        }

        public override void OnClose(GameObject button = null) { }
        public override void OnDestory() { }

        public override void OnDisable()
        {
            UIEventListener.Get(_helpButton).onClick -= OnHelpClick;
            _bar.OnSelectChanged -= OnSelectChanged;
            // The countdown stops while the panel is closed; Init starts it again when it opens.
            Tick.RemoveSecondsInvoke(RefreshTime);
            // Clearing the selection leaves no tab active while the panel is closed.
            // OnSelectChanged's range check ignores an index of -1.
            _bar.SelectIndex = -1;
        }

        public override void OnEnable()
        {
            UIEventListener.Get(_helpButton).onClick += OnHelpClick;
            _bar.OnSelectChanged += OnSelectChanged;
        }

        void OnSelectChanged(int index)
        {
            if (index >= 0 && index < this._defList.Count)
            {
                this._group.Init(_info, this._defList[index]);
            }
        }

        private void OnHelpClick(GameObject go)
        {
            UIManager.ShowModule("DesPanel", TextDefined.GetInstance().GetDefinition("ActivityGemReplace"));
        }

        public override void Start() { }
    }
}
