/*
 * Runs a screen where the player places heroes and pets into three teams, saved under formation
 * ids 81, 82 and 83, and then saves them. The working state lives in GearManager's shared
 * tempHeroList and tempPetInfo. A hero cell there is addressed as team index times TeamSize plus
 * slot, and a pet by team index alone. The three GearFormationItem panels show that state in list
 * order. Init loads the saved formations into GearManager and then into the panels; hero picks and
 * drags edit the temp lists and the matching icons together, and the Go button asks GearManager to
 * save with the current shareType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dalnoro.App.Fight;
using Dalnoro.App.Gear;
using Dalnoro.App.Loader;
using Dalnoro.App.Property;
using Dalnoro.App.UI;
using Dalnoro.App.User;
using Dalnoro.App.Util;
using Dalnoro.Concursus.App.Audio;
using Dalnoro.Config;
using Dalnoro.Defined;
using Dalnoro.Enums;
using Dalnoro.Hotfix;
using Dalnoro.Mount;
using Dalnoro.App;

namespace Dalnoro.Module
{
	//宝石排阵
    public class GearFormationPanel : IGameHotFixPanelInterface
    {
        private UILabel _fightLabel;
        private HeroSelectSubPanel _heroSelectSubPanel;
        private ToggleButton _skipFightBtn;
        private GameObject _goButton;
        private GameObject _goSprite;
        private GameObject _saveSprite;
        private UILabel _goLabel;
        private UIGrid _grid;
        /// <summary>
        /// Position in this list, not the item's name, decides which team index a panel stands for.
        /// OnSelectChanged reorders the list, and OnCustomSort makes the grid follow that order.
        /// </summary>
        private List<GearFormationItem> _items = new List<GearFormationItem>();

        private FightParam _fightParam;
        private GameObject _containerSprite;
        private GameObject _containerMask;
        private TabBar _containerBar;
        /// <summary>
        /// Panel picked in OnPositionClick that the tab bar will move. It is cleared on every Init,
        /// so a pick left over from an earlier opening cannot be swapped.
        /// </summary>
        private GearFormationItem _changeItem;
        
        private UIDynamicLoader _uIDynamic;

        /// <summary>
        /// Formation id sent with the save request. It is static, so it outlives this instance, and
        /// it is read back from GearManager on every Init.
        /// </summary>
        public static int shareType;
        
        public override void Awake()
        {   
            // Tapping the background mask does not close this panel.
            maskClickClose = false;

            _uIDynamic = transform.AddComponent<UIDynamicLoader>();

            _grid = transform.Find("Container").GetComponent<UIGrid>();
            // Exactly three team panels, found under the names GearFormationItem0 to
            // GearFormationItem2. Every modulo 3 in the index mappings below relies on this count.
            for (int i = 0; i < 3; i++)
            {
                HotfixItem item = transform.Find("Container/GearFormationItem" + i).AddComponent<HotfixItem>();
                item.InitWithHotfixName(typeof(GearFormationItem).Name);
                _items.Add(item.panel as GearFormationItem);
            }
                
            _heroSelectSubPanel = transform.Find("HeroList").AddComponent<HeroSelectSubPanel>();
            _fightLabel = transform.Find("FightPowerLabel").GetComponent<UILabel>();
            _goButton = transform.Find("GoButton").gameObject;
            _saveSprite = _goButton.transform.Find("SaveSprite").gameObject;
            _goSprite = _goButton.transform.Find("GoSprite").gameObject;
            _goLabel = _goButton.transform.Find("Label").GetComponent<UILabel>();
            _skipFightBtn = transform.Find("SkipFightBtn").GetComponent<ToggleButton>();

            _containerSprite = transform.Find("ContainerSprite").gameObject;
            _containerBar = _containerSprite.transform.Find("Grid").AddComponent<TabBar>();
            // The tab bar starts on index 0. Its change handler is attached only later, in
            // OnPositionClick.
            _containerBar.Initialize(0);
            _containerMask = _containerSprite.transform.Find("Mask").gameObject;
        }

        /// <summary>
        /// Rebuilds the temp lists from what the panels now show: the panel at list position i
        /// writes its icons to cells i*TeamSize+j and its pet to slot i. This is needed after
        /// panels are reordered or the pet screen closes, because flat indices follow panel order.
        /// </summary>
        private void LoadHeroListFromUI()
        {
            for (int i = 0; i < _items.Count; i++)
            {
                List<ArenaChampionFormationHeroIcon>  icons = _items[i].GetIcons();
                for (int j = 0; j < icons.Count; j++)
                {
                    GearManager.SetTempHeroListInfo(icons[j].heroInfo, i * TeamFormationHandler<PetNewInfo>.TeamSize + j);
                }
                GearManager.SetTempPetListInfo(_items[i].petInfo, i);
            }
        }

        public override void Init(object obj = null, bool isResume = false)
        {
            //刷新英雄列表
            HeroChooseListItemRepeatHandle.itemRepeatHandle = new HeroChooseListItemRepeatHandle_GearFormationPanel(this);
            // Falls back to formation 81 when GearManager holds no share type (value 0). The
            // static repeat handler registered above is removed again in OnDisable.
            shareType = GearManager.shareType;
            if (shareType == 0) shareType = 81;
            
            _changeItem = null;
            _containerSprite.SetActive(false);
            
            // An argument that is not a FightParam leaves the previous _fightParam in place, and
            // the rest of Init uses that.
            if (obj is FightParam)
            {
                _fightParam = obj as FightParam;
            }

            // With no scene set, the background comes from the level's section preview if a level
            // is given, and otherwise from a random fight scene. The chosen scene is stored back
            // into _fightParam.
            if (_fightParam.sceneDef == null)
            {
                if (_fightParam.levelDefinition != null)
                {
                    SectionDefinition section = DuplicateDefined.GetInstance().GetSectionDefinition(_fightParam.levelDefinition.sectionId);
                    _fightParam.sceneDef = SceneDefined.GetInstance().GetSceneFightDefinition(section.bgPreview);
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
            
            _skipFightBtn.gameObject.SetActive(false);


            // Saved formations are copied into GearManager's temp lists first, because
            // RefreshFormation and the fight power read from that state.
            FightSettingInfo fsi1 = FightManager.formationHandler.GetFormation(81);
            FightSettingInfo fsi2 = FightManager.formationHandler.GetFormation(82);
            FightSettingInfo fsi3 = FightManager.formationHandler.GetFormation(83);
            
            GearManager.LoadHeroList(81, fsi1);
            GearManager.LoadHeroList(82, fsi2);
            GearManager.LoadHeroList(83, fsi3);
            
            RefreshFormation();
            
            _fightLabel.text = GearManager.GetRealTimeFightPower().ToString();

            // The hero picker reads selection through IsHeroChoose and reports taps to
            // OnHeroChoose, so its marks always follow tempHeroList.
            HeroSelectPassInfo heroSelectPassInfo = new HeroSelectPassInfo();
            heroSelectPassInfo.heroList = HotfixHeroManager.GetCanFightHeroList();
            heroSelectPassInfo.sortComparison = UnitSortUtil.HeroSort_Lv_Rank_Camp_Id_Uid;
            heroSelectPassInfo.OnHeroChoose = OnHeroChoose;
            heroSelectPassInfo.IsHeroChoose = IsHeroChoose;

            _heroSelectSubPanel.Init(heroSelectPassInfo);
            
            // Save mode shows the save icon and the save label; otherwise the fight icon and the
            // fight label are shown.
            _goSprite.SetActive(!_fightParam.isSaveMode);
            _saveSprite.SetActive(_fightParam.isSaveMode);
            if (_fightParam.isSaveMode)
            {
                _goLabel.text = LangDefined.GetText("保存");
            }
            else
            {
                _goLabel.text = LangDefined.GetText("战斗");
            }
            
            HotfixUIUtil.SetFightSettingTitle(transform.Find("TitleShowExtend"),_fightParam.fightWayType, FightWayType.GearFormation);
        }

        //刷新界面数据
        private void RefreshFormation()
        {
            // Each panel gets its formation, its 1-based display number and its formation id in a
            // fixed order. This call therefore resets the pairing of list positions to 81, 82 and
            // 83.
            FightSettingInfo fsi1 = FightManager.formationHandler.GetFormation(81);
            FightSettingInfo fsi2 = FightManager.formationHandler.GetFormation(82);
            FightSettingInfo fsi3 = FightManager.formationHandler.GetFormation(83);

            _items[0].Init(fsi1, 1, _fightParam, 81);
            _items[1].Init(fsi2, 2, _fightParam, 82);
            _items[2].Init(fsi3, 3, _fightParam, 83);
        }
        
        /// <summary>
        /// A hero counts as chosen when GearManager finds it anywhere in the temp list, in any
        /// team.
        /// </summary>
        private bool IsHeroChoose(HeroInfo heroInfo) { return GearManager.GetHeroInfoIndex(heroInfo) != -1; }

        /// <summary>
        /// A tap in the picker places the hero in the first open cell, or removes it if it is
        /// already placed. Code -1 (no usable cell) does nothing. Code -2 shows the repeat tip only
        /// while some cell is still empty, so a full board rejects the tap silently.
        /// </summary>
        private void OnHeroChoose(HeroInfo heroInfo)
        {
            if (heroInfo == null) return;
            if (!IsHeroChoose(heroInfo))
            {
                int cellIndex = GetFreeHeroIndex(heroInfo);
                if (cellIndex == -1) return;
                if (cellIndex == -2) //重复上阵
                {
                    if (!IsFull())
                        UIManager.ShowFloatTips(LangDefined.GetText("同一队伍不能上阵重复英雄"));
                    return;
                }

                InsertHero(heroInfo, cellIndex);
                _heroSelectSubPanel.RefreshItemAll();
            }
            else
            {
                ClearHero(heroInfo);
                _heroSelectSubPanel.RefreshItemAll();
            }
        }

        /// <summary>
        /// True only when no slot in tempHeroList is null; an empty list also counts as full.
        /// </summary>
        private bool IsFull()
        {
            for (int i = 0; i < GearManager.tempHeroList.Count; i++)
            {
                if (GearManager.tempHeroList[i] == null) return false;
            }
            return true;
        }

        //将英雄插入队列中
        //需要将原来上阵的英雄替换
        private void InsertHero(HeroInfo heroInfo, int cellIndex, bool needRefresh = true)
        {
            // If the hero already sits in another cell, that cell takes whatever was in cellIndex,
            // so placing acts as a swap. Example: moving A from cell 2 onto cell 7 that holds B
            // leaves B in cell 2 and A in cell 7. A needRefresh of false skips only the icon
            // updates; fight totals are still refreshed.
            HeroInfo tempHeroInfo = GearManager.tempHeroList[cellIndex];
            int heroInfoIndex = GearManager.GetHeroInfoIndex(heroInfo);
            if (heroInfoIndex != -1)
            {
                GearManager.tempHeroList[heroInfoIndex] = tempHeroInfo;
                if (needRefresh)
                    GetFormationHeroIcon(heroInfoIndex).Init(tempHeroInfo);
            }

            GearManager.tempHeroList[cellIndex] = heroInfo;
            if (needRefresh)
                GetFormationHeroIcon(cellIndex).Init(heroInfo);

            _fightLabel.text = GearManager.GetRealTimeFightPower().ToString();
            
            // The fight totals of both the hero's old team and its target team are refreshed,
            // which covers moves from one team to another.
            int index = GetIndex(heroInfoIndex);
            if (index < _items.Count && index != -1)
            {
                _items[index].RefreshFight(index);
            }
            
            index = GetIndex(cellIndex);
            if (index < _items.Count && index != -1)
            {
                _items[index].RefreshFight(index);
            }
        }
        
        /// <summary>
        /// Maps a flat cell index to its team by dividing by TeamSize; the modulo 3 keeps the
        /// result within the three panels.
        /// </summary>
        private int GetIndex(int index)
        {
            return index/TeamFormationHandler<PetNewInfo>.TeamSize%3;
        }

        //根据英雄信息获得队伍中有空缺的位置
        //一队上满则上二队，二队满则上三队，都满则不能上阵，如果上阵英雄重复，也不能上阵
        public int GetFreeHeroIndex(HeroInfo heroInfo)
        {
            // Scans the inclusive ranges ChampionArena1, ChampionArena2 and ChampionArena3 in
            // turn, skipping indices past the end of tempHeroList. It returns the first empty cell
            // of the first team that has an empty cell and no clash. A clash sets -2 and stops
            // only that team's scan, so a later team can still supply a cell. Example: team one
            // has a clash and team two has an empty cell, so that cell is returned. -2 survives
            // only if no later team offers a cell, and -1 means every team was full without a
            // clash.
            int freeIndex = -1;
            for (int i = HotChampionArenaFormationPanel.ChampionArena1[0]; i <= HotChampionArenaFormationPanel.ChampionArena1[1]; i++)
            {
                if (i >= GearManager.tempHeroList.Count)
                    continue;
                
                HeroInfo info = GearManager.tempHeroList[i];
                if (info == null)
                {
                    if (freeIndex < 0)
                        freeIndex = i;
                }
                else if(HotFightSettingPanel2.IsRepeatAndNotAdd(info, heroInfo))
                {
                    freeIndex = -2;
                    break;
                }
            }
            
            if (freeIndex >= 0)
            {
                return freeIndex;
            }

            
            for (int i = HotChampionArenaFormationPanel.ChampionArena2[0]; i <= HotChampionArenaFormationPanel.ChampionArena2[1]; i++)
            {
                if (i >= GearManager.tempHeroList.Count)
                    continue;
                
                HeroInfo info = GearManager.tempHeroList[i];
                if (info == null)
                {
                    if (freeIndex < 0)
                        freeIndex = i;
                }
                else if(HotFightSettingPanel2.IsRepeatAndNotAdd(info, heroInfo))
                {
                    freeIndex = -2;
                    break;
                }
            }
            
            if (freeIndex >= 0)
            {
                return freeIndex;
            }
            
            for (int i = HotChampionArenaFormationPanel.ChampionArena3[0]; i <= HotChampionArenaFormationPanel.ChampionArena3[1]; i++)
            {
                if (i >= GearManager.tempHeroList.Count)
                    continue;
                
                HeroInfo info = GearManager.tempHeroList[i];
                if (info == null)
                {
                    if (freeIndex < 0)
                        freeIndex = i;
                }
                else if(HotFightSettingPanel2.IsRepeatAndNotAdd(info, heroInfo))
                {
                    freeIndex = -2;
                    break;
                }
            }
            
            return freeIndex;
        }

        //将英雄队列中的英雄清除
        private void ClearHero(HeroInfo heroInfo)
        {
            // List.IndexOf finds the hero by equality, and a hero that is not in the list is
            // ignored. The icon is cleared along with the slot so both views stay in step.
            int oldIndex = GearManager.tempHeroList.IndexOf(heroInfo);
            if (oldIndex != -1)
            {
                GetFormationHeroIcon(oldIndex).Init(null);
                GearManager.tempHeroList[oldIndex] = null;
                _fightLabel.text = GearManager.GetRealTimeFightPower().ToString();
                
                int index = GetIndex(oldIndex);
                if (index < _items.Count && index != -1)
                {
                    _items[index].RefreshFight(index);
                }
            }
        }
        
        /// <summary>
        /// Turns a flat cell into a panel and a slot. For example, if TeamSize were 5, cell 7 would
        /// give panel 1 and slot 2.
        /// </summary>
        private ArenaChampionFormationHeroIcon GetFormationHeroIcon(int cellIndex)
        {
            int positionIndex = cellIndex / TeamFormationHandler<PetNewInfo>.TeamSize;
            positionIndex %= 3;
            int iconIndex = cellIndex % TeamFormationHandler<PetNewInfo>.TeamSize;
            return _items[positionIndex].GetItem(iconIndex);
        }
        
        public override void OnEnable()
        {
            // OnDisable detaches this same set of handlers. The tab-bar handler is attached
            // separately, in OnPositionClick.
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].OnDragModelOut += PositionPanel_OnDragModelOut;
                _items[i].OnDragReplacing += PositionPanel_OnDragReplacing;
                _items[i].OnPositionClick += OnPositionClick;
                _items[i].OnDragPetReplacing += OnDragPetReplacing;
                _items[i].OnShareChange += OnShareChange;
            }
            
            UIEventListener.Get(_goButton).onClick += OnGoButtonClick;
            _grid.onCustomSort += OnCustomSort;
            UIManager.AddEventListener(HotfixUIModuleName.GearPetFightSettingPanel, "OnClose", OnPetClose);
            UIEventListener.Get(_skipFightBtn).onClick += OnSkipBtnClick;
            UIEventListener.Get(_containerMask).onClick += OnContainerClick;
            
            // Any save raised through GearManager.OnSaveFight reloads the formations and fight
            // power through OnFormatioSave.
            GearManager.OnSaveFight += OnFormatioSave;
        }
        
        public override void OnDisable()
        {
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].OnDragModelOut -= PositionPanel_OnDragModelOut;
                _items[i].OnDragReplacing -= PositionPanel_OnDragReplacing;
                _items[i].OnPositionClick -= OnPositionClick;
                _items[i].OnDragPetReplacing -= OnDragPetReplacing;
                _items[i].OnShareChange -= OnShareChange;
            }
            
            UIEventListener.Get(_goButton).onClick -= OnGoButtonClick;
            _grid.onCustomSort -= OnCustomSort;
            UIManager.RemoveEventListener(HotfixUIModuleName.GearPetFightSettingPanel, "OnClose", OnPetClose);
            UIEventListener.Get(_skipFightBtn).onClick -= OnSkipBtnClick;
            UIEventListener.Get(_containerMask).onClick -= OnContainerClick;
            GearManager.OnSaveFight -= OnFormatioSave;
            
            // Also removes the tab-bar handler added in OnPositionClick and clears the static
            // repeat handler set in Init.
            _containerBar.OnSelectChanged -= OnSelectChanged;
            HeroChooseListItemRepeatHandle.itemRepeatHandle = null;
        }

        /// <summary>
        /// When one panel changes the shared team, all three panels redraw their share state.
        /// </summary>
        private void OnShareChange()
        {
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].RefreshShare();
            }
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
        /// Tapping the mask closes the tab-bar popup without moving anything.
        /// </summary>
        private void OnContainerClick(GameObject go)
        {
            _containerSprite.SetActive(false);
        }

        /// <summary>
        /// Swaps the picked panel with the panel at toIndex, exchanging their list positions, their
        /// 1-based index and their fightType. Each list position keeps its formation id while the
        /// content moves. Example: moving the panel at 0 (id 81) to 2 (id 83) makes it carry 83,
        /// and the other panel carries 81. If either panel is shared, shareType follows it to its
        /// new id. The temp lists are then rebuilt, because cell indices follow list order.
        /// </summary>
        private void OnSelectChanged(int toIndex)
        {
            if (_changeItem != null && toIndex >= 0)
            {
                if (toIndex < _items.Count)
                {
                    int fromIndex = _items.IndexOf(_changeItem);
                    if (fromIndex != -1)
                    {
                        GearFormationItem targetItem = _items[toIndex];
                        int tempType = _changeItem.fightType;
                        
                        _items[toIndex] = _changeItem;
                        _changeItem.index = toIndex + 1;
                        _changeItem.fightType = targetItem.fightType;
                        
                        _items[fromIndex] = targetItem;
                        targetItem.index = fromIndex + 1;
                        targetItem.fightType = tempType;

                        if (targetItem.isShare)
                        {
                            shareType = targetItem.fightType;
                        }
                        else if (_changeItem.isShare)
                        {
                            shareType = _changeItem.fightType;
                        }
                        LoadHeroListFromUI();
                        LogHeroList();
                    }
                }
                // Reorders the grid through OnCustomSort. This runs for any non-negative toIndex
                // while a panel is picked, even when no swap happened.
                _grid.Reposition();
            }

            _containerSprite.SetActive(false);
        }
        
        /// <summary>
        /// Reloads the saved formations into the temp lists and redraws all panels. This also
        /// resets their ids to 81, 82 and 83 in list order.
        /// </summary>
        private void OnFormatioSave()
        {
            _fightLabel.text = GearManager.GetRealTimeFightPower().ToString();
            LoadInfoFormationInfo();
            RefreshFormation();
        }
        
        private void LoadInfoFormationInfo()
        {
            FightSettingInfo fsi1 = FightManager.formationHandler.GetFormation(81);
            FightSettingInfo fsi2 = FightManager.formationHandler.GetFormation(82);
            FightSettingInfo fsi3 = FightManager.formationHandler.GetFormation(83);
            
            GearManager.LoadHeroList(81, fsi1);
            GearManager.LoadHeroList(82, fsi2);
            GearManager.LoadHeroList(83, fsi3);
        }
        
        private void OnSkipBtnClick(GameObject go)
        {
            // Skipping toggles only when the skip function's definition exists and LevelOpenVerify
            // reports it open. Otherwise the button and _fightParam are both forced off, so the
            // two never disagree.
            FuncFixedId funcId = _fightParam.SkipFuncId();
            FuncOpenTipsDefinition Definition = FuncOpenTipsDefined.GetInstance().GetDefinition((uint)funcId);
            if (Definition != null && LevelOpenVerify.IsOpen(Definition, true))
            {
                _skipFightBtn.selected = !_skipFightBtn.selected;
                _fightParam.isSkipFight = _skipFightBtn.selected;
            }
            else
            {
                _fightParam.isSkipFight = false;
                _skipFightBtn.selected = false;
            }
        }
        
        private void OnPetClose(object obj)
        {
            // After the pet screen closes, the temp lists are rebuilt from the panels, which picks
            // up any pet it set.
            LoadHeroListFromUI();
        }
        
        private int OnCustomSort(Transform x, Transform y)
        {
            // Orders grid children by their panel's position in _items, so Reposition draws them
            // in the swapped order. Children without a GearFormationItem compare as equal.
            GearFormationItem tx = x.GetComponent<HotfixItem>().panel as GearFormationItem;
            GearFormationItem ty = y.GetComponent<HotfixItem>().panel as GearFormationItem;
            if (tx != null && ty != null)
            {
                int xIndex = _items.IndexOf(tx);
                int yindex = _items.IndexOf(ty);
                if (xIndex < yindex)
                {
                    return -1;
                }
                else if (xIndex > yindex)
                {
                    return +1;
                }
                else
                {
                    return 0;
                }
            }
            else
                return 0;
        }
        
        private void OnPositionClick(object obj)
        {
            // Opens the tab-bar popup for the tapped panel. The handler is detached while
            // SelectIndex is set, so presetting the current tab does not trigger a swap. Removing
            // before adding keeps a single subscription.
            GearFormationItem panel = obj as GearFormationItem;
            if (panel != null)
            {
                int index = _items.IndexOf(panel);
                if (index >= 0)
                {
                    _changeItem = panel;
                    _containerSprite.SetActive(true);
                    _containerBar.OnSelectChanged -= OnSelectChanged;
                    _containerBar.SelectIndex = index;
                    _containerBar.OnSelectChanged += OnSelectChanged;
                }
            }
        }

        private void LogHeroList()
        {
           
        }
        
        private void OnGoButtonClick(GameObject go)
        {
            
            // Removing before adding keeps exactly one subscription across repeated taps. The save
            // request uses the current shareType.
            GearManager.OnSaveFight -= OnSaveFormationCallBack;
            GearManager.OnSaveFight += OnSaveFormationCallBack;
            GearManager.ReqSaveFight(shareType);
        }
        
        public void OnSaveFormationCallBack()
        {
            // Runs once per save request: shows the success tip, closes this module and
            // unsubscribes itself.
            UIManager.ShowFloatTips("保存阵容成功");
            UIManager.HideModule(HotfixUIModuleName.GearFormationPanel);
            GearManager.OnSaveFight -= OnSaveFormationCallBack;
        }

        private void PositionPanel_OnDragModelOut(object model)
        {
            // Dragging a hero off a panel clears it from its cell and refreshes the picker.
            HeroInfo heroInfo = (model as ArenaChampionFormationHeroIcon).heroInfo;
            if (heroInfo != null)
            {
                ClearHero(heroInfo);
                _heroSelectSubPanel.RefreshItem(heroInfo);
                _heroSelectSubPanel.RefreshItemAll();
            }
        }
        
        private int PositionPanel_OnDragReplacing(object source, object target)
        {
            LogHeroList();

            // Drops the source hero onto the target cell and always returns 0. When the two heroes
            // differ by unitId, both directions are checked: the source hero into the target team,
            // and the target hero back into the source's cell. Heroes with the same unitId skip
            // both checks. InsertHero then swaps them.
            ArenaChampionFormationHeroIcon icon1 = source as ArenaChampionFormationHeroIcon;
            ArenaChampionFormationHeroIcon icon2 = target as ArenaChampionFormationHeroIcon;

            HeroInfo heroInfo = icon1.heroInfo;
            //获得目标所在的icon位置
            int index = GetIconIndex(icon2);
            HeroInfo targetHeroInfo = GearManager.tempHeroList[index];
            
            if (targetHeroInfo == null || heroInfo.unitId != targetHeroInfo.unitId)
            {
                if (!IsCanAdd(heroInfo, index)) return 0;
                if (targetHeroInfo != null && !IsCanAdd(targetHeroInfo, GetIconIndex(icon1)))
                {
                    return 0;
                }
            }

            InsertHero(heroInfo, index);
            LogHeroList();
            _heroSelectSubPanel.RefreshItemAll();
            return 0;
        }

        private static bool IsCanAdd(HeroInfo heroInfo, int iconIndex)
        {
            // Returns false when the team whose inclusive range contains iconIndex holds a hero
            // that HotFightSettingPanel2.IsRepeatAndNotAdd flags against heroInfo. The cell itself
            // is included in that scan. An index that falls in no range returns true.
            if (iconIndex >= HotChampionArenaFormationPanel.ChampionArena1[0]
                && iconIndex <= HotChampionArenaFormationPanel.ChampionArena1[1])
            {
                for (int i = HotChampionArenaFormationPanel.ChampionArena1[0]; i <= HotChampionArenaFormationPanel.ChampionArena1[1]; i++)
                {
                    if(i >= GearManager.tempHeroList.Count)
                        continue;
                    if (HotFightSettingPanel2.IsRepeatAndNotAdd(GearManager.tempHeroList[i], heroInfo))
                        return false;
                }
            }

            if (iconIndex >= HotChampionArenaFormationPanel.ChampionArena2[0]
                && iconIndex <= HotChampionArenaFormationPanel.ChampionArena2[1])
            {
                for (int i = HotChampionArenaFormationPanel.ChampionArena2[0]; i <= HotChampionArenaFormationPanel.ChampionArena2[1]; i++)
                {
                    if(i >= GearManager.tempHeroList.Count)
                        continue;
                    if (HotFightSettingPanel2.IsRepeatAndNotAdd(GearManager.tempHeroList[i], heroInfo))
                        return false;
                }
            }

            if (iconIndex >= HotChampionArenaFormationPanel.ChampionArena3[0]
                && iconIndex <= HotChampionArenaFormationPanel.ChampionArena3[1])
            {
                for (int i = HotChampionArenaFormationPanel.ChampionArena3[0]; i <= HotChampionArenaFormationPanel.ChampionArena3[1]; i++)
                {
                    if(i >= GearManager.tempHeroList.Count)
                        continue;
                    if (HotFightSettingPanel2.IsRepeatAndNotAdd(GearManager.tempHeroList[i], heroInfo))
                        return false;
                }
            }
            return true;
        }
        
        private int GetIconIndex(ArenaChampionFormationHeroIcon icon)
        {
            // Finds the panel whose icon list holds icon and returns team*TeamSize+slot, or -1
            // when no panel holds it.
            for (int i = 0; i < _items.Count; i++)
            {
                int index = _items[i].GetIcons().IndexOf(icon);
                if (index != -1)
                {
                    return i*TeamFormationHandler<PetNewInfo>.TeamSize+index;
                }
            }
            return -1;
        }
        private void OnDragPetReplacing(ArenaPetIconItem source, ArenaPetIconItem target)
        {
            // Swaps the pets of two pet icons, using each icon's index as a team index into
            // tempPetInfo and _items. Nothing happens when the source uid has no pet. An empty
            // target leaves the source icon cleared and its team's pet null. Head icons are
            // redrawn only for pets that have a definition, while uids always follow the swap.
            PetNewInfo info1 = PetNewManager.GetPetInfoByUid(source.uid);
            if (info1 != null)
            {
                PetNewInfo info2 = PetNewManager.GetPetInfoByUid(target.uid);
                if (info2 != null)
                {
                    if (info2.definition != null)
                    {
                        source.InitPet(info2.headIconId);
                    }
                    source.SetUid(info2.uid);
                }
                else
                {
                    source.Clear();
                }

                GearManager.tempPetInfo[target.index] = info1;
                GearManager.tempPetInfo[source.index] = info2;
                _items[source.index].petInfo = info2;
                _items[target.index].petInfo = info1;
                if (info1.definition != null)
                {
                    target.InitPet(info1.headIconId);
                }

                target.SetUid(info1.uid);
                
                _items[source.index].RefreshFight(source.index);
                _items[target.index].RefreshFight(target.index);

                // When the PetDependShow child exists, the display under each icon is rebuilt for
                // the pet it now holds.
                Transform sourceTransform = source.transform.Find("PetDependShow");
                if (sourceTransform != null)
                {
                    HotfixUIUtil.AddPetDependExpend(sourceTransform, info2, UIWidget.Pivot.Center);
                }
                Transform targetTransform = target.transform.Find("PetDependShow");
                if (targetTransform != null)
                {
                    HotfixUIUtil.AddPetDependExpend(targetTransform, info1, UIWidget.Pivot.Center);
                }
            }
        }
    }
}
