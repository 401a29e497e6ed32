/*
 * Shows one day of a login sign-in activity: its description, its reward icons and a sign button.
 * Init stores the activity info and the day definition, then fills the rewards and sets the
 * button. The award event refreshes both after a claim. Reward icons are pooled in a ListCache and
 * reused by index. Clicking sign sends a claim request only when the day is unclaimed, the
 * activity has reached the day and the activity is open.
 */
using System.Reflection;
using Qingame.Event;
using Qingame.Utils;
using UnityEngine;
using Dalnoro.App.Cache;
using Dalnoro.App.UI;
using Dalnoro.Hotfix;
using Dalnoro.Mount;
using Dalnoro.Sproto;

namespace Dalnoro.Module
{
    public class ActivitySignin2Item : IGameHotFixItemInterface
    {
        private UILabel desLabel;
        private UIGrid grid;
        private UIScrollView sv;
        public GameObject signBtn; // 标记为公有字段，使其可以在外部访问
        private ListCache<CommonIcon> itemList = new ListCache<CommonIcon>();
        private Dalnoro.Defined.ActivityLoginDayDefinition _def;
        private Dalnoro.App.Activity.ActivityInfo _info;
        public override void Awake()
        {
            desLabel = transform.Find("Name/Label").GetComponent<UILabel>();
            sv = transform.Find("ScrollView").GetComponent<UIScrollView>();
            Dalnoro.App.UI.UIUtil.UpdatePanelOrder(sv.GetComponent<UIPanel>(), 5);
            grid = transform.Find("ScrollView/Grid").GetComponent<UIGrid>();
            signBtn = transform.Find("signBtn").gameObject;
        }
        /// <summary>
        /// _def and _info are stored before the two refresh calls because both calls read the
        /// fields, not the arguments.
        /// </summary>
        public void Init(Dalnoro.App.Activity.ActivityInfo info, Dalnoro.Defined.ActivityLoginDayDefinition def)
        {
            desLabel.text = def.des;
            _def = def;
            _info = info;
            RefreshAwardList(_def); // Utilize _def para atualizar a lista de recompensas
            SetButtonState();
        }

        /// <summary>
        /// Every reward icon takes the same selected flag, because IsGetAwardOver is asked about
        /// the whole day, not about a single reward. The grid is repositioned and the scroll view
        /// reset even when the list is empty.
        /// </summary>
        private void RefreshAwardList(Dalnoro.Defined.ActivityLoginDayDefinition definition)
        {
            if (itemList != null)
            {
                itemList.OnDisable();
                if (definition.getList != null && definition.getList.list != null)
                {
                    int i = 0;
                    foreach (var info in definition.getList.list)
                    {
                        // Index i counts up from 0 with no gaps, so GetItem either reuses icon i
                        // or appends a new icon at exactly position i.
                        var item = GetItem(i);
                        Dalnoro.App.UI.UIUtil.UpdateIconShow(item, info.id, info.type, info.count, false,
                            item.gameObject, Dalnoro.Enums.TipsTriggerType.CLICK);
                        
                        // Verifica se o personagem já recebeu esta recompensa e altera o estado do item de acordo com isto
                        if (Dalnoro.App.Activity.ActivityManager.IsGetAwardOver(_def))
                        {
                            item.isSelect = true;
                        }
                        else
                        {
                            item.isSelect = false;
                        }
                        i++;
                    }
                }
            }
            grid.Reposition();
            sv.ResetPosition();
        }

        /// <summary>
        /// Returns the cached icon at index i if one exists. Otherwise it creates a 100x100 icon
        /// under the grid and appends it, which keeps the list index and i in step.
        /// </summary>
        private CommonIcon GetItem(int i)
        {
            if (itemList.Count > i)
            {
                return itemList[i];
            }
            else
            {
                var icon = Dalnoro.App.Cache.GameObjectPoolManager.iconCache.AddComponent(grid.gameObject);
                icon.SetSize(100, 100, false);
                itemList.Add(icon);
                return icon;
            }
        }

        // Definir o estado do botão de acordo com se o prémio de hoje foi já reivindicado
        private void SetButtonState()
        {
            // The button starts hidden and stays hidden once the day is claimed. For an unclaimed
            // day it is shown but greyed until the activity step reaches the day. With step 2 and
            // day 3 it is grey; with step 3 it is not.
            signBtn.SetActive(false);
            if (Dalnoro.App.Activity.ActivityManager.IsGetAwardOver(_def))
            {
                return;
            }
            signBtn.SetActive(true);
            if (_info.step < _def.day)
            {
                signBtn.GetComponent<UIWidget>()?.SetGray(true);
            }
            else
            {
                signBtn.GetComponent<UIWidget>()?.SetGray(false);
            }
            
        }
        
        public override void Start()
        {

        }

        public override void OnDestory()
        {

        }

        public override void OnEnable()
        {
            // Each OnEnable adds the handlers and each OnDisable removes them. They must stay
            // paired, or a second enable would fire the handlers twice.
            UIEventListener.Get(signBtn).onClick += OnClickSign;
            Dalnoro.App.Activity.ActivityManager.OnGetActivityAwardEvent += OnGetActivityAwardEvent;
        }

        public override void OnDisable()
        {
            if (itemList != null)
            {
                itemList.OnDisable();
            }
            UIEventListener.Get(signBtn).onClick -= OnClickSign;
            Dalnoro.App.Activity.ActivityManager.OnGetActivityAwardEvent -= OnGetActivityAwardEvent;
        }

        private void OnGetActivityAwardEvent(uint id, uint subid, string type)
        {
            // Only the activity id is compared, so an award for any day of this activity refreshes
            // every day item that is showing.
            if (id == _info.id)
            {
                SetButtonState();
                RefreshAwardList(_def);
            }

        }

        private void OnClickSign(GameObject go)
        {
            var def = _def;
            // The checks run in order: already claimed returns silently, a day not yet reached
            // shows a tip, and the request is sent only while the activity is open.
            if (Dalnoro.App.Activity.ActivityManager.IsGetAwardOver(_info, def))
            {
                // Awards ja foram distribuidos
                return;
            }

            if (_info.step < def.day)
            {
                Dalnoro.App.UI.UIManager.ShowFloatTips(Dalnoro.Defined.LangDefined.GetText("未达到领取条件"));
                return;
            }
            

            if (Dalnoro.App.Activity.ActivityManager.GetActivityOpenState(_info.id) == Dalnoro.Enums.ActivityState.ACTIVITY_OPEN)
            {
                // The view is not changed here; it refreshes when OnGetActivityAwardEvent reports
                // this activity.
                Dalnoro.App.Activity.ActivityManager.ReqGetActivityAward(_info.id, def.subId);
            }
            else
            {
                Dalnoro.App.UI.UIManager.ShowFloatTips("活动未开始或已过期");
            }
        }
    }
}
