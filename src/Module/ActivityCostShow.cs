/*
 * Displays a price in one of three child groups that never show together: a real-money price, an
 * item or currency cost, or a free or description label. Awake looks each group up optionally, so
 * any of them may be absent from the prefab, and every later step checks for null. Init picks the
 * group from the award definition's first cost: type 10 goes to the money price, any other type to
 * the item cost, and an empty cost list to the free label. Each path shows its own group and hides
 * the other two. When isShowState is set and the cost is an item, the widget listens to
 * ItemManager count changes and shows the price in red while the held count is below the cost.
 */
using UnityEngine;
using Dalnoro.App.Invasion;
using Dalnoro.App.Property;
using Dalnoro.App.UI;
using Dalnoro.App.Utils;
using Dalnoro.Channel;
using Dalnoro.Defined;
using Dalnoro.Enums;
using Dalnoro.Hotfix;
using Dalnoro.Utils;

namespace Dalnoro.Module
{
    public class ActivityCostShow : IGameHotFixItemInterface
    {
        /// <summary>
        /// Uses the ButtonBg child's widget when it exists, else the root widget; SetGray acts on
        /// whichever was found.
        /// </summary>
        private UIWidget _widget;

        private Transform _moneyCost;
        private UILabel _moneyPriceLabel;
        private UILabel _moneyOldPriceLabel;

        private Transform _itemCost;
        private UILabel _itemPriceLabel;
        private UILabel _itemOldPriceLabel;
        private Dalnoro.UI.ItemIconLoad _itemPriceIcon;

        private Transform _free;
        private UILabel _freeLabel;

        /// <summary>
        /// An id of 0 means the cost is not an item: no icon is loaded and no count changes are
        /// tracked.
        /// </summary>
        private uint _itemId;
        private long _cost;
        /// <summary>
        /// Read inside InitItemCost, so set it before calling that method; changing it later does
        /// not add or remove the count subscription.
        /// </summary>
        public bool isShowState;

        public override void Awake()
        {
            this._widget = this.transform.Find("ButtonBg")?.GetComponent<UIWidget>();
            if (this._widget == null)
            {
                this._widget = this.transform.GetComponent<UIWidget>();
            }
            this._moneyCost = this.transform.Find("MoneyCost");
            if (this._moneyCost != null)
            {
                this._moneyPriceLabel = this._moneyCost.Find("PriceLabel")?.GetComponent<UILabel>();
                this._moneyOldPriceLabel = this._moneyCost.Find("OldPriceLabel")?.GetComponent<UILabel>();
            }
            this._itemCost = this.transform.Find("ItemCost");
            if (this._itemCost != null)
            {
                this._itemPriceLabel = this._itemCost.Find("PriceLabel")?.GetComponent<UILabel>();
                this._itemOldPriceLabel = this._itemCost.Find("OldPriceLabel")?.GetComponent<UILabel>();
                this._itemPriceIcon = this._itemCost.Find("PriceIcon")?.AddComponent<Dalnoro.UI.ItemIconLoad>();
            }
            this._free = this.transform.Find("Free");
            if (this._free != null)
            {
                this._freeLabel = this._free.GetComponent<UILabel>();
            }
        }

        public void SetGray(bool isGray)
        {
            if (this._widget != null)
            {
                this._widget.SetGray(isGray);
            }
        }

        public void Init(AwardDefinition awardDef, string old = "")
        {
            // Only the first cost entry decides what is shown; any later entries are ignored.
            if (awardDef.cost.Count > 0)
            {
                var firstCost = awardDef.cost[0];
                switch (firstCost.type)
                {
                    // Type 10 is shown as a payment price looked up by the award id; the cost
                    // entry itself is not read on this path.
                    case 10:
                        InitMoneyCost(awardDef, old);
                        break;
                    default:
                        InitItemCost(firstCost, old);
                        break;
                }
            }
            else
            {
                InitFree();
            }
        }

