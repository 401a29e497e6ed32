/*
 * Loop-list cell showing a single award icon. Init takes a HotfixCurrencyLoopBaseInfo and draws
 * the first AwardInfoDefinition stored under "geDef" in its extended dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalnoro.App.AssetHandle;
using Dalnoro.App.UI;
using Dalnoro.Defined;
using Dalnoro.Enums;
using Dalnoro.App.Loader;
using Dalnoro.Hotfix;

namespace Dalnoro.Module
{
    public class ActivityGoldenEggsAwardItem : IGameHotFixLoopItemInterface
    {
        private CommonIcon _icon;
        private HotfixCurrencyLoopBaseInfo _baseInfo;
        private List<AwardInfoDefinition> _awardList;

        public override void Awake()
        {
            _icon = AssetManager.AddUIComponent<CommonIcon>(this.gameObject);
            // The drag component passes drags that start on the icon to the surrounding scroll
            // view, so the list still scrolls.
            _icon.AddComponent<UIDragScrollView>();
            _icon.SetSize(100, 100);
        }

        public override void Init(object obj)
        {
            this._baseInfo = obj as HotfixCurrencyLoopBaseInfo;
            if (_baseInfo.hotfixExtendedDict != null)
            {
                object geDef = null;
                // A missing dictionary or key, a value of another type, or an empty list leaves
                // the icon as it was. Only the first award of the list is shown.
                if (_baseInfo.hotfixExtendedDict.TryGetValue("geDef", out geDef))
                {
                    this._awardList = geDef as List<AwardInfoDefinition>;
                    if (this._awardList != null && this._awardList.Count > 0)
                    {
                        AwardInfoDefinition def = this._awardList[0];
                        UIUtil.UpdateIconShow(_icon, def.id, def.type, def.count, false, this._icon.gameObject,
                            TipsTriggerType.Press, CommonIcon.ICON_TYPE_2);
                    }
                }
            }
        }

        public override void OnDestory() { }
        public override void OnDisable() { }
        public override void OnEnable() { }
        public override void OnItemSelected(bool flag) { }
        public override void PlayStartTween(float delay, float time) { }
        public override void RefreshUI() { }
        public override void Start() { }
    }
}
