/*
 * Renders one row of the pay-prize list: one tier's required payment, its award icons, and a claim
 * button. Init takes the ActivityPayPrizeItemInfo from the "info" key of the loop entry's extended
 * dictionary. RefreshUI then builds the icons and calls Refresh, which sets the button and the
 * icon selection from the claim state. OnEnable subscribes the click and four ActivityManager
 * events. Each event handler re-runs Refresh when the event concerns this row's activity, and
 * OnDisable removes the subscriptions and calls the icon cache's OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalnoro.Defined;
using Dalnoro.Enums;
using Dalnoro.Hotfix;
using Dalnoro.App.Cache;
using Dalnoro.App.UI;
using Dalnoro.App.Activity;

namespace Dalnoro.Module
{
    public class ActivityPayPrizeStandItem : IGameHotFixLoopItemInterface
    {
        #region MemberDefine

        /// <summary>
        /// Icons are reused across RefreshUI calls; surplus ones are hidden rather than removed.
        /// </summary>
        private ListCache<CommonIcon> _iconList = new ListCache<CommonIcon>();
        ActivityPayPrizeItemInfo _info;

        UILabel _desLabel;
        UILabel _stepLabel;
        UIScrollView _scrollView;
        UIGrid _iconGrid;
        UISprite _getButton;
        #endregion



        #region BaseMethod

        public override void Awake()
        {
            Transform trans = gameObject.transform;
            _stepLabel = trans.Find("StepLabel").GetComponent<UILabel>();
            _getButton = trans.Find("GetAwardBtn").GetComponent<UISprite>();

            _scrollView = trans.Find("ScrollView").GetComponent<UIScrollView>();
            _iconGrid = _scrollView.transform.Find("Grid").GetComponent<UIGrid>();

            _desLabel = trans.Find("DesLabel").GetComponent<UILabel>();
            // The icon scroll view has its own UIPanel, so its draw order is set separately from
            // the row's.
            UIUtil.UpdatePanelOrder(_scrollView.GetComponent<UIPanel>(), 2);
        }

        /// <summary>
        /// info==HotfixCurrencyLoopBaseInfo.hotfixExtendedDict[info]==ActivityPayPrizeItemInfo
        /// </summary>
        public override void Init(object obj)
        {
            // Reset first so a missing or wrongly typed "info" entry leaves _info null. RefreshUI,
            // OnGetClick and every event handler then do nothing, which also keeps Refresh from
            // running on null.
            _info = null;
            HotfixCurrencyLoopBaseInfo baseInfo = obj as HotfixCurrencyLoopBaseInfo;
            if (baseInfo != null && baseInfo.hotfixExtendedDict != null)
            {
                object tmpObj;
                if (baseInfo.hotfixExtendedDict.TryGetValue("info", out tmpObj))
                {
                    _info = tmpObj as ActivityPayPrizeItemInfo;
                }
            }
        }

        #endregion


        #region UI

        #region CallBack

        void OnGetActivityAwardEvent(uint id, uint subId, string type)
        {
            // Checks id, type and subId, so only this tier refreshes after a claim. The join and
            // push handlers below check only the activity, so every row of that activity
            // refreshes.
            if (_info != null && id == _info.info.id && type == _info.info.definition.type && subId == _info.def.subId)
            {
                Refresh();
            }
        }

        void OnGetActivityListInfo()
        {
            if (_info != null)
            {
                Refresh();
            }
        }

        void OnJoinActivityEvent(uint id, uint step, string type, int? param)
        {
            if (_info != null && id == _info.info.id && type == _info.info.definition.type)
            {
                Refresh();
            }
        }

        void OnServicePushActivityChange(uint id, bool isNew)
        {
            if (_info != null && id == _info.info.id)
            {
                Refresh();
            }
        }
        #endregion



        void Refresh()
        {
            // step is compared with the tier's payNum. For example, step 30 against payNum 50
            // means the button is grayed, while step 50 or more enables it.
            long step = _info.info.step;
            bool payNumIsDone = false;
            if (step >= _info.def.payNum)
            {
                payNumIsDone = true;
            }
            // payNum is cast to int and multiplied by 100 before formatting, so payNum 6 is passed
            // as 600.
            _stepLabel.text = HotPayDefined.GetPriceByNum((int)_info.def.payNum * 100);
            List<CommonIcon> list = _iconList.GetList();
            // A claimed tier marks all its icons as selected and hides the button.
            if (ActivityManager.IsGetAwardOver(_info.info, _info.def))
            {
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].isSelect = true;
                }
                _getButton.gameObject.SetActive(false);
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].isSelect = false;
                }
                // Auto-prize tiers never show a button. Manual tiers show it, grayed until payNum
                // is reached.
                if (!_info.def.isAutoPrize)
                {
                    _getButton.gameObject.SetActive(true);
                    if (payNumIsDone)
                    {
                        _getButton.SetGray(false);
                    }
                    else
                    {
                        _getButton.SetGray(true);
                    }
                }
                else
                {
                    _getButton.gameObject.SetActive(false);
                }
            }
        }

        #endregion


        #region BaseMethod



        public override void OnDestory() { }

        public override void OnDisable()
        {
            // Mirrors OnEnable exactly, so an enable/disable cycle leaves no duplicate handlers.
            UIEventListener.Get(_getButton.gameObject).onClick -= OnGetClick;
            ActivityManager.OnGetActivityAwardEvent -= OnGetActivityAwardEvent;
            ActivityManager.OnGetActivityListInfo -= OnGetActivityListInfo;
            ActivityManager.OnJoinActivityEvent -= OnJoinActivityEvent;
            ActivityManager.OnServicePushActivityChange -= OnServicePushActivityChange;
            _iconList.OnDisable();
        }

        public override void OnEnable()
        {
            UIEventListener.Get(_getButton.gameObject).onClick += OnGetClick;
            ActivityManager.OnGetActivityAwardEvent += OnGetActivityAwardEvent;
            ActivityManager.OnGetActivityListInfo += OnGetActivityListInfo;
            ActivityManager.OnJoinActivityEvent += OnJoinActivityEvent;
            ActivityManager.OnServicePushActivityChange += OnServicePushActivityChange;
        }

        void OnGetClick(GameObject go)
        {
            if (_info != null)
            {
                // The payment check is repeated here, so a click below payNum shows a tip instead
                // of sending a claim request.
                if (_info.info.step < _info.def.payNum)
                {
                    UIManager.ShowFloatTips(LangDefined.GetText("未到达指定充值金额"));
                    return;
                }
                ActivityManager.ReqGetActivityAward(_info.info.id, _info.def.subId);
            }
        }

        public override void OnItemSelected(bool flag)
        {
        }

        public override void PlayStartTween(float delay, float time)
        {
        }

        /// <summary>
        /// Builds one icon per award entry, reusing cached icons by index and taking new ones from
        /// GameObjectPoolManager.iconCache under the grid. For example, 3 awards with 5 cached
        /// icons shows icons 0–2 and hides 3–4.
        /// </summary>
        public override void RefreshUI()
        {
            if (_info != null)
            {
                _desLabel.text = _info.def.des;
                List<AwardInfoDefinition> list = _info.def.award.list;
                for (int i = 0; i < list.Count; i++)
                {
                    CommonIcon icon = null;
                    if (i < _iconList.Count)
                    {
                        icon = _iconList[i];
                        icon.gameObject.SetActive(true);
                    }
                    else
                    {
                        icon = GameObjectPoolManager.iconCache.AddComponent(_iconGrid.gameObject);
                        _iconList.Add(icon);
                    }
                    // The drag component lets a drag that starts on an icon scroll the row's icon
                    // list.
                    icon.AddComponent<UIDragScrollView>();
                    icon.SetSize(80, 80);
                    UIUtil.UpdateIconShow(icon, list[i].id, list[i].type, list[i].count, false, icon.gameObject, TipsTriggerType.Press);
                    icon.isTrigger = true;
                }
                // Hides cached icons beyond the current award count.
                for (int i = list.Count; i < _iconList.Count; i++)
                {
                    _iconList[i].gameObject.SetActive(false);
                }
                // After icons change, the grid is re-laid out and the scroll position reset before
                // the claim state is applied.
                _iconGrid.repositionNow = true;
                _scrollView.ResetPosition();
                Refresh();
            }
        }

        public override void Start()
        {
        }

        #endregion




        #region Callback

        #endregion
    }
}
