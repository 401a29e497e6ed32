/*
 * Edits the three-team formation for an arena fight. Awake binds three team items and the widgets.
 * Init takes a FormationsSettingOpenParm, picks the background scene, sets the skip toggle, fills
 * the items from saved formations and rebuilds _setting.dataSource from them. That dataSource is
 * the shared working state: a list position is a team index (called type), and each
 * FightPositionInfo slot holds a uid, with 0 read as empty. Hero-list picks, icon drags, pet drags
 * and tab-popup team moves all edit those slots and then redraw the items; saving returns through
 * OnSaveFormationCallBack.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalnoro.Enums;
using Dalnoro.Hotfix;
using Dalnoro.App;
using Dalnoro.App.Fight;
using Dalnoro.App.Property;
using Dalnoro.App.UI;
using Dalnoro.App.User;
using Dalnoro.App.Util;
using Dalnoro.App.Prefs;
using Dalnoro.Defined;
using Dalnoro.Util;

namespace Dalnoro.Module
{
    public class ThroneArenaFormationPanel : IGameHotFixPanelInterface
    {
        /// <summary>
        /// Team items in display order. An item's position here is its team index in dataSource,
        /// its shown number minus one, and its grid order through OnCustomSort. OnSelectChanged
        /// reorders the list by swapping two entries.
        /// </summary>
        List<ThroneArenaFormationItem> _items = new List<ThroneArenaFormationItem>();

        HeroSelectSubPanel _heroSelectSubPanel;
        /// <summary>
        /// Skip toggle whose selected state is copied into _fightParam.isSkipFight in Init and on
        /// each accepted click.
        /// </summary>
        Dalnoro.Mount.ToggleButton _skipFightBtn;
        GameObject _goButton;
        GameObject _goSprite;
        GameObject _saveSprite;
        UILabel _goLabel;
        UIGrid _grid;
        /// <summary>
        /// Taken from _setting in Init. The chosen scene and the skip flag are written into it, it
        /// is passed to every item, and OnSaveFormationCallBack hands it to goCallBack and
        /// FightManager.
        /// </summary>
        FightParam _fightParam;

        /// <summary>
        /// Popup with the tab bar used to move a team to another position. It is hidden on Init, on
        /// a mask click and at the end of every selection.
        /// </summary>
        GameObject _containerSprite;
        GameObject _containerMask;
        TabBar _containerBar;
        /// <summary>
        /// Item whose position was clicked; OnSelectChanged moves it to the chosen tab index. Init
        /// resets it to null.
        /// </summary>
        ThroneArenaFormationItem _changeItem;
        
        /// <summary>
        /// Loads the background panel under Dynamic/Bg once Init has picked a scene.
        /// </summary>
        App.Loader.UIDynamicLoader _uIDynamic;
        public override void Awake()
        {
            maskClickClose = false;
            _uIDynamic = transform.AddComponent<App.Loader.UIDynamicLoader>();
            _grid = transform.Find("Container").GetComponent<UIGrid>();

            // The prefab needs children ArenaCampionFormationItem0 to 2. Each gets a HotfixItem
            // that hosts a ThroneArenaFormationItem, and the hosted panel is kept in _items in
            // child order, so team 0 starts as child 0.
            for (int i = 0; i < 3; i++)
            {
                var obj = transform.Find("Container/ArenaCampionFormationItem" + i).AddComponent<HotfixItem>();
                obj.InitWithHotfixName(typeof(ThroneArenaFormationItem).Name);
                _items.Add(obj.panel as ThroneArenaFormationItem);
            }

            _heroSelectSubPanel = transform.Find("HeroList").AddComponent<HeroSelectSubPanel>();
            _goButton = transform.Find("GoButton").gameObject;
            _saveSprite = _goButton.transform.Find("SaveSprite").gameObject;
            _goSprite = _goButton.transform.Find("GoSprite").gameObject;
            _goLabel = _goButton.transform.Find("Label").GetComponent<UILabel>();
            _skipFightBtn = transform.Find("SkipFightBtn").GetComponent<Dalnoro.Mount.ToggleButton>();

            _containerSprite = transform.Find("ContainerSprite").gameObject;
            // The tab bar starts at index 0 with no handler attached. OnSelectChanged is only
            // hooked in OnPositionClick, after SelectIndex has been set.
            _containerBar = _containerSprite.transform.Find("Grid").AddComponent<TabBar>();
            _containerBar.Initialize(0);
            _containerMask = _containerSprite.transform.Find("Mask").gameObject;
        }
        /// <summary>
        /// Rebuilds _setting.dataSource from what the items show, so after a team move or a pet
        /// change the data matches the screen. Each item gives one FightSettingInfo holding its
        /// hero slots and at most one pet entry.
        /// </summary>
        void LoadHeroListFromUI()
        {
            var dataSource = _setting.dataSource;
            // Because the list is cleared first, the else branch always runs. dataSource ends with
            // one new FightSettingInfo per item, in current item order.
            dataSource.Clear();
            for (int i = 0; i < _items.Count; i++)
            {
                var icons = _items[i].GetIcons();
                FightSettingInfo d = null;
                if (i < dataSource.Count)
                {
                    d = dataSource[i];
                }
                else
                {
                    d = new FightSettingInfo();
                    dataSource.Add(d);
                }

                // The team's fight way follows its position, not the item. With a base of 10,
                // positions 0, 1 and 2 get 10, 11 and 12, so moving a team changes its value.
                d.fightWayType = _fightParam.fightWayType + i;

                d.list.Clear();
                for (int j = 0; j < icons.Count; j++)
                {
                    FightPositionInfo info = new FightPositionInfo();
                    ArenaChampionFormationHeroIcon icon = icons[j];
                    if (icon.heroInfo != null)
                    {
                        info.uid = icon.heroInfo.uid;
                        info.unitId = icon.heroInfo.unitId;
                    }
                    // The UI position j is mapped to the battle cell index that the other methods
                    // use to find slots. Icons without a hero still add a slot, so each team has
                    // one slot per icon.
                    info.cellIndex = UnitFightPlace.GetCellIndexByUIIndex(j);
                    d.list.Add(info);
                }

                d.petList.Clear();

                // The item's pet becomes the team's only pet entry, stored with the fixed cell
                // index 21; with no pet the list stays empty.
                if (_items[i].petInfo != null)
                {
                    var fpInfo = new FightPositionInfo();
                    fpInfo.uid = _items[i].petInfo.uid;
                    fpInfo.unitId = _items[i].petInfo.petId;
                    fpInfo.cellIndex = 21;
                    d.petList.Add(fpInfo);
                }

            }
        }


        public override void Init(object obj = null, bool isResume = false)
        {
            // Registers a repeat handler bound to this panel while it is open; OnDisable sets it
            // back to null.
            Hotfix.HeroChooseListItemRepeatHandle.itemRepeatHandle = new HeroChooseListItemRepeatHandle_ThroneArenaFormationPanel(this);
            _changeItem = null;
            _containerSprite.SetActive(false);
            // _setting and _fightParam change only for this parameter type. Any other argument
            // reuses the values from the previous call, so the first call must pass one.
            if (obj is FormationsSettingOpenParm)
            {
                _setting = obj as FormationsSettingOpenParm;
                _fightParam = _setting.fightParam;
                foreach (var item in _items)
                {
                    item.InitSetting(_setting);
                }
            }


            // An existing sceneDef is kept. Otherwise it comes from the level's section preview,
            // or at random without a level, and it is written back into _fightParam. Every branch
            // then loads that scene's background panel.
            if (_fightParam.sceneDef == null)
            {
                if (_fightParam.levelDefinition != null)
                { 
                    var d = DuplicateDefined.GetInstance().GetSectionDefinition(_fightParam.levelDefinition.sectionId);
                    _fightParam.sceneDef = SceneDefined.GetInstance().GetSceneFightDefinition(d.bgPreview);
                    _uIDynamic.Init("Dynamic/Bg", _fightParam.sceneDef.bgPanelId);
                }
                else
                {
                    _fightParam.sceneDef = SceneDefined.GetInstance().GetRandomSceneFightDefinition();
                    _uIDynamic.Init("Dynamic/Bg", _fightParam.sceneDef.bgPanelId);
                }
            }
            else
            {
                _uIDynamic.Init("Dynamic/Bg", _fightParam.sceneDef.bgPanelId);
            }


            // The toggle starts hidden. It is shown when no definition exists for the skip
            // function, or when the definition is visible or open. Only then is the saved
            // preference copied into both the flag and the button; when hidden, isSkipFight keeps
            // its prior value.
            var skipFuncId = _fightParam.SkipFuncId();
            _skipFightBtn.gameObject.SetActive(false);
            var definition = FuncOpenTipsDefined.GetInstance().GetDefinition((uint)skipFuncId);
            if (definition != null)
            {
                if (definition.isVisible || LevelOpenVerify.IsOpen(definition, false))
                {
                    _skipFightBtn.gameObject.SetActive(true);
                    var skip = PrefsManager.GetFightFuncSkip(_fightParam.SkipSaveType());
                    _fightParam.isSkipFight = skip;
                    _skipFightBtn.selected = skip;
                }
            }
            else
            {
                _skipFightBtn.gameObject.SetActive(true);
                var skip = PrefsManager.GetFightFuncSkip(_fightParam.SkipSaveType());
                _fightParam.isSkipFight = skip;
                _skipFightBtn.selected = skip;
            }

            // RefreshFormation must come first: it loads the saved formations into the items, and
            // LoadHeroListFromUI then builds dataSource from those items. The select flags below
            // read that dataSource.
            RefreshFormation();
            LoadHeroListFromUI();

            HeroSelectPassInfo info = new HeroSelectPassInfo();
            info.heroList = _setting.heroList;
            // Marks each listed hero as selected when any team slot holds its uid, so the list
            // opens with the current picks highlighted.
            for (int i = 0; i < info.heroList.Count; i++)
            {
                HeroInfo heroInfo = info.heroList[i];
                heroInfo.isSelect = IsHeroChoose(heroInfo);
            }
            info.sortComparison = _setting.heroSort;
            info.OnHeroChoose = OnHeroChoose;
            info.IsHeroChoose = IsHeroChoose;
            _heroSelectSubPanel.Init(info);
            // Save mode swaps the go sprite for the save sprite and relabels the button; the click
            // path is the same in both modes.
            _goSprite.SetActive(!_fightParam.isSaveMode);
            _saveSprite.SetActive(_fightParam.isSaveMode);
            if(_fightParam.isSaveMode)
            {
                _goLabel.text = LangDefined.GetText("保存");
            }
            else
            {
                _goLabel.text = LangDefined.GetText("战斗");
            }
            

            
            // The title is set only when the TitleShowExtend child exists. It passes the fight way
            // type together with the Arena type.
            if (transform.Find("TitleShowExtend") != null)
            {
                HotfixUIUtil.SetFightSettingTitle(transform.Find("TitleShowExtend"), _fightParam.fightWayType, (int)HotfixEnum.FightWayType.Arena);
            }
        }

        /// <summary>
        /// Pushes the stored formations into the items, taking mirror formations when isMirror is
        /// set. It runs in Init and again when a save callback arrives that the go button did not
        /// start.
        /// </summary>
        void RefreshFormation()
        {
            if (_setting.isMirror)
            {
                for (int i = 0; i < _items.Count; i++)
                {
                    FightMirrorInfo d = null;
                    d = _setting.GetMirrorFormation(i);
                    // Items are numbered from 1 here, which matches the index + 1 that
                    // OnSelectChanged assigns after a move.
                    _items[i].Init(d, i + 1, _fightParam);
                }
            }
            else
            {
                for (int i = 0; i < _items.Count; i++)
                {
                    FightSettingInfo d = null;
                    d = _setting.GetFormation(i);
                    _items[i].Init(d, i + 1, _fightParam);
                }
            }
        }


        /// <summary>
        /// A hero counts as chosen when a slot in any team holds its uid.
        /// </summary>
        bool IsHeroChoose(HeroInfo heroInfo)
        {
            var info = GetPositionByHeroInfo(heroInfo, out _);
            return info != null;
        }

        /// <summary>
        /// A list tap toggles the hero: a chosen hero is removed, and an unchosen one goes into the
        /// first free slot that GetFreeHeroIndex finds. When heroes are locked, only a tip is
        /// shown.
        /// </summary>
        void OnHeroChoose(HeroInfo heroInfo)
        {
            if (!_setting.canSetHeroAndPet)
            {
                UIManager.ShowFloatTips("无法更换出阵英雄", 1.0f);
                return;
            }

            if (!IsHeroChoose(heroInfo))
            {
                int type;
                var index = GetFreeHeroIndex(heroInfo, out type);
                // -1 means no team has an empty slot and no team reported a repeat, so the tap is
                // ignored.
                if (index == -1)
                {
                    return;
                }

                // -2 means that only teams with a repeat still have room. Example: teams 0 and 1
                // are full, and team 2 has an empty slot but rejects this hero. IsFull is false,
                // so the tip appears; with every slot filled, the tap is silently ignored.
                if (index == -2)
                {
                    if (!IsFull())
                    {
                        UIManager.ShowFloatTips(LangDefined.GetText("同一队伍不能上阵重复英雄"), 1.0f);
                    }
                    return;
                }
                InsertHero(heroInfo, type, index, true);
                HeroSelectSubPanelEx.RefreshItemAll(_heroSelectSubPanel);
            }
            else
            {
                ClearHero(heroInfo);
                HeroSelectSubPanelEx.RefreshItemAll(_heroSelectSubPanel);
            }
        }

        /// <summary>
        /// True when no slot in any team has uid 0. An empty dataSource also counts as full.
        /// </summary>
        bool IsFull()
        {
            var dataSource = _setting.dataSource;
            for (int i = 0; i < dataSource.Count; i++)
            {
                var fightInfo = dataSource[i];
                for (int j = 0; j < fightInfo.list.Count; j++)
                {
                    if (fightInfo.list[j].uid == 0)
                        return false;
                }
            }
            return true;
        }

        HeroInfo GetHeroByUid(uint uid)
        {
            return _setting.GetHeroByUid(uid);
        }

        /// <summary>
        /// Puts the hero into the slot at cellIndex of team type. If the hero already sits
        /// elsewhere, its old slot takes the target's previous occupant, or becomes empty. Example:
        /// A is in team 0 and B in team 1; moving A onto B's cell leaves B in A's old cell. The
        /// target slot must exist, because newPos is dereferenced.
        /// </summary>
        void InsertHero(HeroInfo heroInfo, int type, int cellIndex, bool needRefresh)
        {
            var newPos = GetHeroByIndex(type, cellIndex);
            FightPositionInfo curPos = GetPositionByHeroInfo(heroInfo, out int outType);
            if (curPos != null)
            {
                // The old slot copies newPos before newPos is overwritten below; reversing the
                // order would lose the displaced hero.
                curPos.uid = newPos.uid;
                curPos.unitId = newPos.unitId;
                if (needRefresh)
                {
                    var heroItem = GetFormationHeroIcon(outType, curPos.cellIndex);
                    if (curPos.uid != 0)
                        heroItem.Init(GetHeroByUid(curPos.uid));
                    else
                        heroItem.Init(null);
                }
            }

            newPos.uid = heroInfo.uid;
            newPos.unitId = heroInfo.unitId;
            if (needRefresh)
                GetFormationHeroIcon(type, cellIndex).Init(heroInfo);


            // Every team item is redrawn from dataSource, because a swap can touch two teams.
            var dataSource = _setting.dataSource;
            for (int i = 0; i < _items.Count; i++)
            {
                FightSettingInfo d = null;
                if (i < dataSource.Count)
                {
                    d = dataSource[i];
                    _items[i].RefreshFight(d);
                }
            }
        }

        /// <summary>
        /// Returns the slot in team type whose cellIndex matches, or null when type is -1, out of
        /// range, or has no such cell.
        /// </summary>
        FightPositionInfo GetHeroByIndex(int type, int cellIndex)
        {
            var dataSource = _setting.dataSource;
            if (type != -1 && type < dataSource.Count)
            {
                var fightInfo = dataSource[type];
                for (int i = 0; i < fightInfo.list.Count; i++)
                {
                    if (fightInfo.list[i].cellIndex == cellIndex)
                    {
                        return fightInfo.list[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the slot holding the hero's uid, with type set to that team. When nothing
        /// matches, type is left at the last team index, or -1 for an empty list, so callers only
        /// use it with a non-null result.
        /// </summary>
        public FightPositionInfo GetPositionByHeroInfo(HeroInfo info, out int type)
        {
            var dataSource = _setting.dataSource;
            type = -1;
            for (int i = 0; i < dataSource.Count; i++)
            {
                type = i;
                var fightInfo = dataSource[i];
                for (int j = 0; j < fightInfo.list.Count; j++)
                {
                    if (fightInfo.list[j].uid == info.uid)
                    {
                        return fightInfo.list[j];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Scans teams in order and returns the cellIndex of the first empty slot in a team where
        /// no slot reports a repeat for this hero; type is that team. It returns -2 when no slot
        /// was found and some team reported a repeat, and -1 otherwise.
        /// </summary>
        public int GetFreeHeroIndex(HeroInfo heroInfo, out int type)
        {
            var dataSource = _setting.dataSource;
            type = -1;
            bool hasRepeat = false;

            for (int i = 0; i < dataSource.Count; i++)
            {
                type = i;
                var fightInfo = dataSource[i];
                bool teamHasRepeat = false;
                for (int j = 0; j < fightInfo.list.Count; j++)
                {
                    if (HotFightSettingPanel2.IsRepeatAndNotAdd(fightInfo.list[j], heroInfo))
                    {
                        teamHasRepeat = true;
                        hasRepeat = true;
                        break;
                    }
                }
                if (!teamHasRepeat)
                {
                    for (int j = 0; j < fightInfo.list.Count; j++)
                    {
                        if (fightInfo.list[j].uid == 0)
                        {
                            return fightInfo.list[j].cellIndex;
                        }
                    }
                }
            }
            if (hasRepeat)
            {
                return -2;
            }

            return -1;
        }

        void ClearHero(HeroInfo heroInfo)
        {
            int type;
            var info = GetPositionByHeroInfo(heroInfo, out type);
            // Only a placed hero is cleared: the icon is reset, the slot's uid and unitId are set
            // to 0, and only that team's item is redrawn.
            if (info != null && info.uid != 0)
            {
                GetFormationHeroIcon(type, info.cellIndex).Init(null);
                info.uid = 0;
                info.unitId = 0;

                var dataSource = _setting.dataSource;
                if (type < dataSource.Count && type < _items.Count)
                {
                    var fightInfo = dataSource[type];
                    _items[type].RefreshFight(fightInfo);
                }
            }
        }

        ArenaChampionFormationHeroIcon GetFormationHeroIcon(int type, int cellIndex)
        {
            return _items[type].GetItem(cellIndex);
        }


   



        /// <summary>
        /// Subscriptions here are mirrored one for one in OnDisable, so the item and button
        /// handlers never stack across reopenings.
        /// </summary>
        public override void OnEnable()
        {
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].OnDragModelOut += PositionPanel_OnDragModelOut;
                _items[i].OnDragReplacing += PositionPanel_OnDragReplacing;
                _items[i].OnPositionClick += OnPositionClick;
                _items[i].OnDragPetReplacing += OnDragPetReplacing;
            }
            UIEventListener.Get(_goButton).onClick += OnGoButtonClick;
            _grid.onCustomSort += OnCustomSort;

            UIEventListener.Get(_skipFightBtn).onClick += OnSkipBtnClick;
            UIEventListener.Get(_containerMask).onClick += OnContainerClick;
            // When the pet panel closes, the items' pet choices are rebuilt into dataSource
            // through OnPetClose.
            UIManager.AddEventListener(HotfixUIModuleName.FairArenaPetFightSettingPanel, "OnClose", OnPetClose);
        }

        public override void OnDisable()
        {
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].OnDragModelOut -= PositionPanel_OnDragModelOut;
                _items[i].OnDragReplacing -= PositionPanel_OnDragReplacing;
                _items[i].OnPositionClick -= OnPositionClick;
                _items[i].OnDragPetReplacing -= OnDragPetReplacing;
            }
            UIEventListener.Get(_goButton).onClick -= OnGoButtonClick;
            _grid.onCustomSort -= OnCustomSort;
            UIEventListener.Get(_skipFightBtn).onClick -= OnSkipBtnClick;
            UIEventListener.Get(_containerMask).onClick -= OnContainerClick;
            UIManager.RemoveEventListener(HotfixUIModuleName.FairArenaPetFightSettingPanel, "OnClose", OnPetClose);

            // Resets the save flag and drops the tab handler and the repeat handler, so a reopened
            // panel starts without stale state.
            _isGoClicked = false;
            _containerBar.OnSelectChanged -= OnSelectChanged;
            Hotfix.HeroChooseListItemRepeatHandle.itemRepeatHandle = null;
        }

        public override void Start()
        {
            
        }

        public override void OnDestory()
        {
            
        }

        public override void OnClose(GameObject button = null)
        {
            
        }

        /// <summary>
        /// A mask click only hides the popup. _changeItem stays set until the next position click
        /// or Init replaces it.
        /// </summary>
        void OnContainerClick(GameObject go)
        {
            _containerSprite.SetActive(false);
        }

        /// <summary>
        /// Moves the clicked team to tab position toIndex by swapping it with the item there, and
        /// renumbers both from 1. Example: [A,B,C] with A moved to 2 becomes [C,B,A], so A shows 3
        /// and C shows 1. dataSource is then rebuilt so each team takes its new fight way.
        /// </summary>
        void OnSelectChanged(int toIndex)
        {
            if (_changeItem != null)
            {
                if (toIndex >= 0)
                {
                    if (toIndex < _items.Count)
                    {
                        var fromIndex = _items.IndexOf(_changeItem);
                        if (fromIndex != -1)
                        {
                            var targetItem = _items[toIndex];
                            _items[toIndex] = _changeItem;
                            _changeItem.index = (toIndex + 1);

                            _items[fromIndex] = targetItem;
                            targetItem.index = (fromIndex + 1);

                            LoadHeroListFromUI();

                            // When heroes and pets are locked, the two positions' stored attack
                            // indices are swapped too. The keys are ATTACK_INDEX plus the
                            // position, and listeners are notified.
                            if(!_setting.canSetHeroAndPet)
                            {
                                var key1 = (int)HotfixEnum.PrefsKeyEnum.ATTACK_INDEX + toIndex;
                                var atkIndex = HotfixPlayerPrefsUtil.GetImmortalFightIndex(key1);
                                var key2 = (int)HotfixEnum.PrefsKeyEnum.ATTACK_INDEX + fromIndex;
                                var backAtkIndex = HotfixPlayerPrefsUtil.GetImmortalFightIndex(key2);
                                HotfixPlayerPrefsUtil.SetImmortalFightIndex(key1, backAtkIndex);
                                HotfixPlayerPrefsUtil.SetImmortalFightIndex(key2, atkIndex);
                                ImmortalArrayUtil.OnAttackIndexChange?.Invoke();
                            }
                        }
                    }
                    // Reposition sorts through OnCustomSort, so the grid follows the new _items
                    // order.
                    _grid.Reposition();
                }
            }
            _containerSprite.SetActive(false);
        }

        /// <summary>
        /// A click toggles only when no definition exists or the definition is open. Only the
        /// button and _fightParam change here; nothing is written to PrefsManager.
        /// </summary>
        void OnSkipBtnClick(GameObject go)
        {
            var skipFuncId = _fightParam.SkipFuncId();
            var definition = FuncOpenTipsDefined.GetInstance().GetDefinition((uint)skipFuncId);
            if (definition != null)
            {
                if (LevelOpenVerify.IsOpen(definition, true))
                {
                    _skipFightBtn.selected = !_skipFightBtn.selected;
                    _fightParam.isSkipFight = _skipFightBtn.selected;
                }
            }
            else
            {
                _skipFightBtn.selected = !_skipFightBtn.selected;
                _fightParam.isSkipFight = _skipFightBtn.selected;
            }
        }


        void OnPetClose(object obj)
        {
            LoadHeroListFromUI();
        }

        /// <summary>
        /// Orders grid children by their position in _items, so swaps in OnSelectChanged become
        /// visible. Children without a ThroneArenaFormationItem compare equal.
        /// </summary>
        int OnCustomSort(Transform x, Transform y)
        {
            var item1 = x.GetComponent<HotfixItem>().panel as ThroneArenaFormationItem;
            var item2 = y.GetComponent<HotfixItem>().panel as ThroneArenaFormationItem;
            if (item1 != null && item2 != null)
            {
                var index1 = _items.IndexOf(item1);
                var index2 = _items.IndexOf(item2);
                if (index1 < index2)
                {
                    return -1;
                }
                else if (index1 > index2)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            return 0;
        }

        /// <summary>
        /// Remembers the clicked item and opens the popup with its current position selected.
        /// </summary>
        void OnPositionClick(object obj)
        {
            var item = obj as ThroneArenaFormationItem;
            if (item != null)
            {
                var index = _items.IndexOf(item);
                if (index >= 0)
                {
                    _changeItem = item;
                    _containerSprite.SetActive(true);
                    // The handler is detached while SelectIndex is set, so any change event raised
                    // by that assignment cannot trigger a swap.
                    _containerBar.OnSelectChanged -= OnSelectChanged;
                    _containerBar.SelectIndex = index;
                    _containerBar.OnSelectChanged += OnSelectChanged;
                }
            }
        }

        /// <summary>
        /// Set by the go button and cleared by OnSaveFormationCallBack or OnDisable; it tells a
        /// save started here from any other save callback.
        /// </summary>
        bool _isGoClicked = false;
        FormationsSettingOpenParm _setting;


        /// <summary>
        /// Saving goes through the owner's callback, which calls OnSaveFormationCallBack. _isGoClicked
        /// marks that the save started from this button.
        /// </summary>
        void OnGoButtonClick(GameObject go)
        {
            _isGoClicked = true;
            // With no onClickSave, nothing else happens, and the flag stays set until OnDisable.
            _setting.onClickSave?.Invoke();
        }

        /// <summary>
        /// When the flag is set, it publishes _fightParam as FightManager.tempFightParam and runs
        /// goCallBack; in save mode it also shows a tip and closes the panel. Otherwise it only
        /// reloads the items from _setting.
        /// </summary>
        public void OnSaveFormationCallBack()
        {
            if (_isGoClicked)
            {
                _isGoClicked = false;
                FightManager.tempFightParam = _fightParam;
                _fightParam.goCallBack?.Invoke(_fightParam);
                if (_fightParam.isSaveMode)
                {
                    UIManager.ShowFloatTips("保存阵容成功", 1.0f);
                    UIManager.HideModule(HotfixUIModuleName.ThroneArenaFormationPanel);
                }
            }
            else
            {
                RefreshFormation();
            }
        }

        /// <summary>
        /// Dragging a hero icon out of the formation empties its slot and refreshes that hero and
        /// the whole list. Nothing happens when heroes are locked.
        /// </summary>
        void PositionPanel_OnDragModelOut(object model)
        {
            if (!_setting.canSetHeroAndPet)
            {
                return;
            }
            var icon = model as ArenaChampionFormationHeroIcon;
            var heroInfo = icon.heroInfo;
            if (heroInfo != null)
            {
                ClearHero(heroInfo);
                _heroSelectSubPanel.RefreshItem(heroInfo);
                HeroSelectSubPanelEx.RefreshItemAll(_heroSelectSubPanel);
            }
        }

        /// <summary>
        /// Drops the source icon's hero onto the target icon's cell, swapping it with any hero
        /// already there. The result is always 0. The source icon must carry a hero, since its
        /// unitId is read.
        /// </summary>
        int PositionPanel_OnDragReplacing(object source, object target)
        {
            if (!_setting.canSetHeroAndPet)
            {
                return 0;
            }
            var sIcon = source as ArenaChampionFormationHeroIcon;
            var tIcon = target as ArenaChampionFormationHeroIcon;
            var info1 = sIcon.heroInfo;
            int type1;
            var index1 = GetIconIndex(tIcon, out type1);
            
            var info2 = tIcon.heroInfo;
            // Repeat checks are skipped when both icons hold the same unitId. Otherwise the source
            // hero must fit the target's team, and any target hero must fit the source's team.
            if (info2 == null || info1.unitId != info2.unitId)
            {
                if (!IsCanAdd(info1, type1))
                {
                    return 0;
                }
                if (info2 != null)
                {
                    int type2;
                    GetIconIndex(sIcon, out type2);
                    if (!IsCanAdd(info2, type2))
                    {
                        return 0;
                    }
                }
            }

            InsertHero(info1, type1, index1, true);
            HeroSelectSubPanelEx.RefreshItemAll(_heroSelectSubPanel);
            return 0;
        }

        /// <summary>
        /// True when the team index is out of range or no slot in that team reports a repeat for
        /// the hero.
        /// </summary>
        bool IsCanAdd(HeroInfo heroInfo, int type)
        {
            var dataSource = _setting.dataSource;
            if (type < dataSource.Count)
            {
                var fightInfo = dataSource[type];
                for (int i = 0; i < fightInfo.list.Count; i++)
                {
                    if (HotFightSettingPanel2.IsRepeatAndNotAdd(fightInfo.list[i], heroInfo))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Finds which item owns the icon and returns its battle cell index, with type set to that
        /// item. When no item has it, it returns -1 and type is left at the last item index.
        /// </summary>
        int GetIconIndex(ArenaChampionFormationHeroIcon icon, out int type)
        {
            type = 0;
            for (int j = 0; j < _items.Count; j++)
            {
                List<ArenaChampionFormationHeroIcon> icons = _items[j].GetIcons();
                type = j;
                int index = icons.IndexOf(icon);
                if (index != -1)
                {
                    return UnitFightPlace.GetCellIndexByUIIndex(index);
                }
            }
            return -1;
        }

        /// <summary>
        /// Swaps pets between two pet icons: the item pet fields, the dataSource pet lists and both
        /// icons. The source must hold a known pet; the target may be empty.
        /// </summary>
        void OnDragPetReplacing(ArenaPetIconItem source, ArenaPetIconItem target)
        {
            if (!_setting.canSetHeroAndPet)
            {
                return;
            }
            var info1 = _setting.GetPetByUid(source.uid);
            if (info1 != null)
            {
                var info2 = _setting.GetPetByUid(target.uid);
                if (info2 != null)
                {
                    // The head icon is set only when the pet has a definition, but the uid is
                    // always copied.
                    if (info2.definition != null)
                        source.InitPet(info2.headIconId);
                    source.SetUid(info2.uid);
                }
                else
                {
                    source.Clear();
                }

                var sourceIndx = source.index;
                var targetIndx = target.index;

                // The icons' index values are used directly as positions in _items and dataSource.
                _items[source.index].petInfo = info2;
                _items[target.index].petInfo = info1;

                // The pet lists are rewritten only when both positions exist in dataSource; each
                // list ends with the pet now assigned to that team, or stays empty.
                if (sourceIndx < _setting.dataSource.Count && targetIndx < _setting.dataSource.Count)
                {
                    var targetPetList = _setting.dataSource[targetIndx].petList;
                    targetPetList.Clear();
                    if (info1 != null)
                    {
                        var fpInfo = new FightPositionInfo();
                        fpInfo.uid = info1.uid;
                        fpInfo.unitId = info1.petId;
                        targetPetList.Add(fpInfo);
                    }


                    var sourcePetList = _setting.dataSource[sourceIndx].petList;
                    sourcePetList.Clear();
                    if (info2 != null)
                    {
                        var fpInfo = new FightPositionInfo();
                        fpInfo.uid = info2.uid;
                        fpInfo.unitId = info2.petId;
                        sourcePetList.Add(fpInfo);
                    }
                }

                // info1 is non-null here because of the check above, so the target always shows
                // the source's pet.
                target.InitPet(info1.headIconId);
                target.SetUid(info1.uid);
                //刷新界面
                var dataSource = _setting.dataSource;
                for (int i = 0; i < _items.Count; i++)
                {
                    FightSettingInfo d = null;
                    if (i < dataSource.Count)
                    {
                        d = dataSource[i];
                        _items[i].RefreshFight(d);
                    }
                }

                // A PetDependShow child, if present, is updated with the pet each icon now holds.
                var sPetDependLab = source.transform.Find("PetDependShow");
                if (sPetDependLab != null)
                {
                    HotfixUIUtil.AddPetDependExpend(sPetDependLab, info2);
                }

                var tPetDependLab = target.transform.Find("PetDependShow");
                if (tPetDependLab != null)
                {
                    HotfixUIUtil.AddPetDependExpend(tPetDependLab, info1);
                }
            }
        }
    }
}
