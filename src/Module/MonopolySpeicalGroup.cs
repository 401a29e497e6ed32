/*
 * Runs a popup of flip cards, one per child of Lattice, plus a close button. While the popup is
 * enabled, each card and the close button have click handlers, and each enable snaps every card
 * back to the first frame of the FanZhuan clip. Clicking a card while the game data's isSelect
 * flag is set records it as the special card and sends a join request. ShowSpeicalCard fills that
 * card with the crossroads definition for lastForkingId, loads its icon and plays its animation.
 * Init must supply the MonoGameDate before the close button, a card click or ShowSpeicalCard is
 * used.
 */
using UnityEngine;
using Dalnoro.App.Activity;
using Dalnoro.Defined;
using Dalnoro.Enums;
using Dalnoro.Mount;
using Dalnoro.Utils;
using Dalnoro.Hotfix;
using Dalnoro.Module;

namespace Dalnoro.Module
{
    public class MonopolySpeicalGroup : IGameHotFixItemInterface
    {
        /// <summary>
        /// Clip name used both to reset the cards and to flip them; every lattice child needs an
        /// Animation holding it.
        /// </summary>
        private const string FanZhuanAniName = "FanZhuan";
        private GameObject _closeBtn;
        private Transform _lat;
        private MonoGameDate _data;
        private GameObject _speicalGo;
        public override void Awake()
        {
            this._closeBtn = this.gameObject.transform.Find("CloseButton").gameObject;
            this._lat = this.transform.Find("Lattice");
        }
        public override void OnDestory()
        {
        }
        public void Init(MonoGameDate date)
        {
            this._data = date;
        }
        public override void OnDisable()
        {
            UIEventListener.Get(this._closeBtn).onClick -= this.OnCloseClick;
            for (int i = 0; i < this._lat.transform.childCount; i++)
            {
                UIEventListener.Get(this._lat.transform.GetChild(i)).onClick -= this.OnSpeicalClick;
            }
            // Cancels a pending icon load so OnComplete does not run after the popup is hidden.
            Dalnoro.App.Loader.AssetManager.iconLoader.CancelLoad(this.OnComplete, null);
        }
        public override void OnEnable()
        {
            UIEventListener.Get(this._closeBtn).onClick += this.OnCloseClick;
            for (int i = 0; i < this._lat.transform.childCount; i++)
            {
                UIEventListener.Get(this._lat.transform.GetChild(i)).onClick += this.OnSpeicalClick;
            }
            this.Reset();
        }
        private void GetCorssCardId(object obj)
        {
        }
        /// <summary>
        /// Rewinds each card: the clip is played, its time set to 0 and sampled, so the card is
        /// posed at the start of the clip. Disabling the Animation afterwards keeps it from
        /// advancing.
        /// </summary>
        private void Reset()
        {
            for (int i = 0; i < this._lat.transform.childCount; i++)
            {
                Animation component = this._lat.GetChild(i).GetComponent<Animation>();
                component.enabled = true;
                AnimationState animationState = component[FanZhuanAniName];
                component.Play(FanZhuanAniName);
                animationState.time = 0f;
                component.Sample();
                component.enabled = false;
            }
        }
        public void ShowSpeicalCard()
        {
            // Resets every card before flipping only the chosen one.
            this.Reset();
            CorssRoadsDefinition crossRoadsDef = CorssRoadsDefined.GetInstance().GetCorssRoadDefById(this._data.lastForkingId);
            if (crossRoadsDef == null)
            {
                return;
            }
            if (this._speicalGo == null)
            {
                // With no card clicked yet, the second lattice child is used, so Lattice needs at
                // least two children.
                this._speicalGo = this._lat.GetChild(1).gameObject;
            }
            this._speicalGo.transform.Find("Direction");
            Transform desTrans = this._speicalGo.transform.Find("Des");
            desTrans.Find("NameLabel").GetComponent<UILabel>().text = crossRoadsDef.name;
            desTrans.Find("DesLabel").GetComponent<UILabel>().text = crossRoadsDef.des;
            // Cancelling first leaves only the latest request's callback to arrive.
            Dalnoro.App.Loader.AssetManager.iconLoader.CancelLoad(this.OnComplete, null);
            Dalnoro.App.Loader.AssetManager.iconLoader.Load(HotfixAssetChildPath.DragonBoatIcon, crossRoadsDef.icon, this.OnComplete, null, null, true);
            this._speicalGo.GetComponent<Animation>().enabled = true;
            // Play with no name plays the Animation's default clip.
            this._speicalGo.GetComponent<Animation>().Play();
        }
        private void OnComplete(Texture2D obj)
        {
            // Writes the texture into whichever card is _speicalGo when the load finishes.
            if (this._speicalGo == null)
            {
                return;
            }
            this._speicalGo.transform.Find("Des/Icon").GetComponent<UITexture>().mainTexture = obj;
        }
        private void OnCloseClick(GameObject go)
        {
            // Closing is refused while a choice is still pending; the localized tip asks for a
            // selection first.
            if (this._data.isSelect)
            {
                Dalnoro.App.UI.UIManager.ShowFloatTips(LangDefined.GetText("请选择随机事件"), 1f);
                return;
            }
            this.transform.gameObject.SetActive(false);
        }
        private void OnSpeicalClick(GameObject go)
        {
            if (this._data == null || this._data.info == null || this._data.info.definition == null)
            {
                return;
            }
            // Card clicks are ignored unless a choice is open.
            if (!this._data.isSelect)
            {
                return;
            }
            // The clicked card is stored before the open-state check, so it becomes _speicalGo
            // even when the activity has ended.
            this._speicalGo = go;
            if (ActivityManager.GetActivityOpenState(this._data.info) != ActivityStatus.Activity_Ing)
            {
                Dalnoro.App.UI.UIManager.ShowFloatTips(LangDefined.GetText("活动已结束"), 1f);
                return;
            }
            Dalnoro.App.Property.PropertyManager.OpenGet();
            ActivityManager.ReqJoinActivity(this._data.info.definition.id, 0, 3, null, false, null);
        }

        public override void Start()
        {
        }
    }
}
