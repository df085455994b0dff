/*
 * Runs the stash give screen, where the player picks an equipment slot, sees the backpack items
 * for it and moves them into the stash. The object has two states: a slot grid, where GuiSlots
 * calls SelectSlot and SubmitSlot, and an item list, entered by SubmitSlot and left by
 * BackToSlots, with m_inSlot recording which one is showing. OnEnable and OnDisable pair up event
 * subscriptions, singleton visibility and the registered buttons and hints, and both do nothing
 * until Awake has run. MoveToStash changes the data: it unequips if needed, adds the item to the
 * stash, removes it from the inventory and raises Game.inventoryChange so the backpack list
 * rebuilds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Gui.Scroll;

public class GuiStashGive : MonoBehaviour {
    public GameObject backgroundBack;
    public GuiInventoryTopBar topBar;
    public GameObject attributes;
    public Toggle showAll;

    /// <summary>
    /// Set in Awake. OnEnable and OnDisable skip all their work while it is false.
    /// </summary>
    private bool m_isAwake = false;

    /// <summary>
    /// Slot chosen by the last SubmitSlot. It decides the backpack filter and which controls
    /// RegisterStashGiveButtons offers.
    /// </summary>
    private Item.Slot m_slot;

    /// <summary>
    /// True while the item list is shown. PlayerChanged reads it to choose between rebuilding the
    /// list and returning to the grid.
    /// </summary>
    private bool m_inSlot = false;

    /// <summary>
    /// Item picked by a right click. It is set only when the dropdown actually opened, is cleared
    /// by the dropdown callback, and MoveToStash prefers it over the backpack selection.
    /// </summary>
    private Item   m_itemForDropDown;

    void Awake() {
        m_isAwake = true;
    }

    void Update() {
        // Either switch button leaves for the take view. The left one is checked first, so if both
        // are pressed only the left motor and LT flasher react.
        if (VInput.InventorySwitchLeft.WasPressed || VInput.InventorySwitchRight.WasPressed) {
            GuiMain.Instance.SetStashTakeEnable();

            if (VInput.InventorySwitchLeft.WasPressed) {
				float[] values = GuiAudio.GetVibrationValues();
				VInput.Vibrate(values[0], 0f, values[1]);

                GuiMain.Instance.inventory.topBar.flasherLT.Flash();
            }
            else {
				float[] values = GuiAudio.GetVibrationValues();
				VInput.Vibrate(0f, values[0], values[1]);

                GuiMain.Instance.inventory.topBar.flasherRT.Flash();
            }
        }
    }

    void OnEnable() {
        if (m_isAwake) {
            if (GuiMain.Instance && GuiMain.Instance.inventory && GuiMain.Instance.comparison && GuiMain.Instance.comparison.attributes) {
                GuiMain.Instance.comparison.attributes.SetActive(true);
            }

            Game.playerChangedNoParam += PlayerChanged;
            // OnDisable removes these same three handlers; keep both lists matched so a closed
            // screen gets no events.
            Game.inventoryChange      += GuiBackpack.Instance.Refresh;
            VInput.onInputDeviceChanged += ChangeDevice;

            if (GuiMain.Instance.inventory) {
                GuiMain.Instance.inventory.inventoryCapacity.SetActive(true);
            }

            if (GuiSlots.Instance) {
                GuiSlots.Instance.gameObject.SetActive(true);
                GuiSlots.Instance.SetEquippedVisible(true);
                // Slot selection and submission are routed into this class until OnDisable sets
                // both callbacks back to null.
                GuiSlots.Instance.OnSubmitSlot     = SubmitSlot;
                GuiSlots.Instance.OnSelectSlot     = SelectSlot;
                GuiSlots.Instance.SelectFirstOnUpdate();
            }

            if (GuiBackpack.Instance) {
                // The screen always opens in the slot grid state, so the item list starts hidden.
                GuiBackpack.Instance.gameObject.SetActive(false);
            }

            backgroundBack.SetActive(true);
            topBar.gameObject.SetActive(true);
            topBar.Selected(GuiInventoryTopBar.SelectedType.StashGive);
            attributes.SetActive(true);

            // Slot grid controls: SelectSlot has no callback here because submission arrives
            // through GuiSlots.OnSubmitSlot. BackToSlots builds the same set.
            InventoryButtonsController.UnregisterAllButon();
            InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SelectSlot, null);
            InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Close, CloseStash);

            InventoryHintsController.UnregisterAllHints();
            InventoryHintsController.RegisterHint(
                InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.SelectSlot);
            InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Close);

            SetPlayerCamera();

            if (GuiMain.Instance	&&	GuiMain.Instance.inventory) {
                // Passed true here and false in OnDisable.
                GuiMain.Instance.inventory.topBar.FakeHideInventoryNotificators(true);
			}

            Game.Instance.ChangeCursor(Game.CursorType.CursorNormal);
            m_inSlot = false;

            if (GuiBackpack.Instance && GuiMain.Instance && GuiMain.Instance.inventory) {
                // The on-screen toggle shows the inverse of visibleAll, so it reads as on when
                // only usable items are listed.
                GuiMain.Instance.inventory.showUsableValue.isOn = !GuiBackpack.Instance.visibleAll;
            }
        }
    }

    void OnDisable() {
        if (m_isAwake) {
            Game.playerChangedNoParam -= PlayerChanged;
            Game.inventoryChange      -= GuiBackpack.Instance.Refresh;
            VInput.onInputDeviceChanged -= ChangeDevice;

            if (GuiMain.Instance.inventory) {
                GuiMain.Instance.inventory.inventoryCapacity.SetActive(false);
            }

            if (GuiSlots.Instance) {
                GuiSlots.Instance.gameObject.SetActive(false);
                GuiSlots.Instance.OnSubmitSlot  = null;
                GuiSlots.Instance.OnSelectSlot  = null;
            }

            if (GuiBackpack.Instance) {
                GuiBackpack.Instance.gameObject.SetActive(false);
                // ItemClicked may still be attached if the screen closes while the item list is
                // open.
                GuiBackpack.Instance.OnElementClickedDelegate -= ItemClicked;
            }

            backgroundBack.SetActive(false);
            topBar.gameObject.SetActive(false);
            attributes.SetActive(false);

            GuiPopUpManager.HidePopUp(0);

            DropdownMenu.Close();

            if (GuiMain.Instance	&&	GuiMain.Instance.inventory) {
                GuiMain.Instance.inventory.topBar.FakeHideInventoryNotificators(false);
			}
			
			InventoryButtonsController.UnregisterAllButon();
			InventoryHintsController.UnregisterAllHints();
        }
    }

    /// <summary>
    /// Builds the controls for the item list state. Inventory and Gem slots get neither the visibility
    /// toggle nor move or compare; an empty list gets only the toggle and Back.
    /// </summary>
    public void RegisterStashGiveButtons() {
        // Every call starts from empty registrations, so controls from the grid state do not leak
        // into the list state.
        InventoryButtonsController.UnregisterAllButon();
        InventoryHintsController.UnregisterAllHints();

        if (m_slot != Item.Slot.Inventory &&	m_slot != Item.Slot.Gem) {
            InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SetVisibility, ChangeItemVisibility);

            // Move and its hints are offered only when the list has at least one element.
            if (GuiBackpack.Instance &&	GuiBackpack.Instance.ElementsCount > 0) {
				InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.MoveToStash, MoveToStash);
				InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseRightClick,  202853);
				InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.MoveToStash);

				// Compare is added only when something is equipped in the last selected slot,
				// since there is nothing to compare against otherwise.
				Item.Slot itemSlot = GuiSlots.Instance.lastSelectedItemSlot;
				Item      currentEquippedItem = GuiSlots.GetEquippedItemBySlot(itemSlot);

				if (currentEquippedItem) {
					InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Compare, CompareItems);
				}
			}
		}

        InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Back, BackToSlots);
        InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Back);
    }

    void MoveToStash() {
        VInput.ResetInput();

		// A dropdown choice carries its own item. Without one, the item comes from the current
		// backpack selection.
		Item itemForMove = m_itemForDropDown;

		if (!itemForMove) {
			// From keyboard.
			if (GuiBackpack.Instance) {
				itemForMove = GuiBackpack.Instance.GetSelectedItem();
			}
		}

        // Quest items are never moved, and a missing item or missing GuiSlots makes the call do
        // nothing.
        if (itemForMove != null	 &&	 GuiSlots.Instance	&&	itemForMove.itemRarity != IItem.ItemRarity.QUEST) {
			// A full stash shows a message and leaves the item, equipment and counters untouched.
			if (GameStats.IsStashFull() == true) {
				MessageBox.Show(
					(int)GuiLocalization.StaticTextIndexes.FULL_STASH,
					MessageBox.Style.Ok);

				return;
			}

            GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_DESTROY_ITEM);

            Item.Slot itemSlot = GuiSlots.Instance.lastSelectedItemSlot;
            Item      currentEquippedItem = GuiSlots.GetEquippedItemBySlot(itemSlot);

            // Moving the item equipped in the last selected slot unequips it first, so the stash
            // never receives a worn item.
            if (itemForMove == currentEquippedItem) {
                Game.player.Unequip(currentEquippedItem, itemSlot);
            }

			// An unseen item still counts in the new-item notificator. It is decremented and
			// marked seen so the badge count stays matched.
			if (!itemForMove.isSeen) {
				bool needToFlash;
				GuiMain.Instance.notificatorItemCounter.Decrement(
					itemForMove.slotType, itemForMove.itemRarity, out needToFlash);

				itemForMove.isSeen = true;

				if (GuiMain.Instance	&&	GuiMain.Instance.inventory) {
					GuiMain.Instance.inventory.topBar.RefreshNotificators();
				}
			}

			// The item is added to the stash before it is removed from the inventory.
			GameStats.AddStashItem(itemForMove);
			Game.player.RemoveInventoryBySlot(Item.Slot.Inventory, itemForMove);

            FilterOptions filter = new FilterOptions();
            filter.slots     = new List<Item.Slot>() { itemSlot };
            filter.stash_give = true;
            // GuiBackpack.Refresh is subscribed to this event in OnEnable, so the list rebuilds
            // with the moved item gone.
            Game.inventoryChange.Invoke(filter);

            if (GameStats.playerAttributeChanged != null) {
                GameStats.playerAttributeChanged.Invoke();
            }

            // Once the last listed item has moved, the view returns to the slot grid because an
            // empty list has nothing left to act on.
            if (GuiBackpack.Instance && GuiBackpack.Instance.ElementsCount == 0) {
                BackToSlots();
            }
        }
    }

	void ChangeItemVisibility() {
		// Flips between all items and usable items, then refreshes with the current slot filter.
		// Compare this with the inventoryChange refresh, which uses the last selected slot.
		GuiBackpack.Instance.visibleAll = !GuiBackpack.Instance.visibleAll;
		InventoryButtonsController.ChangeButton(GuiButton.ButtonAction.SetVisibility, GuiButton.ButtonAction.SetVisibility, null);

		FilterOptions filterOptions = new FilterOptions();
		filterOptions.slots = new List<Item.Slot>() { m_slot };
		filterOptions.stash_give = true;
		GuiBackpack.Instance.Refresh(filterOptions);
	}

	public void ChangeDevice(VInput.InputDevice newDevice) {
		// With keyboard and mouse the on-screen toggle mirrors visibleAll. With any other device
		// the SetVisibility button entry is updated instead.
		if (newDevice == VInput.InputDevice.KeyboardMouse	&&	GuiBackpack.Instance	&&	GuiMain.Instance.inventory) {
			GuiMain.Instance.inventory.showUsableValue.isOn = !GuiBackpack.Instance.visibleAll;
		}
		else {
			InventoryButtonsController.ChangeButton(GuiButton.ButtonAction.SetVisibility, GuiButton.ButtonAction.SetVisibility, null);
		}
	}

    void SetPlayerCamera() {
        // The inventory camera draws the character into the render texture owned by
        // characterCameraControl.
        Game.player.enableInventoryCamera = true;
        Camera camera = Game.player.inventoryCamera;
        camera.targetTexture = GuiMain.Instance.characterCameraControl.renderTexture;
        camera.allowHDR = true;
        camera.allowMSAA = false;
    }

    void SetBackpackItems(Item.Slot slot) {
		// Clears the item popup before the list changes, and the same filter is stored as
		// GuiInventory's last filter before the refresh.
		GuiPopUpManager.ShowPopUpEmpty();

        FilterOptions filter = new FilterOptions();
        filter.slots = new List<Item.Slot>() { slot };
        filter.stash_give = true;
        
        if (GuiInventory.Instance) {
            GuiInventory.Instance.SetLastFilter(filter);
        }

        GuiBackpack.Instance.Refresh(filter);
    }

    void CompareItems() {
        if (GuiMain.Instance	&&	GuiMain.Instance.inventory) {
            GuiMain.Instance.inventory.CompareItems();
        }
    }

    void ItemClicked(ClickedElementInfo elementInfo) {
        // A left click moves at once and a right click opens a menu; other buttons are ignored.
        switch (elementInfo.ButtonPressed) {
        case PointerEventData.InputButton.Left:
            MoveToStash();
            break;
        case PointerEventData.InputButton.Right:
            ItemRightClick();
            break;
        }
    }

    void ItemRightClick() {
        // The menu is built from the current backpack selection, and quest items get no menu at
        // all.
        Item item = GuiBackpack.Instance ? GuiBackpack.Instance.GetSelectedItem() : null;

        if (item == null	 ||  item.itemRarity == IItem.ItemRarity.QUEST) {
            return;
        }

        string moveToStash = GuiButton.GetTextByAction(GuiButton.ButtonAction.MoveToStash);
        string compare     = GuiButton.GetTextByAction(GuiButton.ButtonAction.Compare);

        Item.Slot itemSlot = GuiSlots.Instance.lastSelectedItemSlot;
        Item      currentEquippedItem = GuiSlots.GetEquippedItemBySlot(itemSlot);

        // Compare is offered only when the comparison panel is closed and the slot has an equipped
        // item. Otherwise the menu has a single move entry.
        if (GuiMain.Instance	&&	!GuiMain.Instance.comparisonEnabled   &&	currentEquippedItem) {
            // The result is the index into the entries list: 0 moves, 1 compares. The item is
            // cleared only after the chosen action has read it.
            bool dropDown = DropdownMenu.Show(new List<string>() { moveToStash, compare }, Input.mousePosition, 
                delegate(int result) {
                switch (result) {
                case 0:
                    MoveToStash();
                    break;
                case 1:
                    CompareItems();
                    break;
                }

                m_itemForDropDown = null;
            } );

            // Set after Show returns true, so a menu that failed to open leaves no stale item for
            // MoveToStash.
            if (dropDown) {
                m_itemForDropDown = item;
            }
        }
        else {
            bool dropDown = DropdownMenu.Show(new List<string>() {moveToStash}, Input.mousePosition, 
                delegate(int result) {
                switch (result) {
                case 0:
                    MoveToStash();
                    break;
                }

                m_itemForDropDown = null;
            } );

            if (dropDown) {
                m_itemForDropDown = item;
            }
        }
    }

    /// <summary>
    /// Leaves the item list: closes comparison, hides the backpack, detaches ItemClicked and shows
    /// the grid with the selection saved by SubmitSlot.
    /// </summary>
    void BackToSlots() {
        VInput.ResetInput();

        if (GuiMain.Instance	&&	GuiMain.Instance.comparison &&	GuiMain.Instance.comparisonEnabled) {
            GuiMain.Instance.comparison.open = false;
        }

        if (GuiBackpack.Instance) {
            GuiBackpack.Instance.gameObject.SetActive(false);
            GuiBackpack.Instance.OnElementClickedDelegate -= ItemClicked;
        }

        if (GuiSlots.Instance) {
            GuiSlots.Instance.gameObject.SetActive(true);
            GuiSlots.Instance.SelectRememberedOnUpdate();
        }

        GuiPopUpManager.ShowPopUpEmpty();

        DropdownMenu.Close();

        // Rebuilds the same slot grid controls and hints that OnEnable registers.
        InventoryButtonsController.UnregisterAllButon();
        InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SelectSlot, null);
        InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Close, CloseStash);
            
        InventoryHintsController.UnregisterAllHints();
        InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.SelectSlot);
        InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Close);

        m_inSlot = false;
    }

    /// <summary>
    /// Ignores its argument and reads lastSelectedItem. A slot holding an Item gets an item popup;
    /// any other slot gets the default slot popup with its icon, or a null icon when nothing is
    /// selected.
    /// </summary>
    void SelectSlot(GuiItem item) {
        if (GuiSlots.Instance && GuiSlots.Instance) {
            GuiItem       selectItem = GuiSlots.Instance.lastSelectedItem;
			Item      currentItem = selectItem == null ? null : selectItem.GetItem() as Item;
            if (currentItem) {
				GuiPopUpManager.ShowPopUpItem(currentItem);
            }
            else {
                GuiPopUpManager.ShowPopUpSlotDefault(GuiSlots.Instance.lastSelectedItemSlot, selectItem == null ? null : selectItem.foregroundImage.sprite);
            }
        }
    }

    void SubmitSlot(GuiItem item) {
        VInput.ResetInput();

        // Returns early only when the player has nothing for this slot type and the slot itself is
        // empty.
        if (Game.player && item && !Game.player.CheckItemBySlotType(item.itemSlot)	&&	item.GetItem() == null) {
            return; //nothing to do
        }

        m_slot = item.itemSlot;

        if (!GuiBackpack.Instance) {
            return;
        }

        if (GuiSlots.Instance) {
            GuiSlots.Instance.RememberSelected();
            GuiSlots.Instance.gameObject.SetActive(false);
        }

        GuiBackpack.Instance.gameObject.SetActive(true);
        // Removing before adding keeps ItemClicked attached once, even when PlayerChanged calls
        // SubmitSlot again while the list is open.
        GuiBackpack.Instance.OnElementClickedDelegate -= ItemClicked;
        GuiBackpack.Instance.OnElementClickedDelegate += ItemClicked;

        // The list is filled first because RegisterStashGiveButtons reads ElementsCount to decide
        // on move and compare.
        SetBackpackItems(m_slot);
        RegisterStashGiveButtons();

        m_inSlot = true;

        if (GuiMain.Instance	&&	GuiMain.Instance.inventory	&& GuiMain.Instance.inventory.slotName) {
            string slotName = GuiMain.Instance.inventory.GetSlotName();
            // An empty slot name hides the label instead of showing blank text.
            if (slotName != string.Empty) {

                GuiMain.Instance.inventory.slotName.text = slotName;
                GuiMain.Instance.inventory.slotName.gameObject.SetActive(true);
            }
            else {
                GuiMain.Instance.inventory.slotName.gameObject.SetActive(false);
            }
        }
           
        // If comparison was open, it is retitled, closed, then reopened through CompareItems for
        // the newly listed slot.
        if (GuiMain.Instance	&&	GuiMain.Instance.comparisonEnabled) {
            GuiMain.Instance.comparison.equipped.text = GFLanguageManager.GetTextValue(202843).ToUpper();
            GuiMain.Instance.comparison.open = false;
            CompareItems();
        }

        // Inventory and Gem items have no usable filter, so that toggle is turned off for them.
        if (m_slot == Item.Slot.Inventory ||	m_slot == Item.Slot.Gem) {
			if (GuiInventory.Instance) {
				GuiInventory.Instance.SetShowUsableActive(false);
			}
		}
	}

	void CloseStash() {
		VInput.ResetInput();

		// Turns the give screen off, plays the close sound and restores the main panel.
		GuiMain.Instance.SetStashGiveEnable(false);

        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_CLOSE);

        if (GuiMain.Instance) {
            GuiMain.Instance.SetVisibleMainPanel();
            GuiMain.Instance.NotifyFullscreenMenu(false);
        }
    }

    void PlayerChanged() {
        // In the grid state the view is reset. In the list state the list is rebuilt for the newly
        // selected slot, so it reflects the new player's items.
        if (!m_inSlot) {
            BackToSlots();
        }

        if (GuiSlots.Instance) {
            if (m_inSlot) {
                SubmitSlot(GuiSlots.Instance.lastSelectedItem);
            }

            GuiSlots.Instance.SelectFirstOnUpdate();
        }
    }

    /// <summary>
    /// Calls SetActive only when the value changes, so OnEnable and OnDisable run only on a real
    /// change of state.
    /// </summary>
    public bool open { 
        get { return gameObject.activeSelf; } 
        set { 
            if (gameObject.activeSelf != value) {
                gameObject.SetActive(value); 
            }
        } 
    }
}
