/*
 * Shows an activity gacha: single and ten-draw buttons with their item cost, a free single draw on
 * a timer, the time left in the activity and a background image. Init looks up the activity's
 * gacha data and fills every view through RefreshAllInfo. OnEnable wires the buttons, the
 * join-activity response and a once-per-second tick that keeps both countdowns current. A draw
 * click runs the data, hero-count and bag checks and the daily cap, then either sends a join
 * request or opens the exchange panel when items are short. The response opens the result panel
 * with retry callbacks and redraws the views.
 */
using UnityEngine;
using Qingame;
using Qingame.Utils;
using System;
using Dalnoro.App.Net;
using Dalnoro.App.Activity;
using Dalnoro.Proto;
using Dalnoro.Enums;
using Dalnoro.Hotfix;
using Dalnoro.App.Property;
using Dalnoro.Defined;
using Dalnoro.App.Gacha;
using Dalnoro.App.UI;
using Dalnoro.App.Loader;
using Dalnoro.App.Mission;
using Dalnoro.App.TimeDate;
using Dalnoro.Renders.Components;

namespace Dalnoro.Module
{
    /// <summary>
    /// 新版召唤
    /// </summary>
    public class ActivityGachaNewPanel : IGameHotFixPanelInterface
    {
        //单抽/十连抽按钮
        private GameObject _btnGacha1;
        private GameObject _btnGacha10;
        //抽奖概率公示按钮
        private GameObject _btnDetail;

        private GameObject _btnGoto;

        //单抽/十连消耗（图标
        private CommonIcon _IconCostGacha1;
        private CommonIcon _IconCostGacha10;

        //单抽/十连消耗（数量
        private UILabel _labelCostGacha1;
        private UILabel _labelCostGacha10;

        private UILabel _labelGacha1;
        private UILabel _labelFree;
        private UILabel _labelGacha10;

        private UILabel _labelLastTime;

        //活动数据
        private ActivityGachaData _data;

        /// <summary>
        /// 活动背景
        /// </summary>
        private UITexture _bg;

        /// <summary>
        /// Created on the first RefreshBG and reused afterwards, so the background image is loaded
        /// through one loader component.
        /// </summary>
        private UIPreviewLoader _bgLoader;

        private ActivityInfo _activityInfo;

        /// <summary>
        /// Set to true just before a draw request goes out, and cleared when any join-activity
        /// response arrives.
        /// </summary>
        private bool isReq;





        public override void Awake()
        {
            _btnGacha1 = transform.Find("BtnGachaOnce").gameObject;
            _btnGacha10 = transform.Find("BtnGachaTen").gameObject;
            _btnDetail = transform.Find("BtnGachaDetail").gameObject;

            _labelLastTime = transform.Find("labelLastTime").GetComponent<UILabel>();

            _bg = transform.Find("BgTexture").GetComponent<UITexture>();

            //单抽
            _labelCostGacha1 = transform.Find("BtnGachaOnce/labelCost").GetComponent<UILabel>();
            _labelGacha1 = transform.Find("BtnGachaOnce/labelDes").GetComponent<UILabel>();
            _labelFree = transform.Find("BtnGachaOnce/labelFree").GetComponent<UILabel>();


            //十连
            _labelCostGacha10 = transform.Find("BtnGachaTen/labelCost").GetComponent<UILabel>();
            _labelGacha10 = transform.Find("BtnGachaTen/labelDes").GetComponent<UILabel>();

            _btnGoto = transform.Find("BtnGoto").gameObject;
        }

        /// <summary>
        /// Only an ActivityInfo argument is accepted. The gacha data is fetched by the activity id
        /// and may be null, which is why every handler below checks _data before using it.
        /// </summary>
        public override void Init(object obj = null, bool isResume = false)
        {
            if (obj is ActivityInfo)
            {
                _activityInfo = obj as ActivityInfo;
                _data = ActivityManager.activityGachaHandler.GetData(_activityInfo.id);

                ActivityManager.SetActivityLook(_activityInfo);

                RefreshAllInfo();
            }
            else
            {
                // Opened without an ActivityInfo, the panel has nothing to show and hides itself.
                UIManager.HideModule("ActivityGachaNewPanel", true);
            }
        }

        public override void OnClose(GameObject button = null) { }

        public override void OnDestory() { }

        /// <summary>
        /// Mirrors OnEnable one for one, so that reopening the panel does not stack click handlers,
        /// response handlers or second ticks.
        /// </summary>
        public override void OnDisable()
        {
            UIEventListener.Get(_btnGacha1).onClick -= OnClickGacha1;
            UIEventListener.Get(_btnGacha10).onClick -= OnClickGacha10;
            UIEventListener.Get(_btnDetail).onClick -= OnClickDetail;
            UIEventListener.Get(_btnGoto).onClick -= OnClickGoTo;
            ActivityManager.OnJoinActivityEvent -= OnJoinActivityEvent;

            Tick.RemoveSecondsInvoke(OnSecondUpdate);
        }

