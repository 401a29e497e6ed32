/*
 * Drives the top-arena formation screen, where the player fills three teams of heroes, plus a pet
 * per team, from a hero list, in either a fight mode or a save mode. Init loads three stored
 * formations into the arena handler's shared temp hero and pet lists, and the three
 * TopArenaFormationItem views render them. Each edit (a tap in the hero list, a drag between hero
 * icons or pet icons, or a reorder of teams) writes to those temp lists first and then refreshes
 * icons and fight power. Save mode uses a second block of hero cells 18 higher and pet slots 3
 * higher. The go button asks the handler to save all three formations, and the save event then
 * hands the fight parameters on or closes the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dalnoro;

using Dalnoro.App;
using Dalnoro.App.Arena;
using Dalnoro.Defined;
using Dalnoro.App.Fight;
using Dalnoro.App.User;
using Dalnoro.App.Property;
using Dalnoro.App.Prefs;
using Dalnoro.Mount;
using Dalnoro.App.UI;
using Dalnoro.Enums;
using Dalnoro.Hotfix;
using Dalnoro.App.Loader;
using Dalnoro.App.Util;

namespace Dalnoro.Module
{
    /// <summary>
    /// 巅峰竞技场布阵热更界面
    /// </summary>
    public class TopArenaFormationPanel : IGameHotFixPanelInterface
    {
        private UILabel                     _fightLabel;
        private HeroSelectSubPanel          _heroSelectSubPanel;
        private ToggleButton                _skipFightBtn;

        private GameObject closeBtn;

        private GameObject                  _goButton;
        private GameObject                  _goSprite;
        private GameObject                  _saveSprite;
        private UILabel                     _goLabel;

        private UIGrid                      _grid;

        //战斗参数
        private FightParam                  _fightParam;
        /// <summary>
        /// Exposes the parameters that Init takes from its argument; OnSaveFormationCallBack also
        /// copies them to FightManager.tempFightParam.
        /// </summary>
        public FightParam fightParam { get { return _fightParam; } }

        //阵位切换
        private GameObject                   _containerSprite;
        /// <summary>
        /// Clicking this mask only hides the team-move container; it moves no team.
        /// </summary>
        private GameObject                   _containerMask;
        private TabBar                       _containerBar;
        //三个阵位
        private List<TopArenaFormationItem>  _items = new List<TopArenaFormationItem>();
        /// <summary>
        /// The team picked by a position click, waiting for the tab bar to choose its new position;
        /// OnSelectChanged does nothing while it is null.
        /// </summary>
        private TopArenaFormationItem        _changeItem;

        /// <summary>
        /// Loads the background under Dynamic/Bg using the scene definition's bgPanelId.
        /// </summary>
        private UIDynamicLoader _uIDynamic;

        public override void Awake()
        {
            _uIDynamic = transform.AddComponent<UIDynamicLoader>();

            _grid = transform.Find("Container").GetComponent<UIGrid>();
            // Expects children named ArenaCampionFormationItem0 to 2. Each gets a HotfixItem that
            // creates the TopArenaFormationItem logic, and the order of _items is the team order
            // that cell indices, GetIndex and GetIconIndex rely on.
            for (int i = 0; i < 3; i++)
            {
                //加载子Item逻辑
                var item = transform.Find("Container/ArenaCampionFormationItem" + i).AddComponent<HotfixItem>();
                item.InitWithHotfixName(typeof(TopArenaFormationItem).Name);
                _items.Add(item.panel as TopArenaFormationItem);
            }
            _heroSelectSubPanel = transform.Find("HeroList").AddComponent<HeroSelectSubPanel>();
            _fightLabel         = transform.Find("FightPowerLabel").GetComponent<UILabel>();
            _goButton           = transform.Find("GoButton").gameObject;
            _saveSprite         = _goButton.transform.Find("SaveSprite").gameObject;
            _goSprite           = _goButton.transform.Find("GoSprite").gameObject;
            _goLabel            = _goButton.transform.Find("Label").GetComponent<UILabel>();
            _skipFightBtn       = transform.Find("SkipFightBtn").GetComponent<ToggleButton>();

            _containerSprite    = transform.Find("ContainerSprite").gameObject;
            _containerBar       = _containerSprite.transform.Find("Grid").AddComponent<TabBar>();
            // The tab bar starts at index 0; its change handler is attached only in
            // OnPositionClick.
            _containerBar.Initialize(0);
            _containerMask      = _containerSprite.transform.Find("Mask").gameObject;

            closeBtn            = transform.Find("Title/CloseButton").gameObject;
        }

        /// <summary>
        /// 服务端会打回去，需要去数据保存
        /// </summary>
        private void LoadHeroListFromUI()
        {
            // Copies what the three items currently show back into the handler's temp lists. Hero
            // slot j of the item at list position i goes to cell i * TeamSize + j, and its pet to
            // pet slot i, with the save-mode flag passed along. It runs after teams are reordered
            // and after the pet panel closes, so the temp lists follow the on-screen layout.
            for (int i = 0; i < _items.Count; i++)
            {
                var icons = _items[i].GetIcons();
                for (int j = 0; j < icons.Count; j++)
                {
                    HotfixArenaManager.topArenaHandler.SetTempHeroListInfo(icons[j].heroInfo, i * TopArenaHandler.TeamSize + j, _fightParam.isSaveMode);
                }
                HotfixArenaManager.topArenaHandler.SetTempPetListInfo(_items[i].petInfo, i, _fightParam.isSaveMode);
            }
        }
        /// <summary>
        /// Sets up the panel for one opening: installs this panel's duplicate-hero handling,
        /// resolves the scene, sets the skip toggle, loads the mode's three formations into the
        /// handler and the items, and wires the hero list. When obj is not a FightParam, the
        /// previous _fightParam is kept, so the first call needs one.
        /// </summary>
        public override void Init(object obj = null, bool isResume = false)
        {
            //处理队伍重复
            HeroChooseListItemRepeatHandle.itemRepeatHandle = new HeroChooseListItemRepeatHandle_TopArenaFormationPanel(this);
            // Cleared so that a tab change cannot move a team picked during an earlier opening.
            _changeItem = null;
            _containerSprite.SetActive(false);
            //加载参数
            if (obj is FightParam) _fightParam = obj as FightParam;

            // A missing scene definition comes from the level section's bgPreview when there is a
            // level, or is picked at random otherwise; each branch then loads the background from
            // the chosen definition.
            if (_fightParam.sceneDef == null)
            {
                if (_fightParam.levelDefinition != null)
                {
                    var sectionDefinition = DuplicateDefined.GetInstance().GetSectionDefinition(_fightParam.levelDefinition.sectionId);
                    _fightParam.sceneDef = SceneDefined.GetInstance().GetSceneFightDefinition(sectionDefinition.bgPreview);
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

            // The skip toggle starts hidden. It is shown only when the skip function's definition
            // exists and is visible or open, and only outside save mode; in that case the stored
            // preference becomes both the toggle state and isSkipFight.
            FuncFixedId skipId = _fightParam.SkipFuncId();
            _skipFightBtn.gameObject.SetActive(false);
            var def = FuncOpenTipsDefined.GetInstance().GetDefinition((uint)skipId);
            if (def != null)
            {
                if (def.isVisible || LevelOpenVerify.IsOpen(def))
                {
                    _skipFightBtn.gameObject.SetActive(!_fightParam.isSaveMode);
                    var skip = PrefsManager.GetFightFuncSkip(_fightParam.SkipSaveType());
                    _fightParam.isSkipFight = skip;
                    _skipFightBtn.selected  = skip;
                }
            }

            // Fight mode reads formations 40 to 42 and save mode 37 to 39. LoadHeroList fills the
            // handler's temp lists before RefreshFormation builds the items from the same
            // formations.
            if (!_fightParam.isSaveMode)
            {
                //加载阵法
                FightSettingInfo formationInfo = FightManager.formationHandler.GetFormation(40);
                FightSettingInfo formationInfo2 = FightManager.formationHandler.GetFormation(41);
                FightSettingInfo formationInfo3 = FightManager.formationHandler.GetFormation(42);

                HotfixArenaManager.topArenaHandler.LoadHeroList(40, formationInfo);
                HotfixArenaManager.topArenaHandler.LoadHeroList(41, formationInfo2);
                HotfixArenaManager.topArenaHandler.LoadHeroList(42, formationInfo3);
            }
            else
            {
                FightSettingInfo formationAcInfo = FightManager.formationHandler.GetFormation(37);
                FightSettingInfo formationAcInfo2 = FightManager.formationHandler.GetFormation(38);
                FightSettingInfo formationAcInfo3 = FightManager.formationHandler.GetFormation(39);
                HotfixArenaManager.topArenaHandler.LoadHeroList(37, formationAcInfo);
                HotfixArenaManager.topArenaHandler.LoadHeroList(38, formationAcInfo2);
                HotfixArenaManager.topArenaHandler.LoadHeroList(39, formationAcInfo3);
            }

            RefreshFormation();
            // Fight power is computed by the handler from the temp lists just loaded.
            _fightLabel.text = HotfixArenaManager.topArenaHandler.GetRealTimeFightPower().ToString();
            //英雄列表
            var selectInfo = new HeroSelectPassInfo();
            // The hero list shares selection state with this panel through two callbacks:
            // IsHeroChoose marks heroes already in a cell, and OnHeroChoose toggles them in or
            // out.
            selectInfo.heroList = HotfixHeroManager.GetCanFightHeroList();
            selectInfo.sortComparison = UnitSortUtil.HeroSort_Lv_Rank_Camp_Id_Uid;
            selectInfo.OnHeroChoose = OnHeroChoose;
            selectInfo.IsHeroChoose = IsHeroChoose;
            _heroSelectSubPanel.Init(selectInfo);
            //按钮显示
            _goSprite.SetActive(!_fightParam.isSaveMode);
            // Save mode shows the save sprite with a save label; fight mode shows the go sprite
            // with a fight label.
            _saveSprite.SetActive(_fightParam.isSaveMode);
            if (_fightParam.isSaveMode)
            {
                _goLabel.text = LangDefined.GetText("保存");
            }
            else
            {
                _goLabel.text = LangDefined.GetText("战斗");
            }

            //标题更新
            HotfixUIUtil.SetFightSettingTitle(transform.Find("TitleShowExtend"),_fightParam.fightWayType, (int)HotfixEnum.FightWayType.Arena);
        }
        /// <summary>
        /// Rebuilds each item from the mode's three formations. The second argument is the 1-based
        /// team number, the same numbering OnSelectChanged assigns.
        /// </summary>
        private void RefreshFormation()
        {
            if (!_fightParam.isSaveMode)
            {
                //加载阵法
                FightSettingInfo formationInfo = FightManager.formationHandler.GetFormation(40);
                FightSettingInfo formationInfo2 = FightManager.formationHandler.GetFormation(41);
                FightSettingInfo formationInfo3 = FightManager.formationHandler.GetFormation(42);
                //阵位列表
                _items[0].Init(formationInfo, 1, _fightParam);
                _items[1].Init(formationInfo2, 2, _fightParam);
                _items[2].Init(formationInfo3, 3, _fightParam);
            }
            else
            {

                FightSettingInfo formationAcInfo = FightManager.formationHandler.GetFormation(37);
                FightSettingInfo formationAcInfo2 = FightManager.formationHandler.GetFormation(38);
                FightSettingInfo formationAcInfo3 = FightManager.formationHandler.GetFormation(39);
                //阵位列表
                _items[0].Init(formationAcInfo, 1, _fightParam);
                _items[1].Init(formationAcInfo2, 2, _fightParam);
                _items[2].Init(formationAcInfo3, 3, _fightParam);
            }
        }
        /// <summary>
        /// 某个英雄是否被选中
        /// </summary>
        /// <param name="heroInfo"></param>
        /// <returns></returns>
        private bool IsHeroChoose(HeroInfo heroInfo)
        {
            // The handler returns -1 when the hero is not in any of the current mode's cells.
            return !(HotfixArenaManager.topArenaHandler.GetHeroInfoIndex(heroInfo, _fightParam.isSaveMode) == -1);
        }
        /// <summary>
        /// 选中的英雄回调
        /// </summary>
        /// <param name="heroInfo"></param>
        /// <returns></returns>
        private void OnHeroChoose(HeroInfo heroInfo)
        {
            // A tap toggles the hero. Adding asks GetFreeHeroIndex for a cell: -1 means no free
            // cell and nothing happens. -2 means a clash ended the search, and the tip is shown
            // only while some cell is still empty, so a full board stays silent.
            if (!IsHeroChoose(heroInfo))
            {
                int cellIndex = GetFreeHeroIndex(heroInfo);
                if (cellIndex == -1) return;
                if (cellIndex == -2)
                {
                    if (!IsFull()) UIManager.ShowFloatTips(LangDefined.GetText("同一队伍不能上阵重复英雄"), 1);
                    return;
                }
                // needRefresh is true, so both the new cell's icon and any swapped cell's icon
                // redraw.
                InsertHero(heroInfo, cellIndex, true);
                HeroSelectSubPanelEx.RefreshItemAll(_heroSelectSubPanel);
            }
            else
            {

                ClearHero(heroInfo);
                HeroSelectSubPanelEx.RefreshItemAll(_heroSelectSubPanel);
            }
        }
        private bool IsFull()
        {
            // Checks only the current mode's 18 cells, 0 to 17 or 18 to 35 in save mode, and
            // reports full only when none is null.
            for (int i = 0; i < 18; ++i)
            {
                int index = _fightParam.isSaveMode ? i + 18 : i;
                if (HotfixArenaManager.topArenaHandler.tempHeroList[index] == null)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 显示模型
        /// </summary>
        private void InsertHero(HeroInfo heroInfo, int cellIndex, bool needRefresh)
        {
            // The cell's occupant is read before any write, because it may be moved into the
            // hero's old cell.
            var targetHeroInfo = HotfixArenaManager.topArenaHandler.tempHeroList[cellIndex];
            bool isSaveMode = _fightParam.isSaveMode;

            //如果已存在此英雄
            var index = HotfixArenaManager.topArenaHandler.GetHeroInfoIndex(heroInfo, isSaveMode);
            // If the hero already sits in another cell, the two swap. For example, a hero moving
            // from cell 2 to cell 7, where hero B sits, leaves B in cell 2 and the hero in cell 7.
            // An unplaced hero simply overwrites the target cell.
            if (index != -1)
            {
                HotfixArenaManager.topArenaHandler.tempHeroList[index] = targetHeroInfo;
                if (needRefresh) GetFormationHeroIcon(index).Init(targetHeroInfo);
            }
            //插入英雄
            HotfixArenaManager.topArenaHandler.tempHeroList[cellIndex] = heroInfo;
            if (needRefresh) GetFormationHeroIcon(cellIndex).Init(heroInfo);
            // Fight power is recomputed only after both writes, so a swap is counted once.
            _fightLabel.text = HotfixArenaManager.topArenaHandler.GetRealTimeFightPower().ToString();



            // The old cell's team and the new cell's team each refresh their fight value, since a
            // swap across teams changes both.
            int i = GetIndex(index);
            if (i < _items.Count && i != -1)
            {
                _items[i].RefreshFight(i, _fightParam.isSaveMode);
            }
            i = GetIndex(cellIndex);
            if (i < _items.Count && i != -1)
            {
                _items[i].RefreshFight(i, _fightParam.isSaveMode);
            }
        }
        /// <summary>
        /// Maps a cell to a position in _items by dividing by TeamSize; the % 3 keeps the result
        /// within 0 to 2 for the save-mode cells that sit 18 higher.
        /// </summary>
        private int GetIndex(int index)
        {
            return index / TopArenaHandler.TeamSize % 3;
        }
        /// <summary>
        /// 获取可用的位置
        /// </summary>
        /// <param name="heroInfo"></param>
        /// <returns></returns>
        public int GetFreeHeroIndex(HeroInfo heroInfo)
        {
            // Save mode searches the same team ranges shifted up by 18.
            int offset = _fightParam.isSaveMode ? 18 : 0;
            // When a team already holds a clashing hero, freeIndex becomes -2 and the scan moves on. A
            // free cell in a later team replaces the -2, because the check is freeIndex < 0. So -2
            // survives only if no later team offers a cell. A free cell found earlier in the
            // clashing team is also dropped.
            int freeIndex = -1;
            //队伍1
            for (int i = HotChampionArenaFormationPanel.ChampionArena1[0]; i <= HotChampionArenaFormationPanel.ChampionArena1[1]; i++)
            {
                int ni = i + offset;
                // Positions past the end of the temp list are skipped instead of read.
                if (ni < HotfixArenaManager.topArenaHandler.tempHeroList.Count)
                {
                    HeroInfo otherInfo = HotfixArenaManager.topArenaHandler.tempHeroList[ni];
                    if (otherInfo == null)
                    {
                        if (freeIndex < 0) freeIndex = ni;
                        continue;
                    }
                    else if (HotFightSettingPanel2.IsRepeatAndNotAdd(otherInfo, heroInfo))
                    {
                        freeIndex = -2;
                        break;
                    }
                }
            }
            // A free cell in team 1 with no clash ends the search, so free cells fill team 1
            // first, then team 2, then team 3.
            if (freeIndex >= 0) return freeIndex;
            //队伍2
            for (int i = HotChampionArenaFormationPanel.ChampionArena2[0]; i <= HotChampionArenaFormationPanel.ChampionArena2[1]; i++)
            {
                int ni = i + offset;
                if (ni < HotfixArenaManager.topArenaHandler.tempHeroList.Count)
                {
                    HeroInfo otherInfo = HotfixArenaManager.topArenaHandler.tempHeroList[ni];
                    if (otherInfo == null)
                    {
                        if (freeIndex < 0) freeIndex = ni;
                        continue;
                    }
                    else if (HotFightSettingPanel2.IsRepeatAndNotAdd(otherInfo, heroInfo))
                    {
                        freeIndex = -2;
                        break;
                    }
                }
            }
            if (freeIndex >= 0) return freeIndex;
            //队伍3
            for (int i = HotChampionArenaFormationPanel.ChampionArena3[0]; i <= HotChampionArenaFormationPanel.ChampionArena3[1]; i++)
            {
                int ni = i + offset;
                if (ni < HotfixArenaManager.topArenaHandler.tempHeroList.Count)
                {
                    HeroInfo otherInfo = HotfixArenaManager.topArenaHandler.tempHeroList[ni];
                    if (otherInfo == null)
                    {
                        if (freeIndex < 0) freeIndex = ni;
                        continue;
                    }
                    else if (HotFightSettingPanel2.IsRepeatAndNotAdd(otherInfo, heroInfo))
                    {
                        freeIndex = -2;
                        break;
                    }
                }
            }
            // -1 here means every checked cell was taken and no team reported a clash.
            return freeIndex;
        }
        /// <summary>
        /// 清除英雄
        /// </summary>
        /// <param name="heroInfo"></param>
        private void ClearHero(HeroInfo heroInfo)
        {
            // Only the current mode's 18 cells are searched. The icon is
            // cleared before the cell is set to null.
            int cellIndex = HotfixArenaManager.topArenaHandler.GetHeroInfoIndex(heroInfo, _fightParam.isSaveMode);
            if (cellIndex != -1)
            {
                GetFormationHeroIcon(cellIndex).Init();
                HotfixArenaManager.topArenaHandler.tempHeroList[cellIndex] = null;
                _fightLabel.text = HotfixArenaManager.topArenaHandler.GetRealTimeFightPower().ToString();
                // Only the team that lost the hero refreshes its fight value.
                int i = GetIndex(cellIndex);
                if (i < _items.Count && i != -1)
                {
                    _items[i].RefreshFight(i, _fightParam.isSaveMode);
                }
            }
        }
        /// <summary>
        /// 获取英雄头像
        /// </summary>
        /// <param name="cellIndex"></param>
        /// <returns></returns>
        ArenaChampionFormationHeroIcon GetFormationHeroIcon(int cellIndex)
        {
            // Splits a cell into the item at position cellIndex / TeamSize % 3 and the slot
            // cellIndex % TeamSize within it. The item comes from the current _items order, which
            // LoadHeroListFromUI keeps in step with the cells after a team move.
            int index = cellIndex / TopArenaHandler.TeamSize;
            index = index % 3;
            int i = cellIndex % TopArenaHandler.TeamSize;
            return _items[index].GetItem(i);
        }

        public override void OnEnable()
        {
            // Each handler added here is removed in OnDisable.
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].OnDragModelOut += PositionPanel_OnDragModelOut;
                _items[i].OnDragReplacing += PositionPanel_OnDragReplacing;
                _items[i].OnPositionClick += OnPositionClick;
                _items[i].OnDragPetReplacing += OnDragPetReplacing;
            }
            UIEventListener.Get(_goButton).onClick         += OnGoButtonClick;
            _grid.onCustomSort                             += OnCustomSort;
            // Closing the pet panel triggers LoadHeroListFromUI, so the items' pets are written
            // back to the temp pet list.
            UIManager.AddEventListener(HotfixUIModuleName.TopPetFightSettingPanel, "OnClose", OnPetClose);
            UIEventListener.Get(_skipFightBtn.gameObject).onClick += OnSkipBtnClick;
            UIEventListener.Get(_containerMask).onClick   += OnContainerClick;
            UIEventListener.Get(closeBtn).onClick += OnCloseBtnClick;
            // OnFormatioSave runs on every save event, including the one a go-button press causes.
            HotfixArenaManager.topArenaHandler.OnFormationSave += OnFormatioSave;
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
            UIEventListener.Get(_goButton).onClick         -= OnGoButtonClick;
            _grid.onCustomSort                             -= OnCustomSort;
            UIManager.RemoveEventListener(HotfixUIModuleName.TopPetFightSettingPanel, "OnClose", OnPetClose);
            UIEventListener.Get(_skipFightBtn.gameObject).onClick -= OnSkipBtnClick;
            UIEventListener.Get(_containerMask).onClick   -= OnContainerClick;
            UIEventListener.Get(closeBtn).onClick -= OnCloseBtnClick;
            HotfixArenaManager.topArenaHandler.OnFormationSave -= OnFormatioSave;
            // The tab bar handler is added only by OnPositionClick, yet it is dropped here as
            // well.
            _containerBar.OnSelectChanged -= OnSelectChanged;

            // Clearing the static repeat handle ends this panel's duplicate handling for the hero
            // choose list; Init installs it again.
            HeroChooseListItemRepeatHandle.itemRepeatHandle = null;
        }

        public override void Start(){ }
        public override void OnDestory() { }
        public override void OnClose(GameObject button = null) { }

        private void OnCloseBtnClick(GameObject go)
        {
            UIManager.HideModule(Dalnoro.Enums.HotfixUIModuleName.TopArenaFormationPanel);

        }

        private void OnContainerClick(GameObject go)
        {
            _containerSprite.SetActive(false);
        }

        /// <summary>
        /// 切换阵位
        /// </summary>
        /// <param name="toIndex"></param>
        private void OnSelectChanged(int toIndex)
        {
            // Moves the team chosen in OnPositionClick to position toIndex by swapping it with the
            // team there, then renumbers both as 1-based. For example, team 0 moved to tab 2
            // leaves _items as old 2, old 1, old 0, with index values 1, 2 and 3. The temp lists
            // are then rewritten from the items so that cell ranges follow the new order, and
            // Reposition re-sorts the grid through OnCustomSort.
            if (_changeItem != null && toIndex >= 0)
            {
                if (toIndex < _items.Count)
                {
                    int from = _items.IndexOf(_changeItem);
                    if (from != -1)
                    {
                        var target = _items[toIndex];
                        _items[toIndex] = _changeItem;
                        _changeItem.index = toIndex + 1;
                        _items[from]    = target;
                        target.index    = from + 1;

                        LoadHeroListFromUI();
                        LogHeroList();
                    }
                }
                _grid.Reposition();
            }
                // The container closes in every case, including when nothing moved.
                _containerSprite.SetActive(false);
        }

        private void OnFormatioSave()
        {
             // After a save, fight power is updated, then the stored formations are loaded back
             // into the handler and the items rebuilt, so the screen matches what was stored.
             _fightLabel.text = HotfixArenaManager.topArenaHandler.GetRealTimeFightPower().ToString();
            LoadInfoFormationInfo();
            RefreshFormation();

        }
        private void LoadInfoFormationInfo()
        {
            // Repeats Init's loading step: the mode's three formations go into the handler's temp
            // lists without rebuilding the items.
            if (!_fightParam.isSaveMode)
            {
                //加载阵法
                FightSettingInfo formationInfo = FightManager.formationHandler.GetFormation(40);
                FightSettingInfo formationInfo2 = FightManager.formationHandler.GetFormation(41);
                FightSettingInfo formationInfo3 = FightManager.formationHandler.GetFormation(42);

                HotfixArenaManager.topArenaHandler.LoadHeroList(40, formationInfo);
                HotfixArenaManager.topArenaHandler.LoadHeroList(41, formationInfo2);
                HotfixArenaManager.topArenaHandler.LoadHeroList(42, formationInfo3);
            }
            else
            {

                FightSettingInfo formationAcInfo = FightManager.formationHandler.GetFormation(37);
                FightSettingInfo formationAcInfo2 = FightManager.formationHandler.GetFormation(38);
                FightSettingInfo formationAcInfo3 = FightManager.formationHandler.GetFormation(39);

                HotfixArenaManager.topArenaHandler.LoadHeroList(37, formationAcInfo);
                HotfixArenaManager.topArenaHandler.LoadHeroList(38, formationAcInfo2);
                HotfixArenaManager.topArenaHandler.LoadHeroList(39, formationAcInfo3);
            }

        }

        private void OnSkipBtnClick(GameObject go)
        {
            // The toggle flips only when the skip function's definition exists and
            // LevelOpenVerify.IsOpen passes with its second argument set; otherwise the toggle and
            // isSkipFight are both forced off.
            FuncFixedId fixId = _fightParam.SkipFuncId();
            var def = FuncOpenTipsDefined.GetInstance().GetDefinition((uint)fixId);
            if (def != null && LevelOpenVerify.IsOpen(def, true))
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
            LoadHeroListFromUI();
        }
        /// <summary>
        /// Orders grid children by their item's position in _items, so Reposition after a team swap
        /// lays them out in the new order; children without a TopArenaFormationItem compare equal.
        /// </summary>
        private int OnCustomSort(Transform x, Transform y)
        {
            var xItem = x.GetComponent<HotfixItem>().panel as TopArenaFormationItem;
            var yItem = y.GetComponent<HotfixItem>().panel as TopArenaFormationItem;
            if (xItem != null && yItem != null)
            {
                var xi = _items.IndexOf(xItem);
                var yi = _items.IndexOf(yItem);
                if (xi < yi)
                {
                    return -1;
                }
                else if (xi > yi)
                {
                    return 1;
                }
                return 0;
            }
            return 0;
        }
        /// <summary>
        /// Remembers the clicked team and opens the tab bar at its current position.
        /// </summary>
        private void OnPositionClick(object obj)
        {
            var item = obj as TopArenaFormationItem;
            if (item != null)
            {
                var index = _items.IndexOf(item);
                if (index >= 0)
                {
                    _changeItem = item;
                    _containerSprite.SetActive(true);
                    // The handler is removed while SelectIndex is set, so that this selection is
                    // not taken as a move, then added back for the player's choice.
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
            bool isSaveMode = _fightParam.isSaveMode;

            //先保存阵容，保存成功后回调
            HotfixArenaManager.topArenaHandler.OnFormationSave -= OnSaveFormationCallBack;
            HotfixArenaManager.topArenaHandler.OnFormationSave += OnSaveFormationCallBack;
            HotfixArenaManager.topArenaHandler.RegSave3Formation(isSaveMode);
        }


        //保存回调
        public void OnSaveFormationCallBack()
        {
            // The fight parameters go to FightManager and to goCallBack; only save mode then shows
            // a success tip and closes the panel. The handler removes itself, so each press is
            // answered once.
            FightManager.tempFightParam = _fightParam;
            _fightParam.goCallBack?.Invoke(_fightParam);
            if (_fightParam.isSaveMode)
            {
                UIManager.ShowFloatTips("保存阵容成功");
                UIManager.HideModule(HotfixUIModuleName.TopArenaFormationPanel);
            }

            HotfixArenaManager.topArenaHandler.OnFormationSave -= OnSaveFormationCallBack;
        }

        private void PositionPanel_OnDragModelOut(object model)
        {
            // Dragging a hero icon out of a team removes that hero and refreshes its entry in the
            // hero list; an icon without a hero does nothing.
            var icon = model as ArenaChampionFormationHeroIcon;
            var heroInfo = icon.heroInfo;
            if (heroInfo != null) {
                ClearHero(heroInfo);
                _heroSelectSubPanel.RefreshItem(heroInfo);
                HeroSelectSubPanelEx.RefreshItemAll(_heroSelectSubPanel);
            }
        }
        private int PositionPanel_OnDragReplacing(object source, object target)
        {
            LogHeroList();
            var sIcon = source as ArenaChampionFormationHeroIcon;
            var tIcon = target as ArenaChampionFormationHeroIcon;
            var sInfo = sIcon.heroInfo;
            //是使用另外数据是因为容易错用到错位置

            //是否可用
            var tIndex = GetIconIndex(tIcon);
            var tInfo = HotfixArenaManager.topArenaHandler.tempHeroList[tIndex];
            // When both icons hold the same unit, the move goes ahead without checks. Otherwise
            // the source hero must fit the target's team, and any displaced target hero must fit
            // the source's team, or the drag is refused. Each path returns 0.
            if (tInfo == null || sInfo.unitId != tInfo.unitId)
            {
                if (!IsCanAdd(sInfo, tIndex)) return 0;
                if (tInfo != null)
                {
                    if (!IsCanAdd(tInfo, GetIconIndex(sIcon))) return 0;
                }
            }
            // InsertHero finds the source hero's current cell and moves the displaced hero into
            // it.
            InsertHero(sInfo, tIndex, true);
            HeroSelectSubPanelEx.RefreshItemAll(_heroSelectSubPanel);
            LogHeroList();
            return 0;
        }
        /// <summary>
        /// 查看此队伍是否可用
        /// </summary>
        /// <param name="heroInfo"></param>
        /// <param name="iconIndex"></param>
        /// <returns></returns>
        private bool IsCanAdd(HeroInfo heroInfo, int iconIndex)
        {
            // iconIndex is a full cell index, so the save-mode offset is removed before comparing
            // with the team ranges and added back when reading cells. Only the team whose range
            // holds the index is checked, and an index in no range passes.
            int offset = _fightParam.isSaveMode ? 18 : 0;
            iconIndex -= offset;
            //队伍1
            if (iconIndex >= HotChampionArenaFormationPanel.ChampionArena1[0] && iconIndex <= HotChampionArenaFormationPanel.ChampionArena1[1])
            {
                for (int i = HotChampionArenaFormationPanel.ChampionArena1[0]; i <= HotChampionArenaFormationPanel.ChampionArena1[1]; i++)
                {
                    int ni = i + offset;
                    if (ni < HotfixArenaManager.topArenaHandler.tempHeroList.Count)
                    {
                        if (HotFightSettingPanel2.IsRepeatAndNotAdd(HotfixArenaManager.topArenaHandler.tempHeroList[ni], heroInfo))
                        {
                            return false;
                        }
                    }
                }
            }
            //队伍2
            if (iconIndex >= HotChampionArenaFormationPanel.ChampionArena2[0] && iconIndex <= HotChampionArenaFormationPanel.ChampionArena2[1])
            {
                for (int i = HotChampionArenaFormationPanel.ChampionArena2[0]; i <= HotChampionArenaFormationPanel.ChampionArena2[1]; i++)
                {
                    int ni = i + offset;
                    if (ni < HotfixArenaManager.topArenaHandler.tempHeroList.Count)
                    {
                        if (HotFightSettingPanel2.IsRepeatAndNotAdd(HotfixArenaManager.topArenaHandler.tempHeroList[ni], heroInfo))
                        {
                            return false;
                        }
                    }
                }
            }
            //队伍3
            if (iconIndex >= HotChampionArenaFormationPanel.ChampionArena3[0] && iconIndex <= HotChampionArenaFormationPanel.ChampionArena3[1])
            {
                for (int i = HotChampionArenaFormationPanel.ChampionArena3[0]; i <= HotChampionArenaFormationPanel.ChampionArena3[1]; i++)
                {
                    int ni = i + offset;
                    if (ni < HotfixArenaManager.topArenaHandler.tempHeroList.Count)
                    {
                        if (HotFightSettingPanel2.IsRepeatAndNotAdd(HotfixArenaManager.topArenaHandler.tempHeroList[ni], heroInfo))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private int GetIconIndex(ArenaChampionFormationHeroIcon icon)
        {
            // Finds the item that owns the icon and turns its slot into a cell: position i and
            // slot j give i * TeamSize + j, plus 18 in save mode, or -1 when no item holds the
            // icon.
            for (int i = 0; i < _items.Count; i++)
            {
                var itemIndex = _items[i].GetIcons().IndexOf(icon);
                if (itemIndex != -1)
                {
                    if (_fightParam.isSaveMode) itemIndex += 18;
                    return (i * TopArenaHandler.TeamSize) + itemIndex;
                }
            }
            return -1;
        }

        private void OnDragPetReplacing(ArenaPetIconItem source, ArenaPetIconItem target)
        {
            // Swaps pets between two team pet slots, and does nothing when the source slot has no
            // pet. The source icon takes the target's pet, or is cleared when the target had none.
            var s = PetNewManager.GetPetInfoByUid(source.uid);
            if (s != null)
            {
                var t = PetNewManager.GetPetInfoByUid(target.uid);
                if (t != null)
                {
                    if (t.definition != null)
                    {
                        source.InitPet(t.headIconId);
                    }
                    source.SetUid(t.uid);
                }
                else
                {
                    source.Clear();
                }
                // The temp pet list swaps the two entries, using slots 3 higher in save mode, and
                // the items' petInfo values swap to match before both teams refresh their fight
                // value.
                if (_fightParam.isSaveMode)
                {
                    HotfixArenaManager.topArenaHandler.tempPetInfo[target.index + 3] = s;
                    HotfixArenaManager.topArenaHandler.tempPetInfo[source.index + 3] = t;
                }
                else
                {
                    HotfixArenaManager.topArenaHandler.tempPetInfo[target.index] = s;
                    HotfixArenaManager.topArenaHandler.tempPetInfo[source.index] = t;
                }
                _items[source.index].petInfo = t;
                _items[target.index].petInfo = s;
                if (s.definition != null)
                {
                    target.InitPet(s.headIconId);
                }
                target.SetUid(s.uid);
                _items[source.index].RefreshFight(source.index, _fightParam.isSaveMode);
                _items[target.index].RefreshFight(target.index, _fightParam.isSaveMode);

                // Each pet icon's PetDependShow child, when present, is redrawn for the pet now
                // shown there.
                Transform sourceDependShow = source.transform.Find("PetDependShow");
                if (sourceDependShow != null)
                {
                    HotfixUIUtil.AddPetDependExpend(sourceDependShow, t);
                }
                Transform targetDependShow = target.transform.Find("PetDependShow");
                if(targetDependShow != null)
                {
                    HotfixUIUtil.AddPetDependExpend(targetDependShow, s);
                }

            }
        }
    }
}
