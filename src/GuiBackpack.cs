/*
 * Fills a scrollable backpack list from a set of filter options. It adds equipped items for the
 * requested slots first, then the inventory or stash items that pass the rarity, type, equip and
 * offhand rules, then stored rune counts when gems are requested. A single static Instance is set
 * in Awake and cleared in OnDestroy, and other panels reach the list through it. Each filtered
 * refresh hands the built list to the base scroller and then updates the empty-list label, which
 * reads the resulting element count.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Gui.Scroll;
using Device = VInput.InputDevice;
using ElementHolder = Gui.Scroll.AScroller.ElementHolder;

    public class GuiBackpack : AScroller {
        [HideInInspector]
        public static GuiBackpack Instance = null;
        /// <summary>
        /// When false, the inventory pass also drops items the player cannot equip and, with a
        /// default shield, non-shields in the Offhand pass. It also picks which empty-list text is
        /// shown.
        /// </summary>
        public bool visibleAll { get; set; }

        public Text emptyText;

		protected override void Awake() {
			base.Awake();
			Instance = this;
			visibleAll = true;
        }
        /// <summary>
        /// Writes a text and then deactivates the panel; RefreshEmptyText rewrites the label each
        /// time the panel is enabled.
        /// </summary>
        void Start () {
            if(emptyText)
                emptyText.text = GFLanguageManager.GetText(202833); 
            gameObject.SetActive(false);
		}

        /// <summary>
        /// Scroller updates and input are suspended while a message box is visible.
        /// </summary>
        protected override void Update() {
			if(MessageBox.visible)
				return;
			base.Update();
		}

        protected override void OnEnable() {
            base.OnEnable();
            RefreshEmptyText();
        }

        protected override void OnDisable() {
            base.OnDisable();
        }

		protected override void OnDestroy() {
            Instance = null;
        }

        /// <summary>
        /// Rebuilds the list from scratch. A null filter returns after the usable toggle is turned
        /// on, before any element is touched.
        /// </summary>
        public void Refresh(FilterOptions filterOptions) {
            if(GuiInventory.Instance)
                GuiInventory.Instance.SetShowUsableActive(true);
            if(filterOptions == null)
                return;

            var elements = new System.Collections.Generic.List<ElementHolder>();

            var itemPresented = false;

            // Gem among the requested slots only sets a flag that appends rune entries at the end;
            // gem items are still matched by the slot loops.
            foreach(var slot in filterOptions.slots) {
                if(slot == Item.Slot.Gem) {
                    itemPresented = true;
                    break;
                }
            }

            // Equipped items are listed only when the runes or inventory panel is enabled. The
            // Inventory slot is skipped here because carried items are read separately below.
            var showEquipped = GuiMain.Instance && (GuiMain.Instance.runesEnabled || GuiMain.Instance.inventoryEnabled);
            if(showEquipped) {
                foreach(var slot in filterOptions.slots) {
                    if(slot == Item.Slot.Inventory)
                        continue;
                    var items = Game.player.GetInventoryBySlot(slot, false);
                    for(int i = 0; i < items.Length; ++i) {
                        var item = items[i];
                        if(item != null) {
                            if(item.slotType == slot || slot == Item.Slot.Inventory || (slot == Item.Slot.Offhand && item.isOffhand) || slot == Item.Slot.RingR) {
                                // Quest items are left out when selling to a merchant or taking
                                // from the stash.
                                if((filterOptions.merchantSell || filterOptions.stash_take) && item.itemRarity == IItem.ItemRarity.QUEST)
                                    continue;
                                elements.Add(new ElementHolder(item));
                            }
                        }
                    }
                }
            }

            // добавим инвентарь
            Item[] items2;
            // Taking from the stash lists stash contents instead of the carried inventory, and the
            // same filters then apply.
            if(!filterOptions.stash_take)
                items2 = Game.player.GetInventoryBySlot(Item.Slot.Inventory, false);
            else
                items2 = GameStats.GetStashItems().ToArray();

            var verifiedItems = new System.Collections.Generic.List<Item>();

            var iLen = items2.Length-1;
            // Each requested slot scans the whole array from its last index down, so an item that
            // matches several requested slots is added once per slot. For slots [Mainhand,
            // Inventory], the Mainhand pass adds the main-hand items that pass the filters and the
            // Inventory pass adds only quest items.
            foreach(var slot in filterOptions.slots) {
                for(var i = iLen; i > -1; --i) {
                    var item = items2[i];
                    if(item == null)
                        continue;
                    // A left ring also matches a requested right ring, and any offhand-capable
                    // item matches an Offhand request.
                    if(item.slotType == slot || slot == Item.Slot.Inventory || (slot == Item.Slot.Offhand && item.isOffhand) || (item.slotType == Item.Slot.RingL && slot == Item.Slot.RingR)) {
                        // An empty rarity or type list means no filtering on that property; the
                        // slot Inventory pass keeps only quest items.
                        if( (!filterOptions.rarity.Contains(item.itemRarity) && filterOptions.rarity.Count > 0)
                            || (!filterOptions.types.Contains(item.itemType) && filterOptions.types.Count > 0)
                            || (
                                !Game.player.CanEquipItemType(item)
                                && slot != Item.Slot.Gem
                                && slot != Item.Slot.Soulstone
                                && slot != Item.Slot.Inventory
                                && !visibleAll
                                || (slot == Item.Slot.Offhand && !visibleAll && Game.player.isDefaultShield && !item.isShield)
                                || (slot == Item.Slot.Offhand && visibleAll && item.slotType == Item.Slot.Mainhand && !Game.player.isDualWield)
                                || (slot == Item.Slot.Inventory && item.itemRarity != IItem.ItemRarity.QUEST)
                            )
                        )
                            continue;
                        // Reached only when no rule fired. Because && binds tighter than ||, the
                        // equip check applies only when visibleAll is false and the slot is not
                        // Gem, Soulstone or Inventory. With visibleAll set, main-hand items are
                        // dropped from an Offhand request unless the player dual-wields.
                        elements.Add(new ElementHolder(item));
                    }
                }
            }

            if(itemPresented) {
                // Every gem type except None with a positive count becomes one element; the rune's
                // count field is overwritten with the stored count.
                foreach(Gem.GemType val in Enum.GetValues(typeof(Gem.GemType))) {
                    if(val == Gem.GemType.None)
                        continue;
                    var c = GameStats.GetRuneCount(val);
                    if(c <= 0)
                        continue;
                    var rune = RuneManager.Instance.GetRune(val);
                    rune.count = (uint)c;
                    elements.Add(new ElementHolder(rune));
                }
            }

            // Shop buy mode orders the list by required level before it is shown.
            if(GuiMain.Instance && GuiMain.Instance.shopBuyEnabled) {
                SortElementsByLevel(elements);                
            }
            
            // Stores the requested slots on GuiMain as the last inventory refresh.
            if(GuiInventory.Instance != null)
                GuiMain.Instance.LastRefreshInventory = filterOptions.slots;
            SetElementHolders(elements);
            // Must follow SetElementHolders, since the label's visibility reads ElementsCount.
            RefreshEmptyText();
        }

        /// <summary>
        /// Shows the given items as they are, skipping nulls and applying no filter; the return
        /// value is 0 in every case.
        /// </summary>
        public int RefreshThisContainer(System.Collections.Generic.List<IItem> itemContainer) {
            if(GuiInventory.Instance)
                GuiInventory.Instance.SetShowUsableActive(true);

            var elements = new System.Collections.Generic.List<ElementHolder>();

            for(int i = 0; i < itemContainer.Count; ++i) {
                var iItem = itemContainer[i];
                if(iItem != null) {
                    elements.Add(new ElementHolder(iItem));
                }
            }

            if(GuiMain.Instance && GuiMain.Instance.shopBuyEnabled) {
                SortElementsByLevel(elements);      
            }

            SetElementHolders(elements);
            RefreshEmptyText();
            return 0;
        }

        /// <summary>
        /// Sorts in place by requiredLvl, ascending. Any pair that involves a non-Item compares as
        /// equal, and List.Sort is not stable, so such entries and equal levels keep no guaranteed
        /// order. A null list or one with fewer than two elements is left as it is.
        /// </summary>
        void SortElementsByLevel(System.Collections.Generic.List<ElementHolder> elements) {
            if(elements == null || elements.Count < 2)
                return;
                
            elements.Sort((holder1, holder2) => {
                if(!(holder1.Content is Item))
                    return 0;
                if(!(holder2.Content is Item))
                    return 0;
                return (holder1.Content as Item).requiredLvl.CompareTo((holder2.Content as Item).requiredLvl);
            } );

            foreach(var element in elements) {
                if(!(element.Content is Item))
                    continue;
                var item = element.Content as Item;
            }
        }

        public void RefreshThisContainer(System.Collections.Generic.List<Power> itemContainer) {

        }

        /// <summary>
        /// Each selection getter returns null when there is no content or it is of another type,
        /// instead of throwing.
        /// </summary>
        public IItem GetSelectedIItem() {
			if(SelectedElementContent is IItem)
				return SelectedElementContent as IItem;
			return null;
		}
		
		public Item GetSelectedItem()
        {
            if (SelectedElementContent is Item)
                return SelectedElementContent as Item;
            return null;
        }

        /// <summary>
        /// Reads LastSelectedElement instead of the current selection; the result is null when
        /// there is none or it holds no Item.
        /// </summary>
        public Item GetLastSelectedItem()
        {
            if (LastSelectedElement && LastSelectedElement.HolderContent is Item)
                return LastSelectedElement.HolderContent as Item;
            return null;
        }

        /// <summary>
        /// The label shows only for an empty list, and its text depends on visibleAll.
        /// </summary>
        private void RefreshEmptyText() {
            if(emptyText) {
                emptyText.gameObject.SetActive(ElementsCount == 0);
                if(visibleAll)
                    emptyText.text = GFLanguageManager.GetTextValue(203525);
                else
                    emptyText.text = GFLanguageManager.GetTextValue(203526);
            }
        }
	}
