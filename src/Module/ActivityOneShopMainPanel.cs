/*
 * Shows a standalone shop activity by passing it to a HotfixActivityUsualPanel that Awake attaches
 * to the "ActivityOneShopPanel" child. Init takes the activity from its argument or, failing that,
 * from HotfixActivityManager.GetAccountAward, and hides the module if neither gives one. For an
 * "accountAward" activity whose first child is a free shop entry with exactly one limited claim
 * left, the close button is hidden and the panel listens for that entry's award result. A
 * successful claim closes the module and a failed claim brings back the close button. The two
 * handlers are removed on every Init, OnDisable and OnDestory.
 */
using UnityEngine;
using Dalnoro.Enums;
using Dalnoro.Hotfix;
using Dalnoro.App.UI;
using Dalnoro.App.Activity;
using Dalnoro.Defined;

namespace Dalnoro.Module
{
    public class ActivityOneShopMainPanel : IGameHotFixPanelInterface
    {
        #region MemberDefine

        HotfixActivityUsualPanel _panel;
        GameObject _closeButton;
        ActivityInfo _activityInfo;
        ActivityShopDefinition _oneDef;
        #endregion




        #region BaseMethod

        public override void Awake()
        {
            // Mask clicks do not close this panel, so the close button and, in the forced-claim
            // case, the award result decide when it closes.
            maskClickClose = false;
            _panel = transform.Find("ActivityOneShopPanel").AddComponent<HotfixActivityUsualPanel>();
            _closeButton = transform.Find("CloseButton").gameObject;
        }

        public override void Init(object obj = null, bool isResume = false)
        {
            // Cleared on every Init so an entry from an earlier Init can no longer match award
            // events.
            _oneDef = null;
            _activityInfo = obj as ActivityInfo;
            if (_activityInfo == null)
            {
                _activityInfo = HotfixActivityManager.GetAccountAward();
            }
            if (_activityInfo == null)
            {
                UIManager.HideModule(HotfixUIModuleName.ActivityOneShopMainPanel, true);
                Debug.LogError("没有配独立展示商店活动");
                return;
            }
            _panel.Init(_activityInfo);
            _closeButton.SetActive(true);
            // Unsubscribe before the forced-claim check so repeated Init calls never stack
            // handlers; they are re-added only when that check passes.
            ActivityManager.OnGetActivityAwardEvent -= OnGetActivityAwardEvent;
            HotActivityManager.HotfixOnGetActivityAwardError -= HotfixOnGetActivityAwardError;
            if (_activityInfo.definition.subType == "accountAward" && _activityInfo.definition.childList.Count > 0)
            {
                ActivityShopDefinition def = _activityInfo.definition.childList[0] as ActivityShopDefinition;
                if (def != null)
                {
                    // A free entry has awardId 0 and an empty cost list.
                    if (def.awardId == 0 && def.costList.list.Count <= 0)
                    {
                        bool hasLimit;
                        int left = ActivityManager.GetAwardLeftTimes(_activityInfo, def, out hasLimit);
                        // With a limit of one unclaimed use, left is 1 and the claim is forced.
                        // Once it has been claimed, left is 0 and the close button stays visible.
                        if (hasLimit && left == 1)
                        {
                            _closeButton.SetActive(false);
                            _oneDef = def;
                            ActivityManager.OnGetActivityAwardEvent += OnGetActivityAwardEvent;
                            HotActivityManager.HotfixOnGetActivityAwardError += HotfixOnGetActivityAwardError;
                        }
                    }
                }
            }
        }

        void HotfixOnGetActivityAwardError(uint id, uint subId)
        {
            // Matches on both id and subId, so errors for other entries of the same activity are
            // ignored.
            if (_oneDef != null && id == _oneDef.id && subId == _oneDef.subId)
            {
                _closeButton.SetActive(true);
            }
        }
        void OnGetActivityAwardEvent(uint id, uint subId, string type)
        {
            if (_oneDef != null && id == _oneDef.id && subId == _oneDef.subId)
            {
                // The one allowed claim succeeded, so the panel closes itself.
                UIManager.HideModule(HotfixUIModuleName.ActivityOneShopMainPanel, true);
            }
        }
        public override void OnClose(GameObject button = null) { }
        public override void OnDestory() {
            ActivityManager.OnGetActivityAwardEvent -= OnGetActivityAwardEvent;
            HotActivityManager.HotfixOnGetActivityAwardError -= HotfixOnGetActivityAwardError;
        }
        public override void OnDisable() {
            ActivityManager.OnGetActivityAwardEvent -= OnGetActivityAwardEvent;
            HotActivityManager.HotfixOnGetActivityAwardError -= HotfixOnGetActivityAwardError;
        }
        public override void OnEnable() { }
        public override void Start() { }

        #endregion
    }
}