        public override void OnEnable()
        {
            UIEventListener.Get(_btnGacha1).onClick += OnClickGacha1;
            UIEventListener.Get(_btnGacha10).onClick += OnClickGacha10;
            UIEventListener.Get(_btnDetail).onClick += OnClickDetail;
            UIEventListener.Get(_btnGoto).onClick += OnClickGoTo;
            ActivityManager.OnJoinActivityEvent += OnJoinActivityEvent;

            

            Tick.AddSecondsInvoke(OnSecondUpdate);
        }

        public override void Start() { }

        /// <summary>
        /// Shared first gate for both draw buttons. It fails when there is no data, when
        /// HeroManager.VerifyHeroCount rejects the number of draws, or when
        /// PropertyVerify.VerifyBagFree rejects. Both verify calls are passed true.
        /// </summary>
        private bool IsCanGacha(int times)
        {
            if (_data == null)
            {
                return false;
            }

            if (!HeroManager.VerifyHeroCount(times, true))
            {
                return false;
            }

            if (!PropertyVerify.VerifyBagFree(true))
            {
                return false;
            }

            return true;
        }

        public void OnClickGacha1(GameObject button)
        {
            
            if (!IsCanGacha(1))
            {
                return;
            }
            // A timesLimit of 0 means no daily cap. With a limit of 50 and a dayCount of 45, a
            // single draw passes (46) and a ten-draw is refused (55 > 50).
            if (_data.def.timesLimit != 0 && _data.dayCount + 1 > _data.def.timesLimit)
            {
                UIManager.ShowFloatTips(LangDefined.GetText("召唤已达每日限制次数"), 1f);
                return;
            }

            // The single draw goes ahead when the free timer is configured and has run out, or
            // when the cost item count covers costNum1. Otherwise the exchange panel opens
            // instead.
            if ((_data.def.freeTime > 0  && GetFreeCountDown() <= 0) || ItemManager.GetItemCount(_data.def.costItem) >= _data.def.costNum1)
            {
                isReq = true;
                // The hero-get state is cleared before the request. OnJoinActivityEvent reopens it
                // with OpenHeroGet once the response arrives.
                HeroManager.ClearHeroGet();
                PropertyManager.OpenGet();

                ActivityManager.ReqJoinActivity(_data.def.id, _data.def.subId, 1);
            }
            else
            {
                UIManager.ShowModule(UIModuleName.GachaExchangePanel, _data.def);
            }

           
            
        }

        public void OnClickGacha10(GameObject button)
        {
            
            if (!IsCanGacha(10))
            {
                return;
            }
            if (_data.def.timesLimit != 0 && _data.dayCount + 10 > _data.def.timesLimit)
            {
                UIManager.ShowFloatTips(LangDefined.GetText("召唤已达每日限制次数"), 1f);
                return;
            }
            // The ten-draw has no free path. Only the item count against costNum10 decides between
            // sending the request and opening the exchange panel.
            if (ItemManager.GetItemCount(_data.def.costItem) >= _data.def.costNum10)
            {
                
                isReq = true;
                HeroManager.ClearHeroGet();
                PropertyManager.OpenGet();

                ActivityManager.ReqJoinActivity(_data.def.id, _data.def.subId, 10);
            }
            else
            {
                UIManager.ShowModule(UIModuleName.GachaExchangePanel, _data.def);
            }
        }

        /// <summary>
        /// Runs for every join-activity response. The request flag and the egg-effect flag are
        /// reset before the id check, and only a response for this panel's activity opens results
        /// and refreshes.
        /// </summary>
        void OnJoinActivityEvent(uint activityId, uint step, string type, int? param)
        {
            isReq = false;
            GachaManager.needResultShowEggEffect = true;
            if (_data != null && activityId == _data.def.id)
            {
                if (_data.lastHeroIdList.Count > 0)
                {
                    // A fresh definition for the result panel's again-buttons. It copies the item
                    // costs and sets both diamond costs to 0.
                    GachaDefinition againDef = new GachaDefinition();
                    againDef.againBtnDes10 = _data.def.againBtnDes10;   // 再来10次
                    againDef.costItem = _data.def.costItem;  // 相对应的免费次数购买需要的道具
                    againDef.costNum1 = _data.def.costNum1;  // 相对应的免费次数购买一次需要的道具数量
                    againDef.costNum10 = _data.def.costNum10; // 相对应的免费次数购买十次需要的道具数量
                    againDef.diamondNum1 = 0;   //  再来一次需要的钻石
                    againDef.diamondNum10 = 0;  // 再来10次需要的钻石

                    // The retry callbacks pass a null button and go through the full click path,
                    // so every check and the daily cap are applied again.
                    Action gotoOnceFun = () => { OnClickGacha1(null); };
                    Action gotoTenFun = () => { OnClickGacha10(null); };

                    // The result panel only opens when the last draw returned at least one hero
                    // id. The views are refreshed either way.
                    UIManager.ShowModule("GachaResultPanel", new object[] { _data.lastHeroIdList, againDef, gotoOnceFun, gotoTenFun });
                }
                HeroManager.OpenHeroGet();

                RefreshAllInfo();
            }
        }

