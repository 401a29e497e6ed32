/*
 * Lists the pile-prize entries of one activity in a vertical loop scroll view, with the activity's
 * name and description above. Awake attaches a HotfixCurrencyLoopBaseItem to the row prefab and
 * names ActivityPilePrizeSolitarySubItem as its hotfix type, so rows created from the prefab use
 * that class. RefreshItemList pairs each child definition with the PilePrizeInfo of the same subId
 * from activityPilePrizeHandler. Only matched pairs become rows, stored under the key "Info" with
 * a capital I.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalnoro.App.Activity;
using Dalnoro.App.UI;
using Dalnoro.Hotfix;
using Dalnoro.Mount;

namespace Dalnoro.Module
{
    public class ActivityPilePrizeSolitarySubPanel : IGameHotFixPanelInterface
    {
        #region MemberDefine

        private UILabel _desLabel;
        private UILabel _nameLabel;
        private PrefabMount _prefabMount;
        private HotfixCurrencyLoopScrollView _scrollView;
        private ActivityInfo _activityInfo;

        #endregion


        #region BaseMethod

        public override void Awake()
        {
            _prefabMount = transform.GetComponent<PrefabMount>();
            GameObject prefab = _prefabMount.GetGameObject("ActivityPilePrizeSolitarySubItem");
            // The prefab is set up before ConfigScrollView so every row cloned from it already
            // carries the hotfix item.
            HotfixCurrencyLoopBaseItem item = prefab.AddComponent<HotfixCurrencyLoopBaseItem>();
            item.hotfixName = typeof(ActivityPilePrizeSolitarySubItem).Name;
            item.InitAwake();
            _scrollView = transform.Find("ScrollView").AddComponent<HotfixCurrencyLoopScrollView>();
            // Rows use a fixed 200 × 145 cell here rather than reading a grid's size.
            _scrollView.ConfigScrollView(prefab, ArrangeDirection.VERTICAL, 200, 145, 0, 1);
            // Raises the scroll view panel's draw order by 3.
            _scrollView.GetComponent<UIPanel>().addOrder = 3;

            _desLabel = transform.Find("DesLabel").GetComponent<UILabel>();
            _nameLabel = transform.Find("Title/TitleLabel").GetComponent<UILabel>();
        }

        public override void Init(object obj = null, bool isResume = false)
        {
            _activityInfo = obj as ActivityInfo;
            if (_activityInfo != null)
            {
                _desLabel.text = _activityInfo.definition.des;
                _nameLabel.text = _activityInfo.definition.name;
                RefreshItemList();
            }
        }
        void RefreshItemList()
        {
            List<HotfixCurrencyLoopBaseInfo> itemList = new List<HotfixCurrencyLoopBaseInfo>();
            // If the handler returns null, the view is still initialised with an empty list, so
            // any earlier rows are replaced.
            List<PilePrizeInfo> pilePrizeInfos = ActivityManager.activityPilePrizeHandler.GetListById(_activityInfo);
            if (pilePrizeInfos != null)
            {
                for (int i = 0; i < _activityInfo.definition.childList.Count; i++)
                {
                    ActivityPilePrizeDefinition childDef = _activityInfo.definition.childList[i] as ActivityPilePrizeDefinition;
                    ActivityPilePrizeItemInfo itemInfo = new ActivityPilePrizeItemInfo();
                    itemInfo.activityInfo = _activityInfo;
                    itemInfo.activityDef = childDef;
                    // Find returns the first entry with a matching subId, or null. For children
                    // with subIds 1, 2 and 3 and server entries for 1 and 3, two rows are shown.
                    itemInfo.pInfo = pilePrizeInfos.Find(p => { return p.subId == itemInfo.activityDef.subId; });
                    if (itemInfo.pInfo != null)
                    {
                        HotfixCurrencyLoopBaseInfo info = new HotfixCurrencyLoopBaseInfo();
                        info.hotfixExtendedDict = new Dictionary<string, object>();
                        info.hotfixExtendedDict["Info"] = itemInfo;
                        itemList.Add(info);
                    }
                }
            }
            _scrollView.Init(itemList);
        }

        public override void OnClose(GameObject button = null) { }
        public override void OnDestory() { }
        public override void OnDisable() { }
        public override void OnEnable() { }
        public override void Start() { }
        #endregion
    }
}
