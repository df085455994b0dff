/*
 * Runs the stash "take" screen. On enable it shows the equipment-slot grid, binds Select and
 * Close, hides the backpack and points the stash actor's camera at the character render texture,
 * and on disable it undoes each of these. Choosing a slot (SubmitSlot) checks that the stash holds
 * an item of that slot type, swaps the grid for the backpack list filled with those stash items,
 * and registers the per-slot buttons. Items leave the list through MoveFromStash or Destroy, which
 * rebuild it and go back to the grid when it empties. m_slot and m_inSlot record which view is
 * showing.
 */
using Gui.Scroll;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class GuiStashTake : MonoBehaviour
{
	/// <summary>
	/// Reads and writes the GameObject's own active flag, so a write triggers OnEnable or
	/// OnDisable; SetActive is skipped when the value already matches.
	/// </summary>
	public bool open 
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			if (gameObject.activeSelf != value)
			{
				gameObject.SetActive(value);
			}
		}
	}

	public bool buyback { get; set; }

	public GameObject backgroundBack;

	[HideInInspector]
	public Camera renderCameraShop;

	public GuiInventoryTopBar topBar;

	public GameObject attributes;

	public UnityEngine.UI.Toggle showAll;

	/// <summary>
	/// Set in Awake; OnEnable and OnDisable subscribe, unsubscribe and rebuild the UI only once it
	/// is true.
	/// </summary>
	private bool m_isAwake;
	/// <summary>
	/// Slot type whose stash items are listed; set by SubmitSlot and read by SetBackpackItems and
	/// RegisterStashTakeButtons.
	/// </summary>
	private Item.Slot m_slot;
	/// <summary>
	/// True while the item list for m_slot is showing, false while the slot grid is showing.
	/// </summary>
	private bool m_inSlot;
	/// <summary>
	/// Stash items of m_slot currently handed to the backpack; cleared and refilled on each
	/// rebuild.
	/// </summary>
	private List<IItem> m_actualShopList = new List<IItem>();
	/// <summary>
	/// Item the right-click menu was opened on; MoveFromStash and Destroy use it before the
	/// backpack selection, and the menu callback clears it.
	/// </summary>
	private Item m_itemForDropDown;

	private void Awake()
	{
		m_isAwake = true;
	}

	private void Update()
	{
		// Either switch input hands over to the stash-give screen through GuiMain; the pressed
		// side picks the vibration motor and the trigger marker that flashes.
		if (VInput.InventorySwitchLeft.WasPressed || VInput.InventorySwitchRight.WasPressed)
		{
			GuiMain.Instance.SetStashGiveEnable(true);
			if (VInput.InventorySwitchLeft.WasPressed)
			{
				float[] vibrationValues = GuiAudio.GetVibrationValues();
				VInput.Vibrate(vibrationValues[0], 0f, vibrationValues[1]);
				GuiMain.Instance.inventory.topBar.flasherLT.Flash();
			}
			else
			{
				float[] vibrationValues = GuiAudio.GetVibrationValues();
				VInput.Vibrate(0f, vibrationValues[0], vibrationValues[1]);
				GuiMain.Instance.inventory.topBar.flasherRT.Flash();
			}
		}
	}

	private void OnEnable()
	{
		if (m_isAwake)
		{
			// Each subscription here is removed in OnDisable; subscribing again without removing
			// would invoke the handler twice per event.
			Game.playerChangedNoParam += PlayerChanged;
			Game.inventoryChange += GuiBackpack.Instance.Refresh;
			VInput.onInputDeviceChanged += ChangeDevice;
			if (GuiMain.Instance && GuiMain.Instance.inventory && GuiMain.Instance.comparison && GuiMain.Instance.comparison.attributes)
			{
				GuiMain.Instance.comparison.attributes.SetActive(false);
			}
			if (GuiMain.Instance.inventory)
			{
				GuiMain.Instance.inventory.stashCapacity.gameObject.SetActive(true);
			}
			if (GuiSlots.Instance)
			{
				GuiSlots.Instance.gameObject.SetActive(true);
				GuiSlots.Instance.SetEquippedVisible(false);
				// The grid's submit and select callbacks point at this screen until OnDisable
				// clears them.
				GuiSlots.Instance.OnSubmitSlot = SubmitSlot;
				GuiSlots.Instance.OnSelectSlot = SelectSlot;
				GuiSlots.Instance.SelectFirstOnUpdate();
			}
			backgroundBack.SetActive(true);
			topBar.gameObject.SetActive(true);
			attributes.SetActive(true);
			if (GuiBackpack.Instance)
			{
				GuiBackpack.Instance.gameObject.SetActive(false);
			}
			topBar.Selected(GuiInventoryTopBar.SelectedType.StashTake);
			// Slot-grid view bindings: only Select and Close, with mouse-left and Esc hints;
			// BackToSlots registers the same set.
			InventoryButtonsController.UnregisterAllButon();
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SelectSlot, null);
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Close, CloseStash);
			InventoryHintsController.UnregisterAllHints();
			InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.SelectSlot);
			InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Close);
			FindCameraTalk("stash");
			if (GuiMain.Instance && GuiMain.Instance.inventory)
			{
				GuiMain.Instance.inventory.topBar.FakeHideInventoryNotificators(true);
			}
			// ChangeItemVisibility flips visibleAll, so a false value becomes true here; the
			// screen therefore opens showing all items, and the showUsableValue line below then
			// sets false.
			if (!GuiBackpack.Instance.visibleAll)
			{
				ChangeItemVisibility();
				showAll.isOn = false;
			}
			Game.Instance.ChangeCursor(Game.CursorType.CursorNormal);
			m_inSlot = false;
			if (GuiBackpack.Instance && GuiMain.Instance && GuiMain.Instance.inventory)
			{
				GuiMain.Instance.inventory.showUsableValue.isOn = !GuiBackpack.Instance.visibleAll;
			}
			if (Game.player)
			{
				Game.player.environmentLightActive = false;
			}
		}
		// Plays on every enable, even when the m_isAwake block is skipped.
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_OPEN);
	}

	private void OnDisable()
	{
		if (m_isAwake)
		{
			Game.playerChangedNoParam -= PlayerChanged;
			Game.inventoryChange -= GuiBackpack.Instance.Refresh;
			VInput.onInputDeviceChanged -= ChangeDevice;
			if (GuiMain.Instance.inventory)
			{
				GuiMain.Instance.inventory.stashCapacity.gameObject.SetActive(false);
			}
			if (GuiSlots.Instance)
			{
				GuiSlots.Instance.gameObject.SetActive(false);
				GuiSlots.Instance.OnSubmitSlot = null;
				GuiSlots.Instance.OnSelectSlot = null;
			}
			backgroundBack.SetActive(false);
			topBar.gameObject.SetActive(false);
			attributes.SetActive(false);
			m_actualShopList.Clear();
			if (GuiBackpack.Instance)
			{
				GuiBackpack.Instance.gameObject.SetActive(false);
				GuiBackpack.Instance.OnElementClickedDelegate -= ItemClicked;
			}
			GuiPopUpManager.HidePopUp(0);
			DropdownMenu.Close();
			// The camera found by FindCameraTalk is disabled and dropped, so the next OnEnable
			// looks it up again.
			if (renderCameraShop)
			{
				renderCameraShop.enabled = false;
				renderCameraShop = null;
			}
			InventoryButtonsController.UnregisterAllButon();
			InventoryHintsController.UnregisterAllHints();
			if (GuiMain.Instance && GuiMain.Instance.inventory)
			{
				GuiMain.Instance.inventory.topBar.FakeHideInventoryNotificators(false);
			}
			if (Game.player)
			{
				Game.player.environmentLightActive = true;
			}
		}
	}

	/// <summary>
	/// Builds the list by scanning the stash for items whose slotType equals m_slot, hands it to
	/// the backpack, then records a filter for that single slot with stash_take set on
	/// GuiInventory.
	/// </summary>
	private void SetBackpackItems()
	{
		GuiPopUpManager.ShowPopUpEmpty();
		m_actualShopList.Clear();
		List<Item> stashItems = GameStats.GetStashItems();
		for (int i = 0; i < stashItems.Count; i++)
		{
			if (stashItems[i].slotType == m_slot)
			{
				m_actualShopList.Add(stashItems[i]);
			}
		}
		GuiBackpack.Instance.RefreshThisContainer(m_actualShopList);
		if (GuiInventory.Instance)
		{
			FilterOptions filterOptions = new FilterOptions();
			filterOptions.slots = new List<Item.Slot> { m_slot };
			filterOptions.stash_take = true;
			GuiInventory.Instance.SetLastFilter(filterOptions);
		}
	}

	private void ItemClicked(ClickedElementInfo elementInfo)
	{
		// Left click moves the clicked item out of the stash, right click opens the action menu,
		// and other buttons do nothing.
		switch (elementInfo.ButtonPressed)
		{
		case PointerEventData.InputButton.Left:
			MoveFromStash();
			break;
		case PointerEventData.InputButton.Right:
			ItemRightClick();
			break;
		}
	}

	private void ItemRightClick()
	{

		// Quest-rarity items and an empty selection get no menu.
		Item selectedItem = ((!GuiBackpack.Instance) ? null : GuiBackpack.Instance.GetSelectedItem());
		if (!(selectedItem == null) && selectedItem.itemRarity != IItem.ItemRarity.QUEST)
		{
			Item.Slot lastSelectedItemSlot = GuiSlots.Instance.lastSelectedItemSlot;
			Item equippedItemBySlot = GuiSlots.GetEquippedItemBySlot(lastSelectedItemSlot);
			string moveText = GuiButton.GetTextByAction(GuiButton.ButtonAction.MoveFromStash);
			string compareText = GuiButton.GetTextByAction(GuiButton.ButtonAction.Compare);
			string destroyText = GuiButton.GetTextByAction(GuiButton.ButtonAction.Destroy);
			// Compare is offered only when comparison mode is off and an item is equipped in the
			// last selected slot; the callback gets the menu index, so here 1 means Compare and 2
			// Destroy, while in the two-entry menu below 1 means Destroy.
			if (GuiMain.Instance && GuiMain.Instance.comparisonEnabled == false && equippedItemBySlot)
			{
				if (DropdownMenu.Show(new List<string> { moveText, compareText, destroyText }, (Vector2)Input.mousePosition, delegate(int result)
				{
					switch (result)
					{
						case 0:
							MoveFromStash();
							break;
						case 1:
							CompareItems();
							break;
						case 2:
							Destroy();
							break;
					}
					m_itemForDropDown = null;
				}))
				{
					// Kept while the menu is open so the chosen action applies to this item even
					// if the backpack selection changes; not set when Show returns false.
					m_itemForDropDown = selectedItem;
				}
				return;
			}
				if (DropdownMenu.Show(new List<string> { moveText, destroyText }, (Vector2)Input.mousePosition, delegate(int result)
				{
					switch (result)
					{
						case 0:
							MoveFromStash();
							break;
						case 1:
							Destroy();
							break;
					}
					m_itemForDropDown = null;
				}))
				{
					m_itemForDropDown = selectedItem;
				}
			}
	}

	public void ChangeDevice(VInput.InputDevice newDevice)
	{
		// With keyboard and mouse the show-usable toggle is resynced to the inverse of visibleAll;
		// any other device rebinds the SetVisibility button to itself.
		if (newDevice == VInput.InputDevice.KeyboardMouse && GuiBackpack.Instance && GuiMain.Instance.inventory)
		{
			GuiMain.Instance.inventory.showUsableValue.isOn = !GuiBackpack.Instance.visibleAll;
		}
		else
		{
			InventoryButtonsController.ChangeButton(GuiButton.ButtonAction.SetVisibility, GuiButton.ButtonAction.SetVisibility);
		}
	}

	private void BackToSlots()
	{
		// Leaves the item list by closing comparison, popup and menu, hiding the backpack and
		// removing its click handler, and reselecting the slot stored by RememberSelected in
		// SubmitSlot.
		VInput.ResetInput();
		if (GuiMain.Instance && GuiMain.Instance.comparison && GuiMain.Instance.comparisonEnabled)
		{
			GuiMain.Instance.comparison.open = false;
		}
		GuiPopUpManager.ShowPopUpEmpty();
		DropdownMenu.Close();
		if (GuiBackpack.Instance)
		{
			GuiBackpack.Instance.gameObject.SetActive(false);
			GuiBackpack.Instance.OnElementClickedDelegate -= ItemClicked;
		}
		if (GuiSlots.Instance)
		{
			GuiSlots.Instance.gameObject.SetActive(true);
			GuiSlots.Instance.SelectRememberedOnUpdate();
		}
		InventoryButtonsController.UnregisterAllButon();
		InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SelectSlot, null);
		InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Close, CloseStash);
		InventoryHintsController.UnregisterAllHints();
		InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.SelectSlot);
		InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Close);
		m_inSlot = false;
	}

	private void SelectSlot(GuiItem item)
	{
		if (GuiSlots.Instance)
		{
			GuiPopUpManager.ShowPopUpSlotDefault(item.itemSlot, GuiSlots.Instance.lastSelectedItem.foregroundImage.sprite);
		}
	}

	private void Destroy()
	{
		VInput.ResetInput();
		// Same item choice as MoveFromStash, the menu item first and then the backpack selection;
		// quest items are never destroyed.
		Item item = m_itemForDropDown;
		if (!item && GuiBackpack.Instance)
		{
			item = GuiBackpack.Instance.GetSelectedItem();
		}
		if (item != null && GuiSlots.Instance && item.itemRarity != IItem.ItemRarity.QUEST)
		{
			GameStats.DestroyStashItem(item);
			SetBackpackItems();
			if (GameStats.playerAttributeChanged != null)
			{
				GameStats.playerAttributeChanged();
			}
			// A negative selected index after the rebuild means nothing is left to select, so the
			// view returns to the slot grid.
			if (GuiBackpack.Instance && GuiBackpack.Instance.SelectedElementIndex < 0)
			{
				BackToSlots();
			}
		}
	}

	private void MoveFromStash()
	{
		VInput.ResetInput();
		// A full player inventory stops the move with a message box before any item is chosen,
		// leaving the stash unchanged.
		if (Game.player.inventoryIsFull)
		{
			MessageBox.Show(GFLanguageManager.GetTextValue(202814), MessageBox.Style.Ok, null, null);
			return;
		}
		Item item = m_itemForDropDown;
		if (!item && GuiBackpack.Instance)
		{
			item = GuiBackpack.Instance.GetSelectedItem();
		}
		if (item != null && GuiSlots.Instance && item.itemRarity != IItem.ItemRarity.QUEST)
		{
			GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_DESTROY_ITEM);
			// The item is removed from the stash before the player takes it, so the rebuilt list
			// no longer shows it.
			GameStats.RemoveStashItem(item);
			Game.player.Take(item, true, true);
			SetBackpackItems();
			if (GameStats.playerAttributeChanged != null)
			{
				GameStats.playerAttributeChanged();
			}
			// Once the last item of this slot type has moved, the list is empty and the view
			// returns to the slot grid.
			if (GuiBackpack.Instance && GuiBackpack.Instance.ElementsCount == 0)
			{
				BackToSlots();
			}
		}
	}

	private void SubmitSlot(GuiItem item)
	{
		VInput.ResetInput();
		// A slot with no stash items is ignored, so the view stays on the grid.
		if (item && !CheckItemExistenceBySlot(item.itemSlot))
		{
			return;
		}
		m_slot = item.itemSlot;
		if (!GuiBackpack.Instance)
		{
			return;
		}
		if (GuiSlots.Instance)
		{
			// The grid remembers its selection before hiding so that BackToSlots can restore it.
			GuiSlots.Instance.RememberSelected();
			GuiSlots.Instance.gameObject.SetActive(false);
		}
		GuiBackpack.Instance.gameObject.SetActive(true);
		// Removing before adding keeps exactly one ItemClicked subscription however often a slot
		// is submitted.
		GuiBackpack.Instance.OnElementClickedDelegate -= ItemClicked;
		GuiBackpack.Instance.OnElementClickedDelegate += ItemClicked;
		SetBackpackItems();
		// Runs after SetBackpackItems because RegisterStashTakeButtons reads the backpack's
		// element count.
		RegisterStashTakeButtons();
		m_inSlot = true;
		if (GuiMain.Instance && GuiMain.Instance.inventory && GuiMain.Instance.inventory.slotName)
		{
			string slotName = GuiMain.Instance.inventory.GetSlotName();
			// An empty slot name hides the label rather than showing blank text.
			if (slotName != string.Empty)
			{
				GuiMain.Instance.inventory.slotName.text = slotName;
				GuiMain.Instance.inventory.slotName.gameObject.SetActive(true);				
			}
			else
			{
				GuiMain.Instance.inventory.slotName.gameObject.SetActive(false);
			}
		}
		// With comparison mode on, the compare panel is retitled, closed and reopened for the new
		// slot through CompareItems.
		if (GuiMain.Instance && GuiMain.Instance.comparisonEnabled)
		{
			GuiMain.Instance.comparison.equipped.text = GFLanguageManager.GetTextValue(202843).ToUpper();
			GuiMain.Instance.comparison.open = false;
			CompareItems();
		}
		// Inventory and Gem slots don't use the "show usable" filter, and RegisterStashTakeButtons
		// gives them only Back.
		if (m_slot == Item.Slot.Inventory || m_slot == Item.Slot.Gem)
		{
			if (GuiInventory.Instance)
			{
				GuiInventory.Instance.SetShowUsableActive(false);
			}
		}
	}

	private void CompareItems()
	{
		if (GuiMain.Instance && GuiMain.Instance.inventory)
		{
			GuiMain.Instance.inventory.CompareItems();
		}
	}

	private void CloseStash()
	{
		VInput.ResetInput();
		GuiMain.Instance.SetStashTakeEnable(false);
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_CLOSE);
		if (GuiMain.Instance)
		{
			GuiMain.Instance.SetVisibleMainPanel(true);
			GuiMain.Instance.NotifyFullscreenMenu(false);
		}
	}

	private void FindCameraTalk(string name)
	{
		// Takes the first child Camera of the named actor, inactive ones included, and makes it
		// render into the character camera's texture; with no actor the field is left unchanged.
		Actor actor = Game.Instance.GetActor(name);
		if (actor)
		{
			renderCameraShop = actor.gameObject.GetComponentInChildren<Camera>(true);
			if (renderCameraShop)
			{
				renderCameraShop.enabled = true;
				renderCameraShop.targetTexture = GuiMain.Instance.characterCameraControl.renderTexture;
			}
		}
	}

	private void PlayerChanged()
	{
		// On the grid the view is reset; with a list open, the last selected slot is resubmitted
		// to rebuild it, which returns early if the stash has nothing of that type; the grid then
		// reselects its first entry.
		if (!m_inSlot)
		{
			BackToSlots();
		}
		if (GuiSlots.Instance)
		{
			if (m_inSlot)
			{
				SubmitSlot(GuiSlots.Instance.lastSelectedItem);
			}
			GuiSlots.Instance.SelectFirstOnUpdate();
		}
	}

	public void RegisterStashTakeButtons()
	{
		InventoryButtonsController.UnregisterAllButon();
		InventoryHintsController.UnregisterAllHints();
		// Other slots get SetVisibility; the item actions and their hints need a non-empty list,
		// and Compare also needs an item equipped in the last selected slot.
		if (m_slot != Item.Slot.Inventory && m_slot != Item.Slot.Gem)
		{
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SetVisibility, ChangeItemVisibility);
			if (GuiBackpack.Instance && GuiBackpack.Instance.ElementsCount > 0)
			{
				InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Destroy, delegate
				{
					Destroy();
				});
				InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.MoveFromStash, MoveFromStash);
				InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseRightClick, 202853);
				InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.MoveFromStash);
				Item.Slot lastSelectedItemSlot = GuiSlots.Instance.lastSelectedItemSlot;
				Item equippedItemBySlot = GuiSlots.GetEquippedItemBySlot(lastSelectedItemSlot);
				if (equippedItemBySlot)
				{
					InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Compare, CompareItems);
				}
			}
		}
		// Back and its Esc hint are registered for every slot.
		InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Back, BackToSlots);
		InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Back);
	}

	/// <summary>
	/// Flips visibleAll and refreshes the backpack filtered on GuiSlots' lastSelectedItemSlot, not
	/// m_slot, with stash_take set.
	/// </summary>
	private void ChangeItemVisibility()
	{
		GuiBackpack.Instance.visibleAll = !GuiBackpack.Instance.visibleAll;
		InventoryButtonsController.ChangeButton(GuiButton.ButtonAction.SetVisibility, GuiButton.ButtonAction.SetVisibility);
		FilterOptions filterOptions = new FilterOptions();
		filterOptions.slots = new List<Item.Slot> { GuiSlots.Instance.lastSelectedItemSlot };
		filterOptions.stash_take = true;
		GuiBackpack.Instance.Refresh(filterOptions);
	}

	/// <summary>
	/// Scans the stash and returns true at the first item whose slotType matches, or false when
	/// none does, including an empty stash.
	/// </summary>
	public bool CheckItemExistenceBySlot(Item.Slot slot)
	{
		List<Item> stashItems = GameStats.GetStashItems();
		for (int i = 0; i < stashItems.Count; i++)
		{
			if (stashItems[i].slotType == slot)
			{
				return true;
			}
		}
		return false;
	}
}
