/*
 * Shows the activity passed to Init through a HotfixActivityUsualPanel attached in Awake to the
 * "ActivityOutShopPanel" child, with mask-click closing turned off.
 */
using UnityEngine;
using Dalnoro.Enums;
using Dalnoro.Hotfix;
using Dalnoro.App.UI;
using Dalnoro.App.Activity;
using Dalnoro.Defined;

namespace Dalnoro.Module
{
    public class ActivityOutShopMainPanel : IGameHotFixPanelInterface
    {
        #region MemberDefine

        HotfixActivityUsualPanel _panel;
        #endregion




        #region BaseMethod

        public override void Awake()
        {
            maskClickClose = false;
            _panel = transform.Find("ActivityOutShopPanel").AddComponent<HotfixActivityUsualPanel>();
        }

        public override void Init(object obj = null, bool isResume = false)
        {
            // There is no fallback lookup here. A null or non-ActivityInfo argument only logs an
            // error, and the inner panel keeps whatever it showed before.
            ActivityInfo info = obj as ActivityInfo;
            if (info == null)
            {
                Debug.LogError("没有配独立展示商店活动");
                return;
            }
            _panel.Init(info);
        }
        public override void OnClose(GameObject button = null) { }
        public override void OnDestory() { }
        public override void OnDisable() { }
        public override void OnEnable() { }
        public override void Start() { }

        #endregion
    }
}
