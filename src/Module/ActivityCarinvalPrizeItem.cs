/*
 * Draws one accumulated-prize activity row: description, progress bar with a step count, a
 * completed marker and a scrollable grid of reward icons. Init stores the info, works out once
 * whether the award counts as claimed, and passes that flag to both the step display and the icon
 * list. While enabled, the row listens for ActivityManager's activity-change push and reruns Init
 * when the pushed id is its own activity. Reward icons are pooled in _iconList and reused across
 * refreshes rather than recreated.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalnoro.App.Activity;
using Dalnoro.App.UI;
using Dalnoro.Defined;
using Dalnoro.Hotfix;
using Dalnoro.Mount;
using Dalnoro.Utils;

namespace Dalnoro.Module
{
    internal class ActivityCarinvalPrizeItem : IGameHotFixItemInterface
    {
        private UIProgressBar _bar;
        private UILabel _stepLabel;
        private UILabel _desLabel;
        private UIGrid _grid;
        private UIScrollView _uiSv;
        /// <summary>
        /// Every icon created so far, in grid order; entries past the current reward count stay in
        /// the pool but hidden.
        /// </summary>
        private List<ActivityCarnivalIcon> _iconList;
        private ActivityPilePrizeItemInfo Info;
        private GameObject _iconPrefab;
        private GameObject _completeSprite;

        public override void Awake()
        {
            this._iconList = new List<ActivityCarnivalIcon>();
            this._desLabel = this.transform.Find("DesLabel").GetComponent<UILabel>();
            this._bar = this.transform.Find("Bar").GetComponent<UIProgressBar>();
            this._stepLabel = this._bar.transform.Find("SetpLabel").GetComponent<UILabel>();
            this._uiSv = this.transform.Find("ScrollView").GetComponent<UIScrollView>();
            this._grid = this.transform.Find("ScrollView/Grid").GetComponent<UIGrid>();
            this._completeSprite = this.transform.Find("CompleteSprite").gameObject;
            this._iconPrefab = this.gameObject.transform.GetComponent<PrefabMount>().GetGameObject("ActivityCarnivalIcon");
            UIUtil.UpdatePanelOrder(this._uiSv.GetComponent<UIPanel>(), 1);
        }

        public void Init(ActivityPilePrizeItemInfo info)
        {
            this.Info = info;
            var isGet = IsGetAward();
            RefreshStep(isGet);
            RefreshList(isGet);
        }

        private void RefreshStep(bool isGet)
        {
            this._desLabel.text = Info.activityDef.des;
            long step = 0L;
            long stepMax = 0L;
            // The handler writes both values through ref; each starts at 0 in case the handler
            // leaves it alone.
            ActivityManager.activityPilePrizeHandler.GetActivityStep(Info.pInfo, ref step, ref stepMax);
            this._stepLabel.text = step + "/" + stepMax;
            // The fill is the plain ratio, e.g. step 3 of stepMax 10 gives 0.3.
            this._bar.value = (float)step / stepMax;
            // GetLimit is read as [times, type]. For a non-round activity with type 1 and more
            // than one allowed claim, the claim count is appended; getTimes 1 and limitTimes 3 add
            // "1/3" in the localized brackets.
            if (!Info.activityDef.isRound)
            {
                int[] limit = Info.activityDef.GetLimit();
                int limitTimes = limit[0];
                int limitType = limit[1];
                if (limitType == 1 && limitTimes > 1)
                {
                    this._desLabel.text += string.Format(LangDefined.GetText("(奖励:{0}/{1})"), Info.pInfo.getTimes, limitTimes);
                }
            }
            else
            {
                // For a round activity with a nonzero additional step, a claimed award shows a
                // full bar using the definition's stepMax on both sides, replacing the handler's
                // values set above.
                if (Info.activityDef.additional != 0)
                {
                    if (isGet)
                    {
                        this._stepLabel.text = this.Info.activityDef.stepMax + "/" + this.Info.activityDef.stepMax;
                        this._bar.value = 1;
                    }
                }
            }
            this._completeSprite.SetActive(isGet);
        }

        /// <summary>
        /// Returns true in two cases. First, type 1 limits once getTimes reaches limitTimes.
        /// Otherwise, when additional is nonzero, the award is claimed once getTimes reaches
        /// CurrentStep / additional + 1 (integer division). Example: additional 5 and CurrentStep
        /// 12 give 12 / 5 + 1 = 3 rounds, so 3 claims mean claimed and 2 do not. With additional 0
        /// and the cap not reached, the result is false; the nonzero test also keeps the division
        /// from running with 0.
        /// </summary>
        private bool IsGetAward()
        {
            int[] limit = Info.activityDef.GetLimit();
            int limitTimes = limit[0];
            bool isOncePerCycle = limit[1] == 1;
            bool isClaimed = false;
            int getTimes = this.Info.pInfo.getTimes;
            if (isOncePerCycle && getTimes >= limitTimes)
            {
                isClaimed = true;
            }
            else if (Info.activityDef.additional != 0)
            {
                long rounds = this.Info.pInfo.CurrentStep / this.Info.activityDef.additional + 1;
                if (getTimes >= rounds)
                {
                    isClaimed = true;
                }
                else
                {
                    isClaimed = false;
                }
            }
            return isClaimed;
        }

        private void RefreshList(bool isGet)
        {
            // Hides every grid child first, so icons left over from a longer earlier list stay
            // hidden. With a null getList the grid ends up empty.
            NGUITools.SetActiveChildren(this._grid.gameObject, false);
            if (Info.activityDef.getList != null)
            {
                List<AwardInfoDefinition> list = Info.activityDef.getList.list;
                for (int i = 0; i < list.Count; i++)
                {
                    AwardInfoDefinition definition = list[i];
                    ActivityCarnivalIcon component = null;
                    if (i < _iconList.Count)
                    {
                        component = _iconList[i];
                        component.gameObject.SetActive(true);
                    }
                    else
                    {
                        // A new icon is instantiated only when the pool is shorter than the reward
                        // list.
                        component = NGUITools.AddChild(this._grid.transform.gameObject, this._iconPrefab).GetComponent<ActivityCarnivalIcon>();
                        _iconList.Add(component);
                    }
                    // Every icon receives the same claimed flag computed in Init.
                    component.Init(definition, false, isGet);
                }
                // Layout and scroll position are reset after the set of active icons may have
                // changed.
                this._grid.Reposition();
                this._uiSv.ResetPosition();
            }
        }

        public override void OnDestory()
        {
        }

        public override void OnDisable()
        {
            // Paired with the subscription in OnEnable, so a hidden row gets no pushes and the
            // handler is never added twice.
            ActivityManager.OnServicePushActivityChange -= OnServicePushActivityChange;
        }

        public override void OnEnable()
        {
            ActivityManager.OnServicePushActivityChange += OnServicePushActivityChange;
        }

        /// <summary>
        /// Reads Info, so Init must have set it before any push arrives while the row is enabled.
        /// </summary>
        private void OnServicePushActivityChange(uint id, bool isNew)
        {
            if (id == Info.activityDef.id)
            {
                // Reruns the whole refresh with the same info object: the claimed flag, step, bar
                // and icons are all recomputed from it.
                Init(Info);
            }
        }

        public override void Start()
        {
        }
    }
}
