/*
 * Shows an activity panel with a description, a countdown text and one shop item. Awake finds the
 * two labels and attaches ActivityOneShopItem to the ShopItem child. Init fills the description,
 * starts a once-per-second refresh of the time label and hands the first child definition to the
 * item, or hides the item when there are no children. The per-second refresh is removed in
 * OnDisable and OnDestory but not re-added in OnEnable, so it resumes only when Init runs again.
 */
using Qingame.Utils;
using Dalnoro.App.Activity;
using Dalnoro.App.Util;
using Dalnoro.Defined;
using Dalnoro.Hotfix;
using Dalnoro.Mount;
using UnityEngine;

namespace Dalnoro.Module
{
    public class ActivityOneShopPanel : IGameHotFixActivityPanelInterface
    {
        UILabel _timeLabel;
        UILabel _desLabel;
        ActivityOneShopItem _item;

        public override void ActivityListInfoToReset()
        {

        }

        public override void Awake()
        {
            _timeLabel = transform.Find("TimeLabel").GetComponent<UILabel>();
            _desLabel = transform.Find("DesLabel").GetComponent<UILabel>();

            _item = HotfixUIUtil.GetOrAddHotfixItemComponent<ActivityOneShopItem>(transform.Find("ShopItem"));
        }

        public override void CompleteBg(GameObject go)
        {

        }
        public override void CompleteTitle(GameObject go)
        {

        }

        /// <summary>
        /// Reads the panel's activityInfo field rather than the info argument. A first child that
        /// is not an ActivityShopDefinition reaches the item as null, where RefreshUI does nothing.
        /// </summary>
        public override void Init(ActivityInfo info)
        {
            if (!string.IsNullOrEmpty(activityInfo.definition.des))
            {
                _desLabel.gameObject.SetActive(true);
                _desLabel.text = activityInfo.definition.des;
            }
            else
            {
                _desLabel.gameObject.SetActive(false);
            }

            // Called once directly so the label is filled before the first tick; removing before
            // adding keeps a single registration when Init repeats.
            SecondsInvoke();
            Tick.RemoveSecondsInvoke(SecondsInvoke);
            Tick.AddSecondsInvoke(SecondsInvoke);

            if (activityInfo.definition.childList.Count > 0)
            {
                _item.gameObject.SetActive(true);
                _item.Init(activityInfo, activityInfo.definition.childList[0] as ActivityShopDefinition);
            }
            else
            {
                _item.gameObject.SetActive(false);
            }
        }

        private void SecondsInvoke()
        {
            string activityTimeStr = string.Empty;
            ActivityManager.GetActivityTimeDes(out activityTimeStr, activityInfo, true);

            _timeLabel.text = activityTimeStr;
        }

        public override void OnDestory()
        {
            Tick.RemoveSecondsInvoke(SecondsInvoke);
        }

        public override void OnDisable()
        {
            Tick.RemoveSecondsInvoke(SecondsInvoke);
        }

        public override void OnEnable()
        {

        }

        public override void Start()
        {
        }
    }
}
