/*
 * Drives a lucky-draw turntable. Init reads the activity definition, spaces the small-group
 * children evenly around the wheel and fills each slot. A click that passes the throttle,
 * animation, open-state and cost checks sends a join request. OnJoinActivityCallBack reads the
 * last draw's group and subId from the draw handler and picks a target angle. ViewCoroutine then
 * spins the wheel with an ease-out over two seconds, or jumps straight there when skip is on. It
 * then refreshes each slot's got state, shows the item list and resets effects. isPlayAnime is set
 * for the whole spin and blocks clicks until ResetAllEffect clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Qingame.Utils;
using Dalnoro.App.Activity;
using Dalnoro.App.Cache;
using Dalnoro.App.Loader;
using Dalnoro.App.Property;
using Dalnoro.App.UI;
using Dalnoro.App.User;
using Dalnoro.App.Util;
using Dalnoro.Defined;
using Dalnoro.Enums;
using Dalnoro.Hotfix;
using Dalnoro.Mount;
using UnityEngine;

namespace Dalnoro.Module
{
    public class SampleLuckDrawGroup : IGameHotFixItemInterface
    {
        /// <summary>
        /// Wheel angle at which the next spin starts; after each spin it holds endAngle % 360,
        /// which lies in 0 to 360.
        /// </summary>
        private float _startAngle = -0f;
        private List<ActivityLuckDrawTurnItem2> _turntableItemList = new List<ActivityLuckDrawTurnItem2>();
        /// <summary>
        /// Degrees between adjacent wheel items, set by RepositionItem; the target angle of item i
        /// is i * step.
        /// </summary>
        private float step = 1f;

        private CommonIcon _costIcon;
        private UILabel _costLabel;
        private GameObject _btnDraw;
        private ToggleButton _skipToggle;
        private TweenRotation _selectTween;
        private Transform _turntable;
        private ActivityDefinition _def;
        private GameObject _effectSpecialReward;
        private GameObject _effectTrail;
        private TweenPosition _tweenEffectTrail;
        private GameObject _resourceObj;
        private GameObject _closeMask;
        private Coroutine _viewShowCoroutine;
        private uint subId;
        private uint group;
        /// <summary>
        /// Wheel-local angle of the drawn slot, set by OnJoinActivityCallBack; a callback that
        /// matches no slot leaves the previous value.
        /// </summary>
        private float _targetAngle;
        /// <summary>
        /// Index of the special slot; the big-group reveal in ViewCoroutine starts walking the
        /// slots from here.
        /// </summary>
        private int _rotateOffset;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first click always passes the two-second throttle in
        /// OnClickDraw.
        /// </summary>
        private DateTime _lastClickTime;
        private bool isPlayAnime = false;

        /// <summary>
        /// Sets the content and button panels to order 1 and the mask panel to order 3, so the
        /// closed-activity mask draws above the wheel.
        /// </summary>
        public override void Awake()
        {
            PrefabMount prefab = gameObject.GetComponent<PrefabMount>();



            UIPanel contentPanel = transform.Find("BeforeEffectPanel").GetComponent<UIPanel>();
            _turntable = contentPanel.transform.Find("TurntableGroup/Turntable");
            _btnDraw = contentPanel.transform.Find("TurntableGroup/CenterButtonPanel/BtnDraw").gameObject;
            _resourceObj = transform.Find("ResourcesToolBar1").gameObject;
            _costLabel = contentPanel.transform.Find("TurntableGroup/CenterButtonPanel/BtnDraw/NumLabel").GetComponent<UILabel>();
            UIPanel drawButPanel = contentPanel.transform.Find("TurntableGroup/CenterButtonPanel").GetComponent<UIPanel>();
            _selectTween = contentPanel.transform.Find("TurntableGroup/Select").GetComponent<TweenRotation>();
            _effectTrail = contentPanel.transform.Find("EffectTrail").gameObject;
            _effectSpecialReward = contentPanel.transform.Find("EffectSpecil").gameObject;
            _tweenEffectTrail = _effectTrail.GetComponent<TweenPosition>();
            _skipToggle = contentPanel.transform.Find("SkipBtn").GetComponent<ToggleButton>();

            _closeMask = transform.Find("LuckDrawMask/CloseMask").gameObject;
            UIPanel over = transform.Find("LuckDrawMask").GetComponent<UIPanel>();


            UIUtil.UpdatePanelOrder(contentPanel, 1);
            UIUtil.UpdatePanelOrder(drawButPanel, 1);
            UIUtil.UpdatePanelOrder(over, 3);

        }

        /// <summary>
        /// Example: count 8 gives step 45, so slot 3 sits at 135 degrees. Existing slots are
        /// rotated in place, and missing ones are instantiated from the mounted prefab and wrapped
        /// in a HotfixItem. Slots beyond count are left untouched.
        /// </summary>
        private void RepositionItem(int count)
        {


            GameObject turnItemPrefab = gameObject.GetComponent<PrefabMount>().GetGameObject("ActivityLuckDrawTurnItem2");

            step = 360.0f / count;

            for (int i = 0; i < count; i++)
            {
                if (i < _turntableItemList.Count)
                {
                    _turntableItemList[i].gameObject.transform.localRotation =
                        Quaternion.Euler(0.0f, 0.0f, i * step);
                }
                else
                {
                    GameObject itemObj = GameObject.Instantiate(turnItemPrefab, _turntable);

                    itemObj.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, i * step);

                    HotfixItem hotfixItem = itemObj.GetComponent<HotfixItem>();
                    if (hotfixItem == null)
                    {
                        hotfixItem = itemObj.AddComponent<HotfixItem>();
                    }

                    hotfixItem.InitWithHotfixName("ActivityLuckDrawTurnItem2");
                    _turntableItemList.Add(hotfixItem.panel as ActivityLuckDrawTurnItem2);

                }


            }
        }

        /// <summary>
        /// Runs two passes over the children: the first counts small-group entries so the wheel can
        /// be laid out, and the second fills the slots in order. Big-group entries go to
        /// InitSpecialAward and take no wheel slot. The close mask covers the wheel whenever the
        /// activity is not in progress.
        /// </summary>
        public void Init(uint activityId)
        {
            if (_costIcon == null)
            {
                UIPanel contentPanel = transform.Find("BeforeEffectPanel").GetComponent<UIPanel>();
                _costIcon = AssetManager.AddUIComponent<CommonIcon>(contentPanel.transform.Find("TurntableGroup/CenterButtonPanel/BtnDraw/Icon"));
            }
            int smallCount = 0;
            int bigCount = 0;

            ActivityInfo info = ActivityManager.GetActivityInfo(activityId);
            EActivityOpenState open = ActivityManager.GetActivityOpenState(activityId);

            if (open != EActivityOpenState.IN_PROCESS)
            {
                _closeMask.SetActive(true);
            }
            else
            {
                _closeMask.SetActive(false);
            }

            _def = ActivityDefined.GetInstance().GetActivityDefinition(activityId);
            if (_def != null)
            {
                int itemCount = 0;
                for (int i = 0; i < _def.childList.Count; i++)
                {
                    ActivityLuckDrawDefintion def = _def.childList[i] as ActivityLuckDrawDefintion;

                    if (def.group == ActivityLuckDrawPanel.GroupSmall)
                    {
                        itemCount++;
                    }
                }

                RepositionItem(itemCount);

                for (int i = 0; i < _def.childList.Count; i++)
                {
                    ActivityLuckDrawDefintion def = _def.childList[i] as ActivityLuckDrawDefintion;

                    if (def.group == ActivityLuckDrawPanel.GroupSmall)
                    {
                        InitTurnTableItem(def, smallCount);
                        smallCount++;
                    }
                    else if (def.group == ActivityLuckDrawPanel.GroupBig)
                    {
                        InitSpecialAward(def, bigCount);
                        bigCount++;
                    }
                }
                SetTurnTableRotate(_startAngle);
                ButtonShow();
            }

            ResetAllEffect();
        }

        /// <summary>
        /// Uses the first child's first cost entry. Example: count 10 shows "x10" beside a
        /// borderless icon with its own number cleared.
        /// </summary>
        public void ButtonShow()
        {
            if (_def != null && _def.childList != null)
            {

                ActivityLuckDrawDefintion def = _def.childList[0] as ActivityLuckDrawDefintion;
                if (def != null)
                {
                    AwardInfoDefinition attr = def.costItems.list[0];

                    UIUtil.UpdateIcon(_costIcon, attr.id, attr.type, attr.count, true, true);
                    _costIcon.isShowBorder = false;
                    _costIcon.numLabel = "";
                    _costLabel.text = "x" + attr.count.ToString();
                }
            }
        }

        public override void Start()
        {
        }

        public override void OnDestory()
        {
        }

        /// <summary>
        /// Mirrors OnEnable and also stops any running spin. isPlayAnime is not cleared here.
        /// </summary>
        public override void OnDisable()
        {
            if (_viewShowCoroutine != null)
            {
                Tick.StopCoroutineInvoke(_viewShowCoroutine);
            }

            Tick.RemoveSecondsInvoke(RefreshTime);

            UIEventListener.Get(_btnDraw).onClick -= OnClickDraw;
            ActivityManager.OnJoinActivityEvent -= OnJoinActivityCallBack;

            UIEventListener.Get(_skipToggle).onClick -= OnClickToggle;

        }

        public override void OnEnable()
        {
            Tick.AddSecondsInvoke(RefreshTime);

            UIEventListener.Get(_btnDraw).onClick += OnClickDraw;
            UIEventListener.Get(_skipToggle).onClick += OnClickToggle;

            ActivityManager.OnJoinActivityEvent += OnJoinActivityCallBack;
        }

        /// <summary>
        /// Returns the subId of the first child flagged special; without one it returns the fixed
        /// value 9.
        /// </summary>
        public uint GetSpecialSubId()
        {

            if (_def.childList != null)
            {
                for (int i = 0; i < _def.childList.Count; i++)
                {
                    ActivityLuckDrawDefintion def = _def.childList[i] as ActivityLuckDrawDefintion;

                    if (def != null && def.isSpecial)
                    {
                        return def.subId;
                    }
                }
            }

            return 9;
        }

        /// <summary>
        /// Each slot's UpdateRotateShow is called after the wheel turns, so every change of wheel
        /// angle goes through here.
        /// </summary>
        public void SetTurnTableRotate(float angle)
        {
            _turntable.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, angle);

            foreach (var turnItem in _turntableItemList)
            {
                turnItem.UpdateRotateShow();
            }
        }

        /// <summary>
        /// An index past the slot list is ignored, which covers small-group children beyond what
        /// RepositionItem created.
        /// </summary>
        public void InitTurnTableItem(ActivityLuckDrawDefintion def, int index)
        {
            if (index < _turntableItemList.Count)
            {
                _turntableItemList[index].Init(def);
                _turntableItemList[index].UpdateRotateShow();

                ActivityInfo info = ActivityManager.GetActivityInfo(_def.id);
                if (info != null)
                {
                    bool getReward =
                        HotfixActivityManager.activityLuckDrawHandler.HaveGetedItem(info, def.subId);
                    _turntableItemList[index].SetGeted(getReward);
                }
            }
        }

        /// <summary>
        /// Stopping the previous coroutine first means only one spin ever drives the wheel.
        /// </summary>
        public void PlayTurnTableView()
        {
            isPlayAnime = true;
            if (_viewShowCoroutine != null)
            {
                Tick.StopCoroutineInvoke(_viewShowCoroutine);
            }
            _viewShowCoroutine = Tick.StartCoroutineInvoke(ViewCoroutine());
        }

        /// <summary>
        /// endAngle adds three full turns and subtracts the slot angle, so rotating the wheel by
        /// -target brings the drawn slot to where slot 0 began. value = 2t/T - t²/T² eases out to 1
        /// at T = 2. Example: start 0 and target 135 gives end 945; at t = 1 value is 0.75, so the
        /// angle is 708.75.
        /// </summary>
        public IEnumerator ViewCoroutine()
        {
            ActivityInfo activityInfo = ActivityManager.GetActivityInfo(_def.id);

            _startAngle = _startAngle % 360.0f;

            yield return null;

            float angle = _startAngle;
            float endAngle = 360.0f * 3 - _targetAngle;
            float value = 0.0f;
            float time = 0.0f;
            float allTime = 2.0f;

            if (!_skipToggle.selected)
            {
                while (time < allTime)
                {
                    SetTurnTableRotate(angle);
                    float delta = Time.deltaTime;

                    time += delta;


                    delta = Mathf.Min(delta, 0.1f);

                    value = (2.0f * time / allTime) - (time * time) / (allTime * allTime);

                    angle = _startAngle * (1.0f - value) + endAngle * value;
                    yield return null;
                }
            }
            // The loop sets the angle from the previous frame, so this final call snaps the wheel
            // exactly onto endAngle; with skip on it is the only rotation.
            SetTurnTableRotate(endAngle);
            _startAngle = (endAngle) % 360.0f;

            // For a big draw the select tween plays, then slots are updated one by one, 0.1 s
            // apart. Each index comes from ActivityLuckDrawPanel.GetRecyclingNumber, starting at
            // _rotateOffset. A small draw updates all slots at once.
            if (group == ActivityLuckDrawPanel.GroupBig)
            {
                _selectTween.ResetToBeginning();
                _selectTween.PlayForward();

                for (int i = 0; i < _turntableItemList.Count; i++)
                {
                    int index = ActivityLuckDrawPanel.GetRecyclingNumber(i + _rotateOffset, _turntableItemList.Count);
                    var def = _turntableItemList[index].Def;

                    var getReward = HotfixActivityManager.activityLuckDrawHandler.HaveGetedItem(activityInfo, def.subId);
                    _turntableItemList[index].SetGeted(getReward);

                    yield return new WaitForSeconds(0.1f);
                }

                yield return new WaitForSeconds(0.1f);
            }
            else if (group == ActivityLuckDrawPanel.GroupSmall)
            {
                for (int i = 0; i < _turntableItemList.Count; i++)
                {
                    var def = _turntableItemList[i].Def;

                    var getReward = HotfixActivityManager.activityLuckDrawHandler.HaveGetedItem(activityInfo, def.subId);
                    _turntableItemList[i].SetGeted(getReward);
                }
            }

            PropertyManager.ShowItemList("", (byte)EItemChangeType.OPERATE_OWN);

            // Clears isPlayAnime, so draws are accepted again only after the reveal and item list
            // are done.
            ResetAllEffect();

        }

        public void ResetAllEffect()
        {
            isPlayAnime = false;
            _tweenEffectTrail.gameObject.SetActive(false);
            _selectTween.ResetToBeginning();

            _effectSpecialReward.SetActive(false);
        }


        public void InitSpecialAward(ActivityLuckDrawDefintion def, int index)
        {

        }

        /// <summary>
        /// The parameter named step hides the field, so the slot spacing is read as this.step. A
        /// big draw aims at the special slot and records its index; a small draw aims at the slot
        /// whose subId matches.
        /// </summary>
        public void OnJoinActivityCallBack(uint activityId, uint step, string type, int? param)
        {
            if (activityId == _def.id)
            {
                group = HotfixActivityManager.activityLuckDrawHandler.LastDrawGroup;
                subId = HotfixActivityManager.activityLuckDrawHandler.LastDrawSubId;

                if (group == ActivityLuckDrawPanel.GroupBig)
                {
                    for (int i = 0; i < _turntableItemList.Count; i++)
                    {
                        if (_turntableItemList[i].Def.isSpecial)
                        {
                            _targetAngle = i * this.step;
                            _rotateOffset = i;
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < _turntableItemList.Count; i++)
                    {
                        if (_turntableItemList[i].Def.subId == subId)
                        {
                            _targetAngle = i * this.step;
                            break;
                        }
                    }
                }

                PlayTurnTableView();
            }

        }

        /// <summary>
        /// The throttle runs before the animation check, so even a blocked click resets the timer.
        /// Example: clicks at 0 s and 2.5 s pass, while one at 1.5 s shows a tip. The spin itself
        /// starts only from OnJoinActivityCallBack once the join answers.
        /// </summary>
        public void OnClickDraw(GameObject btn)
        {


            if ((DateTime.Now - _lastClickTime).TotalSeconds > 2)
            {
                _lastClickTime = DateTime.Now;
            }
            else
            {
                UIManager.ShowFloatTips("点击太频繁", 1.0f);
                return;
            }
            if (isPlayAnime)
            {
                return;
            }
            if (_def != null && _def.childList != null)
            {
                ActivityInfo info = ActivityManager.GetActivityInfo(_def.id);
                EActivityOpenState open = ActivityManager.GetActivityOpenState(_def.id);

                if (open == EActivityOpenState.IN_PROCESS)
                {
                    ActivityLuckDrawDefintion def = _def.childList[0] as ActivityLuckDrawDefintion;
                    if (def != null)
                    {
                        AwardInfoDefinition attr = def.costItems.list[0];

                        if (attr != null)
                        {
                            long itemCount = ItemManager.GetItemCount(attr.id);

                            // Only the first cost entry of the first child is checked against
                            // stock, the same entry ButtonShow displays.
                            if (itemCount >= attr.count)
                            {

                                PropertyManager.OpenGet();
                                ActivityManager.ReqJoinActivity(_def.id, 0);
                            }
                            else
                            {
                                UIManager.ShowFloatTips(string.Format(LangDefined.GetText("{0}不足"), ItemDefined.GetInstance().GetItemName(attr.id)), 1.0f);
                            }
                        }
                    }
                }
                else
                {
                    UIManager.ShowFloatTips(LangDefined.GetText("活动已经过期"), 1.0f);
                }
            }
        }

        private void OnClickToggle(GameObject btn)
        {
            _skipToggle.Toggle();
        }

        /// <summary>
        /// Runs every second while enabled and keeps the close mask in step with the open state.
        /// </summary>
        private void RefreshTime()
        {
            if (_def != null)
            {
                ActivityInfo info = ActivityManager.GetActivityInfo(_def.id);
                if (info != null)
                {
                    string timeDes = "";
                    ActivityManager.GetActivityTimeDes(out timeDes, info, false);
                    if (ActivityManager.GetActivityOpenState(_def.id) != EActivityOpenState.IN_PROCESS)
                    {
                        _closeMask.SetActive(true);
                    }
                    else
                    {
                        _closeMask.SetActive(false);
                    }
                }
            }
        }
    }
}
