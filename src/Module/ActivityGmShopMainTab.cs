using UnityEngine;
using Dalnoro.App.Activity;
using Dalnoro.App.AssetHandle;
using Dalnoro.App.Quest;
using Dalnoro.App.UI;
using Dalnoro.Defined;
using Dalnoro.Enums;
using Dalnoro.Hotfix;
using Dalnoro.Mount;

namespace Dalnoro.Module
{
    internal class ActivityGmShopMainTab : IGameHotFixItemInterface
    {
        private UILabel _nameLabel1;
        private UILabel _nameLabel2;
        private ToggleButton _toggle;
        public ActivityInfo activityInfo;

        public override void Awake()
        {
            _toggle = transform.GetComponent<ToggleButton>();
            // The labels are optional in the prefab; missing children leave them null and Init
            // skips them.
            _nameLabel1 = transform.Find("SelectSprite/NameLabel")?.GetComponent<UILabel>();
            _nameLabel2 = transform.Find("NormalSprite/NameLabel")?.GetComponent<UILabel>();
        }

        public void Init(ActivityInfo info)
        {
            this.activityInfo = info;
            if (_nameLabel1 != null)
            {
                // Both selected and normal states show the same activity name, so switching state
                // never changes the text.
                _nameLabel1.text = activityInfo.definition.name;
            }

            if (_nameLabel2 != null)
            {
                _nameLabel2.text = activityInfo.definition.name;
            }
        }

        public void SetSelect(bool isSelect)
        {
            _toggle.selected = isSelect;
        }

        public override void OnDestory() { }
        public override void OnDisable() { }
        public override void OnEnable() { }
        public override void Start() { }
    }
}
