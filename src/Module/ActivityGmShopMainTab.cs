/*
 * One tab of the gm shop panel. It keeps the activity it stands for, writes the activity name into
 * both its selected and normal labels, and maps selection onto its ToggleButton.
 */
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
        private UILabel _selectNameLabel;
        private UILabel _normalNameLabel;
        private ToggleButton _toggle;
        public ActivityInfo activityInfo;

        public override void Awake()
        {
            _toggle = transform.GetComponent<ToggleButton>();
            // Either label can be missing from the prefab. The null-conditional then leaves the
            // field null, and Init skips it.
            _selectNameLabel = transform.Find("SelectSprite/NameLabel")?.GetComponent<UILabel>();
            _normalNameLabel = transform.Find("NormalSprite/NameLabel")?.GetComponent<UILabel>();
        }

        public void Init(ActivityInfo info)
        {
            this.activityInfo = info;
            if (_selectNameLabel != null)
            {
                _selectNameLabel.text = activityInfo.definition.name;
            }

            if (_normalNameLabel != null)
            {
                _normalNameLabel.text = activityInfo.definition.name;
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