        private void InitMoneyCost(AwardDefinition awardDef, string old)
        {
            // Clears item tracking and the count subscription, so a widget that previously showed
            // an item cost stops reacting to item counts.
            _itemId = 0;
            _cost = 0;
            ItemManager.OnCountChange -= OnCountChange;
            if (this._moneyCost != null)
            {
                this._moneyCost.gameObject.SetActive(true);
                if (this._moneyOldPriceLabel != null)
                {
                    if (string.IsNullOrEmpty(old))
                    {
                        this._moneyOldPriceLabel.gameObject.SetActive(false);
                    }
                    else
                    {
                        this._moneyOldPriceLabel.gameObject.SetActive(true);
                        this._moneyOldPriceLabel.text = old;
                    }
                }
                if (this._moneyPriceLabel != null)
                {
                    // The pay definition matched to the award id is formatted for the channel's
                    // country code.
                    this._moneyPriceLabel.text = PayDefined.GetInstance().GetPayConvertShow(ChannelManager.GetCountryCode(), PayDefined.GetInstance().GetPayDefinitionByAwardId(awardDef.id));
                }
            }
            if (this._free != null)
            {
                this._free.gameObject.SetActive(false);
            }
            if (this._itemCost != null)
            {
                this._itemCost.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A count of zero or less shows the free label instead. A non-item type keeps its count
        /// but passes id 0, so it gets no icon and no red colouring: an item with count 5 is
        /// tracked, while another type with count 5 just shows the formatted 5.
        /// </summary>
        public void InitItemCost(AwardInfoDefinition def, string old = "")
        {
            if (def.count > 0)
            {
                if (def.type == (byte)AwardType.Item)
                {
                    InitItemCost(def.id, def.count, old);
                }
                else
                {
                    InitItemCost(0, def.count, old);
                }
            }
            else
            {
                InitFree();
            }
        }

        public void InitItemCost(uint itemId, long cost, string old = "")
        {
            // Removing the handler first keeps at most one subscription across repeated calls; it
            // is added back below only when tracking applies.
            ItemManager.OnCountChange -= OnCountChange;
            _itemId = itemId;
            _cost = cost;
            if (this._itemCost != null)
            {
                this._itemCost.gameObject.SetActive(true);
                if (this._itemOldPriceLabel != null)
                {
                    if (string.IsNullOrEmpty(old))
                    {
                        this._itemOldPriceLabel.gameObject.SetActive(false);
                    }
                    else
                    {
                        this._itemOldPriceLabel.gameObject.SetActive(true);
                        this._itemOldPriceLabel.text = old;
                    }
                }
                if (this._itemPriceLabel != null)
                {
                    if (_itemId != 0 && isShowState)
                    {
                        // Red when the held count is short: holding 3 against a cost of 5 shows
                        // red, and holding 5 or more shows the plain number.
                        _itemPriceLabel.text = ItemManager.GetItemCount(_itemId) >= _cost
                         ? TextUtil.ShowCostNum(_cost)
                         : TextColorUtil.GetRed(TextUtil.ShowCostNum(_cost));
                        ItemManager.OnCountChange += OnCountChange;
                    }
                    else
                    {
                        // Untracked costs always show the plain number, whatever the held count.
                        _itemPriceLabel.text = TextUtil.ShowCostNum(cost);
                    }
                }
                if (this._itemPriceIcon != null)
                { 
                    if (_itemId != 0)
                    {
                        _itemPriceIcon.Init(_itemId);
                    }
                    else
                    {
                        // A non-item cost clears any icon left from an earlier item cost.
                        _itemPriceIcon.Clear();
                    }
                }
            }
            if (this._free != null)
            {
                this._free.gameObject.SetActive(false);
            }
            if (this._moneyCost != null)
            {
                this._moneyCost.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A null or empty str falls back to the localized free text.
        /// </summary>
        public void InitFree(string str = "")
        {
            this.InitDes(string.IsNullOrEmpty(str) ? LangDefined.GetText("免费") : str);
        }
        /// <summary>
        /// Shows str on the free group and hides both price groups; it does not touch _itemId,
        /// _cost or the count subscription.
        /// </summary>
        public void InitDes(string str)
        {
            if (this._free != null)
            {
                if (this._freeLabel != null)
                {
                    this._freeLabel.text = str;
                }
                this._free.gameObject.SetActive(true);
            }
            if (this._moneyCost != null)
            {
                this._moneyCost.gameObject.SetActive(false);
            }
            if (this._itemCost != null)
            {
                this._itemCost.gameObject.SetActive(false);
            }
        }

        public override void OnDestory()
        {
            ItemManager.OnCountChange -= OnCountChange;
        }

        /// <summary>
        /// OnEnable does not subscribe again, so after the object is re-enabled the colour stays
        /// fixed until InitItemCost runs again.
        /// </summary>
        public override void OnDisable()
        {
            ItemManager.OnCountChange -= OnCountChange;
        }

        private void OnCountChange(uint id, long count)
        {
            // Skips updates while this object is itself inactive, and when no price label exists.
            if (gameObject.activeSelf && this._itemPriceLabel != null)
            {
                // Only changes to the tracked item matter; other item ids are ignored.
                if (_itemId == id && isShowState)
                {
                    _itemPriceLabel.text = ItemManager.GetItemCount(_itemId) >= _cost
                        ? TextUtil.ShowCostNum(_cost)
                        : TextColorUtil.GetRed(TextUtil.ShowCostNum(_cost));
                }
            }
        }

        public override void OnEnable()
        {

        }

        public override void Start()
        {
            
        }
    }
}
