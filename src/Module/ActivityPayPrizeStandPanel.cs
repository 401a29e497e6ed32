/*
 * Lists the tiers of a "payPrize" activity in a vertical loop scroll view whose rows come from the
 * "ActivityPayPrizeStandItem" prefab, and shows the total paid. Init wraps each child definition
 * in an ActivityPayPrizeItemInfo stored under the "info" key, the key the row reads. Unclaimed
 * tiers come first and claimed ones last. OnEnable hooks the help button plus the push and
 * pay-amount events, and OnDisable and OnDestory remove them along with the seconds tick.
 */
using Meldera.Event;
using Meldera.Utils;
using System.Collections.Generic;
using Dalnoro.Defined;
using Dalnoro.App.UI;
using Dalnoro.App.Activity;
using UnityEngine;
using Dalnoro.Enums;
using Dalnoro.Mount;
using Dalnoro.Hotfix;

namespace Dalnoro.Module
{
    public class ActivityPayPrizeStandPanel : IGameHotFixPanelInterface
    {
        #region MemberDefine

        private UILabel _stepLabel;
        private GameObject _helpButton;
        private ActivityInfo _info;
        private HotfixCurrencyLoopScrollView _sv;
        private PrefabMount _prefabMount;
        #endregion




        #region BaseMethod

        public override void Awake()
        {
            _prefabMount = transform.GetComponent<PrefabMount>();
            GameObject prefab = _prefabMount.GetGameObject("ActivityPayPrizeStandItem");
            _sv = transform.Find("ScrollView").AddComponent<HotfixCurrencyLoopScrollView>();
            UIGrid grid = _sv.transform.Find("Grid").GetComponent<UIGrid>();
            // Row cell size is read from the Grid already laid out in the scene, so resizing that
            // grid changes row spacing.
            _sv.ConfigScrollView(prefab, ArrangeDirection.VERTICAL, grid.cellWidth, grid.cellHeight, 0, 1);
            _sv.isImmediately = true;
            _sv.immediatelyNum = 6;
            _stepLabel = transform.Find("StepLabel").GetComponent<UILabel>();
            _helpButton = transform.Find("HelpButton").gameObject;
        }

        public override void Init(object obj = null, bool isResume = false)
        {
            _info = obj as ActivityInfo;
            // A null argument or another activity type leaves the list and step label unchanged.
            if (_info != null && _info.definition.type == "payPrize")
            {
                RefreshStep();
                List<HotfixCurrencyLoopBaseInfo> list = new List<HotfixCurrencyLoopBaseInfo>();
                List<HotfixCurrencyLoopBaseInfo> overList = new List<HotfixCurrencyLoopBaseInfo>();
                for (int i = 0; i < _info.definition.childList.Count; i++)
                {
                    ActivityPayPrizeDefinition def = _info.definition.childList[i] as ActivityPayPrizeDefinition;
                    ActivityPayPrizeItemInfo itemInfo = new ActivityPayPrizeItemInfo();
                    itemInfo.Init(_info, def);
                    HotfixCurrencyLoopBaseInfo baseInfo = new HotfixCurrencyLoopBaseInfo();
                    baseInfo.hotfixExtendedDict = new Dictionary<string, object>();
                    baseInfo.hotfixExtendedDict["info"] = itemInfo;
                    // Claimed tiers are collected apart and appended last, keeping definition
                    // order within each group. For tiers A (claimed), B and C, the order becomes
                    // B, C, A.
                    if (ActivityManager.IsGetAwardOver(itemInfo.info, itemInfo.def))
                    {
                        overList.Add(baseInfo);
                    }
                    else
                    {
                        string showNum;
                        // An unclaimed tier with a "showNum" value appears only once step reaches
                        // it. With showNum "100", step 80 hides the tier and step 120 shows it.
                        // Claimed tiers are listed regardless of showNum.
                        if (def.passHotData.TryGetValue("showNum", out showNum))
                        {
                            if (showNum.ToInt32() <= _info.step)
                            {
                                list.Add(baseInfo);
                            }
                        }
                        else
                        {
                            list.Add(baseInfo);
                        }
                    }
                }
                list.AddRange(overList);
                _sv.Init(list);
            }
        }

        void RefreshStep()
        {
            // Uses the same conversion as the rows: step is cast to int and multiplied by 100, so
            // step 30 is passed as 600 would be for payNum 6, i.e. as 3000.
            _stepLabel.text = HotPayDefined.GetPriceByNum((int)_info.step * 100);
        }

        void SecondsInvoke()
        {
            RefreshTime();
        }

        void RefreshTime()
        {
            string tmp1;
            ActivityManager.GetActivityTimeDes(out tmp1, _info);
        }

        public override void OnClose(GameObject button = null) { }
        /// <summary>
        /// OnDestory and OnDisable both remove the seconds callback, whichever runs first.
        /// </summary>
        public override void OnDestory() {
            Tick.RemoveSecondsInvoke(SecondsInvoke);
        }
        public override void OnDisable() {
            Tick.RemoveSecondsInvoke(SecondsInvoke);
            UIEventListener.Get(_helpButton).onClick -= OnHelpClick;
            ActivityManager.OnServicePushActivityChange -= OnServicePushActivityChange;
            ActivityManager.OnPayAmountEvent -= OnPayAmountEvent;
        }


        public override void OnEnable() {
            UIEventListener.Get(_helpButton).onClick += OnHelpClick;
            ActivityManager.OnServicePushActivityChange += OnServicePushActivityChange;
            ActivityManager.OnPayAmountEvent += OnPayAmountEvent;
        }

        /// <summary>
        /// Both event handlers only re-run RefreshTime. Rows refresh themselves through their own
        /// subscriptions.
        /// </summary>
        private void OnPayAmountEvent(int obj)
        {
            RefreshTime();
        }

        private void OnServicePushActivityChange(uint id, bool isNew)
        {
            RefreshTime();
        }

        void OnHelpClick(GameObject go)
        {
            // The help panel shows the text definition keyed "ActivitySharkPayPrize".
            UIManager.ShowModule("DesPanel", TextDefined.GetInstance().GetDefinition("ActivitySharkPayPrize"));
        }
        public override void Start() { }
        #endregion




        #region Callback

        #endregion

    }
}