        void RefreshBG()
        {
            if (_bgLoader == null)
            {
                _bgLoader = _bg.transform.AddComponent<UIPreviewLoader>();
            }

            // The texture is reloaded only when none is set or its name differs from the
            // background image id as text. A refresh with the same id keeps the current texture.
            if (_bg.mainTexture == null || _bg.mainTexture.name != _activityInfo.definition.bgImgId.ToString())
            {
                _bgLoader.Init("Preview/Activity", _activityInfo.definition.bgImgId);
            }
        }

        

        /// <summary>
        /// Reads the "group" entry from the definition's passHotData and opens the ratio panel with
        /// it as a number. With no entry or an empty one, the click does nothing.
        /// </summary>
        public void OnClickDetail(GameObject button)
        {
            if (_data == null)
            {
                return;
            }
            string drawGroup = string.Empty;
            uint drawGroupId = 0; // 规则公告的ID，用来展示不同的规则公告
            _data.def.passHotData.TryGetValue("group", out drawGroup);

            if (!string.IsNullOrEmpty(drawGroup))
            {
                drawGroupId = drawGroup.ToUInt32();
                UIManager.ShowModule("GachaRatioPanel", drawGroupId);
            }
        }

        /// <summary>
        /// 获取免费倒计时
        /// </summary>
        /// <returns>倒计时 0:此时点击为免费召唤</returns>
        public long GetFreeCountDown()
        {
            if (_data.def.freeTime > 0)
            {
                long leftSecond = 0;
                if (_data != null)
                {
                    // The seconds left are the data's freeTime plus the definition's freeTime,
                    // minus the server time, clamped at 0. For example, 1000 + 3600 − 2000 gives
                    // 2600 seconds. When the definition's freeTime is 0 or less, the result is
                    // always 0.
                    leftSecond = _data.freeTime + _data.def.freeTime - TimeManager.serverLocalTimestamp;
                }
                if (leftSecond < 0)
                {
                    leftSecond = 0;
                }
                return leftSecond;
            }
            return 0;
        }

        /// <summary>
        /// Called from Init and after each matching draw response, so cost, free state and
        /// remaining time match the newest data.
        /// </summary>
        void RefreshAllInfo()
        {
            RefreshBG();
            UpdateFreeTime();
            RefreshTenBtnShow();
            UpdateActivityLastTime();
        }

        private void RefreshTenBtnShow()
        {
            if (_data == null)
            {
                return;
            }
            // The ten-draw cost is fixed per definition, so it is written on a full refresh only,
            // not every second.
            _labelCostGacha10.text = "x" + _data.def.costNum10;
            _labelGacha10.text = LangDefined.GetText("召唤10次");
        }

        /// <summary>
        /// Registered in OnEnable and removed in OnDisable, so both countdowns tick only while the
        /// panel is enabled.
        /// </summary>
        void OnSecondUpdate()
        {
            UpdateActivityLastTime();
            UpdateFreeTime();
        }

        public void UpdateActivityLastTime()
        {
            if (_activityInfo != null)
            {
                string timeStr;
                ActivityManager.GetActivityTimeDes(out timeStr, _activityInfo, false);
                _labelLastTime.text = timeStr;
            }
        }

        public void UpdateFreeTime()
        {
            if (_data == null)
            {
                return;
            }
            // The free draw shows instead of the cost once its timer has run down; while it runs,
            // the time left is shown.
            long leftSecond = GetFreeCountDown();
            bool free = _data.def.freeTime > 0 && leftSecond <= 0;
            _labelFree.gameObject.SetActive(free);
            _labelCostGacha1.gameObject.SetActive(!free);
            _labelCostGacha1.text = "x" + _data.def.costNum1;
            _labelFree.text = LangDefined.GetText("免费");
            // While the timer runs, the label shows the wait as hh:mm:ss. For example, 2600
            // seconds gives 00:43:20 (2600/3600 = 0, 2600/60 % 60 = 43, 2600 % 60 = 20). Without a
            // timer, or once the draw is free, the plain one-draw text shows.
            _labelGacha1.text = _data.def.freeTime > 0 && !free
                ? string.Format(LangDefined.GetText("{0}后免费"), string.Format("{0:D2}:{1:D2}:{2:D2}", leftSecond / 3600, leftSecond / 60 % 60, leftSecond % 60))
                : LangDefined.GetText("召唤1次");
        }

        public void OnClickGoTo(GameObject btn)
        {
            UIManager.ShowModule("GachaNewPanel");
        }
    }
}
