/*
 * Shows one cumulative-day reward in a looping list. Awake builds a 100x100 CommonIcon on the
 * item's own object and finds the caption label. Init takes the ActivityCardDayIconInfo stored
 * under the "Info" key of the passed data. RefreshUI then draws the award and a localized
 * day-count caption, so Init must run before RefreshUI.
 */
using Dalnoro.App.UI;
using Dalnoro.Defined;
using Dalnoro.Enums;
using Dalnoro.Hotfix;

namespace Dalnoro.Module
{
    public class ActivityCardDayPreviewItem : IGameHotFixLoopItemInterface
    {
        private CommonIcon icon;
        private UILabel _label;
        private ActivityCardDayIconInfo Info;

        public override void Awake()
        {
            this.icon = Dalnoro.App.Loader.AssetManager.AddUIComponent<CommonIcon>(this.gameObject);
            this.icon.SetSize(100, 100, false);
            // Lets a drag that starts on the icon scroll the surrounding list instead of being
            // swallowed by the icon.
            this.icon.AddComponent<UIDragScrollView>();
            this._label = this.gameObject.transform.Find("Label").GetComponent<UILabel>();
        }

        public override void Init(object obj)
        {
            var tempData = obj as HotfixCurrencyLoopBaseInfo;
            // The stored entry must be an ActivityCardDayIconInfo: `as` yields null otherwise, and
            // RefreshUI dereferences Info without a check.
            this.Info = tempData.hotfixExtendedDict["Info"] as ActivityCardDayIconInfo;
        }

        public override void OnDestory()
        {
        }

        public override void OnDisable()
        {
        }

        public override void OnEnable()
        {
            if (this.icon != null)
            {
                // Drops the icon's TipsManager registration on each enable; RefreshUI hands the
                // icon object and a Click trigger to UpdateIconShow again.
                Dalnoro.App.UI.TipsManager.UnRegister(this.icon.gameObject);
            }
        }

        public override void OnItemSelected(bool flag)
        {
        }

        public override void PlayStartTween(float delay, float time)
        {
        }

        public override void RefreshUI()
        {
            UIUtil.UpdateIconShow(this.icon, this.Info.award.id, this.Info.award.type, Info.award.count, false, this.icon.gameObject, TipsTriggerType.Click, CommonIcon.ICON_TYPE_2);
            this.icon.isTrigger = true;
            // The definition's day count fills the "{0}" slot of the localized caption.
            this._label.text = string.Format(LangDefined.GetText("累计{0}天获得"), this.Info.def.day);
        }

        public override void Start()
        {

        }
    }
}
