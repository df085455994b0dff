/*
 * Runs the sell side of a shop. OnEnable shows the equipment slots, hooks the player-change,
 * device-change, inventory-change and backpack-selection callbacks, and registers the slot-view
 * buttons and hints; OnDisable takes them down again. Submitting a slot hides the slots and fills
 * the backpack with that slot's sellable items, swapping in the sell, junk and back buttons;
 * BackToSlots reverses this, and m_inSlot records which view is showing. Sales go through
 * SellItem, either from a left click or from the right-click dropdown, into MeldItemsMerchant,
 * which pays out gold, removes the item, refills the list and reselects a nearby entry. Actions
 * target m_itemForDropDown when it is set and otherwise the backpack selection.
 */
using System.Collections.Generic;
using Gui.Scroll;
using UnityEngine;
using UnityEngine.EventSystems;

public class GuiShopSell : MonoBehaviour
{
	// inspector cached components
	public GameObject backgroundBack;
	public GuiInventoryTopBar topBar;
	public GameObject attributes;

	// attached runtime
	private bool m_isAwake = false;
	/// <summary>
	/// Item last resolved by SellItem as the one to sell.
	/// </summary>
	private IItem m_item = null;
	/// <summary>
	/// Slot chosen in SubmitSlot; junking, unjunking and selling refill the backpack with this
	/// slot's filter.
	/// </summary>
	private Item.Slot m_slot;
	/// <summary>
	/// Item component of m_item; SellItem checks it for equipped and quest rarity.
	/// </summary>
	private Item m_sellItem;
	/// <summary>
	/// True while the backpack list for a slot is shown and false in the slot view; PlayerChanged
	/// uses it to rebuild the right view.
	/// </summary>
	private bool m_inSlot = false;
	/// <summary>
	/// Item that was right-clicked when the dropdown opened; the dropdown callback clears it after
	/// a choice, so later actions fall back to the backpack selection.
	/// </summary>
	private IItem m_itemForDropDown = null;


	private void Awake()
	{
		// OnEnable and OnDisable do nothing until this flag is set.
		m_isAwake = true;
    }

	
	private void Update()
	{
		// Either shoulder switch moves to the buy view; the side that was pressed picks the
		// vibration motor and which top-bar flasher fires.
		if(VInput.InventorySwitchLeft.WasPressed || VInput.InventorySwitchRight.WasPressed) {
			GuiMain.Instance.SetShopBuyEnable(true);
			if(VInput.InventorySwitchLeft.WasPressed) {
				float[] val = GuiAudio.GetVibrationValues();
				// The first vibration value goes to the left motor here and to the right motor in
				// the other branch; the second value is passed unchanged as the third argument.
				VInput.Vibrate(val[0], 0.0f, val[1]);
				GuiMain.Instance.inventory.topBar.flasherLT.Flash();
			} else {
				float[] val = GuiAudio.GetVibrationValues();
				VInput.Vibrate(0.0f, val[0], val[1]);
				GuiMain.Instance.inventory.topBar.flasherRT.Flash();
			}
		}
	}
	
	private void OnEnable()
	{
		if(m_isAwake) {
			if(GuiMain.Instance && GuiMain.Instance.inventory && GuiMain.Instance.comparison && GuiMain.Instance.comparison.attributes) {
				GuiMain.Instance.comparison.attributes.SetActive(true);
			}
			
			// Player change callback.
			Game.playerChangedNoParam += PlayerChanged;

			VInput.onInputDeviceChanged += ChangeDevice;

			// Removing before adding keeps the handler from being subscribed twice if the screen
			// is enabled again.
			Game.inventoryChange -= GuiBackpack.Instance.Refresh;
			Game.inventoryChange += GuiBackpack.Instance.Refresh;

			if(GuiBackpack.Instance != null)
			{
				// Same remove-then-add pattern, so each selection runs OnSelectElement once.
				GuiBackpack.Instance.OnElementSelectedDelegate -= OnSelectElement;
				GuiBackpack.Instance.OnElementSelectedDelegate += OnSelectElement;
			}

			// setup the slots:
			if(GuiSlots.Instance) {
				GuiSlots.Instance.gameObject.SetActive(true);
				GuiSlots.Instance.SetEquippedVisible(true);
				// Slot navigation goes to SelectSlot and submission to SubmitSlot; OnDisable sets
				// both back to null.
				GuiSlots.Instance.OnSubmitSlot = SubmitSlot;
				GuiSlots.Instance.OnSelectSlot = SelectSlot;
				GuiSlots.Instance.SelectFirstOnUpdate();
			}

			// deactivate the backpack
			if (GuiBackpack.Instance) {
				// The screen starts in the slot view; the backpack only appears after SubmitSlot.
				GuiBackpack.Instance.gameObject.SetActive(false);
			}

			// activate some inventory stuff:
			backgroundBack.SetActive(true);
			topBar.gameObject.SetActive(true);
			topBar.Selected(GuiInventoryTopBar.SelectedType.ShopSell);
			attributes.SetActive(true);

			// Slot-view button set, with SellJunk only when the player has junk; BackToSlots
			// rebuilds the same set.
			InventoryButtonsController.UnregisterAllButon();
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SelectSlot);
			if(Game.player.HasJunkItems())
				InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SellJunk, SellJunkItems);
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Close, CloseShop);

			InventoryHintsController.UnregisterAllHints();
			InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.SelectSlot);
			InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Close);
			
			// Points the player's inventory camera at the character render texture.
			SetPlayerCamera();

			//HIDE NOTIFICATORS
			if(GuiMain.Instance && GuiMain.Instance.inventory) {
				GuiMain.Instance.inventory.topBar.FakeHideInventoryNotificators(true);
			}
			
			// Set proper cursor.
			Game.Instance.ChangeCursor(Game.CursorType.CursorNormal);

			//set default for submit slot
			m_inSlot = false;
			
			// prepare inventory character light
			InventoryCamera invCam = Game.player.inventoryCamera.GetComponent<InventoryCamera>();
			if (invCam) {
				invCam.InitializeLight();
			}
			
			//uncheck show usable
			if(GuiBackpack.Instance && GuiMain.Instance && GuiMain.Instance.inventory) {
				// The toggle shows the inverse of visibleAll.
				GuiMain.Instance.inventory.showUsableValue.isOn = !GuiBackpack.Instance.visibleAll;
			}

			//set inventory capacity
			if(GuiInventory.Instance && GuiInventory.Instance.inventoryCapacity) {
				// The attribute-changed event fires only when it has subscribers.
				GuiInventory.Instance.inventoryCapacity.SetActive(true);
				if(GameStats.playerAttributeChanged != null)
					GameStats.playerAttributeChanged();
			}
		}
	}

	private void OnDisable()
	{
		if(m_isAwake) {
			// Stop listening for player change.
			Game.playerChangedNoParam -= PlayerChanged;
			VInput.onInputDeviceChanged -= ChangeDevice;
			// Undoes the subscription made in OnEnable.
			Game.inventoryChange -= GuiBackpack.Instance.Refresh;

			// make the slots go away
			if (GuiSlots.Instance) {
				GuiSlots.Instance.gameObject.SetActive(false);
				GuiSlots.Instance.OnSubmitSlot = null;
				GuiSlots.Instance.OnSelectSlot = null;
			}

			if (GuiBackpack.Instance) {
				GuiBackpack.Instance.gameObject.SetActive(false);
				// ItemClicked is added in SubmitSlot, so it is removed here as well, since the
				// screen can close while the backpack view is open.
				GuiBackpack.Instance.OnElementClickedDelegate -= ItemClicked;
				GuiBackpack.Instance.OnElementSelectedDelegate -= OnSelectElement;
			}

			// Deactivate bar.
			backgroundBack.SetActive(false);
			topBar.gameObject.SetActive(false);
			
			// deactivate some inventory stuff:
			attributes.SetActive(false);

			// The popup and any open dropdown are closed so neither outlives the screen.
			GuiPopUpManager.HidePopUp(0);
			DropdownMenu.Close();

			//SHOW NOTIFICATORS
			if(GuiMain.Instance && GuiMain.Instance.inventory) {
				GuiMain.Instance.inventory.topBar.FakeHideInventoryNotificators(false);
			}
			
			InventoryButtonsController.UnregisterAllButon();
			InventoryHintsController.UnregisterAllHints();

			//hide inventory capacity
			if(GuiInventory.Instance && GuiInventory.Instance.inventoryCapacity)
				GuiInventory.Instance.inventoryCapacity.SetActive(false);
		}
	}

	/// <summary>
	/// Backpack-view button set, called from SubmitSlot. Compare is added only when the backpack
	/// has elements and the last selected slot has an equipped item.
	/// </summary>
	public void RegisterShopButtons()
	{
		InventoryButtonsController.UnregisterAllButon();
		InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Sell, SellItem);
		if(Game.player.HasJunkItems())
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SellJunk, SellJunkItems);
		InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Back, BackToSlots);

		InventoryHintsController.UnregisterAllHints();
		InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Back);

		if(GuiBackpack.Instance && GuiBackpack.Instance.ElementsCount > 0) {
			Item.Slot slot = GuiSlots.Instance.lastSelectedItemSlot;
			Item equippedItem = GuiSlots.GetEquippedItemBySlot(slot);
			if(equippedItem) InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Compare, CompareItems);
		}
		InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SetVisibility, ChangeItemVisibility);

	}

	/// <summary>
	/// Flips between all items and usable items, then refills the backpack with the same one-slot
	/// merchant filter as SetBackpackItems, but without clearing the popup.
	/// </summary>
	void ChangeItemVisibility()
	{
		GuiBackpack.Instance.visibleAll = !GuiBackpack.Instance.visibleAll;
		InventoryButtonsController.ChangeButton(GuiButton.ButtonAction.SetVisibility, GuiButton.ButtonAction.SetVisibility);

		FilterOptions opts = new FilterOptions();
		opts.slots = new List<Item.Slot>(){GuiSlots.Instance.lastSelectedItemSlot};
		opts.merchantSell = true;

		GuiBackpack.Instance.Refresh(opts);
	}

	/// <summary>
	/// With keyboard and mouse the on-screen toggle is synced to visibleAll; any other device
	/// refreshes the SetVisibility button instead.
	/// </summary>
	public void ChangeDevice(VInput.InputDevice newDevice)
	{
		if(newDevice == VInput.InputDevice.KeyboardMouse && GuiBackpack.Instance && GuiMain.Instance.inventory)
		{
			GuiMain.Instance.inventory.showUsableValue.isOn = !GuiBackpack.Instance.visibleAll;
		}
		else
		{
			InventoryButtonsController.ChangeButton(GuiButton.ButtonAction.SetVisibility, GuiButton.ButtonAction.SetVisibility);
		}
	}

	/// <summary>
	/// The inventory camera renders into the character view's texture with HDR on and MSAA off.
	/// </summary>
	private void SetPlayerCamera() {
		// Prep the camera.
		Game.player.enableInventoryCamera = true;
		Camera cam = Game.player.inventoryCamera;
		cam.targetTexture = GuiMain.Instance.characterCameraControl.renderTexture;
		cam.allowHDR = true;
		cam.allowMSAA = false;
	}

	/// <summary>
	/// Clears the popup, then lists only items for the given slot with the merchant-sell filter.
	/// </summary>
	private void SetBackpackItems(Item.Slot slot) {
		GuiPopUpManager.ShowPopUpEmpty();
		var options = new FilterOptions(){ slots = new List<Item.Slot> { slot }, merchantSell = true };
		GuiBackpack.Instance.Refresh(options);
	}

	private void CompareItems()
	{
		if(GuiMain.Instance && GuiMain.Instance.inventory)
		{
			GuiMain.Instance.inventory.CompareItems();
		}
	}

	/// <summary>
	/// Junks the dropdown item or the backpack selection. Quest items and the item equipped in the
	/// last selected slot are left alone. After a junk there is at least one junk item, so SellJunk
	/// is registered, and the list is refilled from m_slot.
	/// </summary>
	private void JunkItem()
	{
		VInput.ResetInput();

		IItem itemToJunk = m_itemForDropDown;
		if (!itemToJunk && GuiBackpack.Instance != null)
		{
			itemToJunk = GuiBackpack.Instance.GetSelectedIItem();
		}
		
		if(itemToJunk != null && GuiSlots.Instance && itemToJunk.itemRarity != IItem.ItemRarity.QUEST)
		{
			// check if we are equipping this
			Item.Slot slot = GuiSlots.Instance.lastSelectedItemSlot;
			Item equippedItem = GuiSlots.GetEquippedItemBySlot(slot);
			if(itemToJunk == equippedItem)
			{
				return;
			}
				
			GuiAudio.PlaySFX(GuiAudio.SFX.SFX_ITEM_TO_JUNK);
			if(GuiMain.Instance && GuiMain.Instance.inventory){
				GuiMain.Instance.inventory.topBar.RefreshNotificators();
			}
			Game.player.JunkItem(itemToJunk);
			if(Game.player.HasJunkItems())
				InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SellJunk, SellJunkItems);
			SetBackpackItems(m_slot);
		}
		JunkItemsContainter.Instance.PrintToConsole();
	}

	/// <summary>
	/// Mirror of JunkItem. Once the last junked item is unjunked, the SellJunk button is removed.
	/// </summary>
	private void UnjunkItem()
	{
		VInput.ResetInput();

		IItem itemToJunk = m_itemForDropDown;
		if (!itemToJunk && GuiBackpack.Instance != null)
		{
			itemToJunk = GuiBackpack.Instance.GetSelectedIItem();
		}
		
		if(itemToJunk != null && GuiSlots.Instance && itemToJunk.itemRarity != IItem.ItemRarity.QUEST)
		{
			// check if we are equipping this
			Item.Slot slot = GuiSlots.Instance.lastSelectedItemSlot;
			Item equippedItem = GuiSlots.GetEquippedItemBySlot(slot);
			if(itemToJunk == equippedItem)
			{
				return;
			}
			
			GuiAudio.PlaySFX(GuiAudio.SFX.SFX_ITEM_TO_JUNK);
			if(GuiMain.Instance && GuiMain.Instance.inventory){
				GuiMain.Instance.inventory.topBar.RefreshNotificators();
			}
			Game.player.UnjunkItem(itemToJunk);
			if(!Game.player.HasJunkItems())
				InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.SellJunk);
			SetBackpackItems(m_slot);
		}
		JunkItemsContainter.Instance.PrintToConsole();
	}

	/// <summary>
	/// On each selection of an Item, both Junk and Unjunk are dropped and at most one is added
	/// back: Unjunk for a junked non-quest item, Junk for an unjunked one. Quest items get neither,
	/// and non-Item content leaves the buttons as they were.
	/// </summary>
	private void OnSelectElement(ElementInfo elementInfo)
	{
		if(elementInfo.Holder.Content is Item)
		{
			Item currItem = elementInfo.Holder.Content as Item;

			// Set the junk button if requested
			InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.Junk);
			InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.Unjunk);

			bool isJunked = currItem.junked;
			bool isQuest = currItem.itemRarity == IItem.ItemRarity.QUEST;
			if(!isQuest && isJunked)
			{
				//SET UNJUNK BUTTON:
				InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Unjunk, UnjunkItem);
			}
			
			if(!isQuest && !isJunked)
			{
				//SET JUNK BUTTON:
				InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Junk, JunkItem);
			}
		}
	}

	private void ItemClicked(ClickedElementInfo elementInfo)
	{
		// A left click sells and a right click opens the action dropdown; other buttons are
		// ignored.
		switch(elementInfo.ButtonPressed)
		{
			case PointerEventData.InputButton.Left:
				SellItem();
				break;
			
			case PointerEventData.InputButton.Right:
				ItemRightClick();
				break;
		}
	}
	
	private void SellJunkItems()
	{
		VInput.ResetInput();

		// The confirmation only appears when there is junk; a yes answer sells it all.
		IItem[] junkItems = Game.player.GetJunkItems();
		if(junkItems.Length > 0) {
			int message = 200422;		// "Are you sure you want to sell everything?"
			MessageBox.Show(string.Format(GFLanguageManager.GetTextValue(message)), MessageBox.Style.YesNo, delegate(MessageBox.DialogResult result)
			                {
				if (result) {
					SellJunkItemsAndRefresh();
				}
			});
		}
	}

	/// <summary>
	/// After the bulk sale the SellJunk button is removed and the list refilled; an empty list
	/// sends the user back to the slots.
	/// </summary>
	public void SellJunkItemsAndRefresh()
	{
		ShopsManager.Instance.SellJunkItems();
		InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.SellJunk);
		SetBackpackItems(m_slot);

		if(GuiBackpack.Instance.ElementsCount < 1) {
			// back to slots if backpack is empty after selling items
			BackToSlots();
		}
	}

	/// <summary>
	/// Resolves the target from the dropdown or the backpack selection. Quest items return before
	/// any sale, and MeldItemsMerchant does the payment and removal.
	/// </summary>
	private void SellItem()
	{
		VInput.ResetInput();
		m_item = m_itemForDropDown;
		
		if(m_item == null && GuiBackpack.Instance != null)
		{
			m_item = GuiBackpack.Instance.GetSelectedIItem();
		}

		if(m_item != null) {
			m_sellItem = m_item.GetComponent<Item>();
			int message = 200422;			// "Are you sure you want to sell this item?"
			if(m_sellItem && m_sellItem.equipped)
				message = 200402;			// "Are you sure you want to sell this item? You are currently using it."
			if(m_sellItem && m_sellItem.itemRarity == IItem.ItemRarity.QUEST)
				return;
			MeldItemsMerchant(m_item);

			// Selling a junked item may leave no junk, in which case SellJunk is removed.
			if(!Game.player.HasJunkItems())
				InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.SellJunk);
			
			// show the totals:
			if(GameStats.playerAttributeChanged != null)
				GameStats.playerAttributeChanged();
		}
	}

	/// <summary>
	/// Builds the four dropdown entries in a fixed order. Entries that don't apply are set to null
	/// rather than removed, so each index still matches its case in the callback.
	/// </summary>
	private void ItemRightClick()
	{
		IItem itemObject = GuiBackpack.Instance ? GuiBackpack.Instance.GetSelectedIItem() : null;

		bool isGem = itemObject is Gem;
		// These flags stay false when the selection is null or the selected element is not an
		// Item.
		bool isEquipped = itemObject is Item && ((itemObject as Item).equipped);
		bool isJunked = itemObject is Item && ((itemObject as Item).junked);
		bool isQuest = itemObject is Item && ((itemObject as Item).itemRarity == IItem.ItemRarity.QUEST);

		Item.Slot slot = GuiSlots.Instance.lastSelectedItemSlot;
		Item equippedItem = GuiSlots.GetEquippedItemBySlot(slot);
	
		string sellName = GuiButton.GetTextByAction(GuiButton.ButtonAction.Sell);
		string compareName = GuiButton.GetTextByAction(GuiButton.ButtonAction.Compare);
		string junkName = GuiButton.GetTextByAction(GuiButton.ButtonAction.Junk);
		string unJunkName = GuiButton.GetTextByAction(GuiButton.ButtonAction.Unjunk);

		// Compare is hidden when there is no comparison panel, when a comparison is already open,
		// when the slot has nothing equipped, or when the item is a gem.
		if(GuiMain.Instance.comparison == null || GuiMain.Instance.comparisonEnabled || equippedItem == null || isGem == true)
		{
			compareName = null;
		}

		// Junk is offered only for unjunked, unequipped, non-gem, non-quest items.
		if(isJunked == true || isEquipped == true || isGem == true || isQuest == true)
		{
			junkName = null;
		}


		// Unjunk has the same conditions but requires the item to be junked; for example, a junked
		// sword gets Unjunk and not Junk.
		if(isJunked == false || isEquipped == true || isGem == true || isQuest == true)
		{
			unJunkName = null;
		}
	

		List<string> valuesMe = new List<string>() { sellName, compareName, junkName, unJunkName};

		bool showDialog = DropdownMenu.Show(valuesMe, Input.mousePosition, result =>
		{
			switch(result)
			{
				case 0:
					SellItem(); 
					break;
				case 1:
					CompareItems(); 
					break;
				case 2:
					JunkItem(); 
					break;
				case 3:
					UnjunkItem();
					break;
			}

			// The dropdown target is cleared after any choice, so later button actions use the
			// backpack selection.
			m_itemForDropDown = null;
		});

		// The target is stored only when the menu actually opened.
		if(showDialog == true)
		{
			m_itemForDropDown = itemObject;
		}
	}

	/// <summary>
	/// Closes an open comparison, hides the backpack and unhooks ItemClicked, then shows the slots
	/// with the remembered selection and rebuilds the slot-view buttons and hints as OnEnable does.
	/// </summary>
	private void BackToSlots()
	{
		VInput.ResetInput();

		if(GuiMain.Instance && GuiMain.Instance.comparison && GuiMain.Instance.comparisonEnabled)
			GuiMain.Instance.comparison.open = false;

		// back to slots!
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

		InventoryButtonsController.UnregisterAllButon();
		InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SelectSlot);
		if(Game.player.HasJunkItems())
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SellJunk, SellJunkItems);
		InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Close, CloseShop);

		InventoryHintsController.UnregisterAllHints();
		InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.SelectSlot);
		InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Close);

		m_inSlot = false;
	}

	private void SelectSlot(GuiItem item)
	{
		if(GuiSlots.Instance && GuiSlots.Instance) {
			GuiItem itemObject = GuiSlots.Instance.lastSelectedItem;
			// Shows the equipped item's popup when the slot holds an Item, otherwise the slot's
			// default popup with its icon sprite.
			Item selectedItem = (itemObject == null ? null : (itemObject.GetItem() as Item));
			if(selectedItem) {
				GuiPopUpManager.ShowPopUpItem(selectedItem);
			} else {
				GuiPopUpManager.ShowPopUpSlotDefault(GuiSlots.Instance.lastSelectedItemSlot, itemObject == null ? null : itemObject.foregroundImage.sprite);
			}
		}
	}

	private void SubmitSlot(GuiItem item) {
		VInput.ResetInput();
		// Returns without changing view when the player fails the slot-type check and the slot
		// holds no item.
		if (Game.player && item && !Game.player.CheckItemBySlotType(item.itemSlot) && item.GetItem() == null ) {
			return;
		}
		m_slot = item.itemSlot;
		if (!GuiBackpack.Instance) {
			return;
		}
		
		if (GuiSlots.Instance) {
			// The selection is remembered so BackToSlots can restore it.
			GuiSlots.Instance.RememberSelected();
			GuiSlots.Instance.gameObject.SetActive(false);
		}

		GuiBackpack.Instance.gameObject.SetActive(true);
		// Remove-then-add keeps a single ItemClicked subscription.
		GuiBackpack.Instance.OnElementClickedDelegate -= ItemClicked;
		GuiBackpack.Instance.OnElementClickedDelegate += ItemClicked;

		//populate shop items:
		SetBackpackItems(m_slot);
		// RegisterShopButtons clears every hint, so the two hints below must be added after it.
		RegisterShopButtons();

		InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseRightClick, 202853); // 202853	"Compare gear pieces"
		InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.Sell);
		
		m_inSlot = true;

		// check if slot has a name:
		if(GuiMain.Instance && GuiMain.Instance.inventory && GuiMain.Instance.inventory.slotName) {
			string slot = GuiMain.Instance.inventory.GetSlotName();
			// The slot name label is shown only when the name is not empty.
			if(slot != string.Empty) {
				GuiMain.Instance.inventory.slotName.text = slot;
				GuiMain.Instance.inventory.slotName.gameObject.SetActive(true);
			} else {
				GuiMain.Instance.inventory.slotName.gameObject.SetActive(false);
			}
		}
		// if comparison, close it:
		if(GuiMain.Instance && GuiMain.Instance.comparisonEnabled) {
			GuiMain.Instance.comparison.equipped.text = GFLanguageManager.GetTextValue(202843).ToUpper();
			GuiMain.Instance.comparison.open = false;
			CompareItems();
		}
	}

	public void CloseShop()
	{
		VInput.ResetInput();
		// Disabling the sell view runs OnDisable, which removes this screen's callbacks and
		// buttons.
		GuiMain.Instance.SetShopSellEnable(false);
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_CLOSE);

		if(GuiMain.Instance){
			GuiMain.Instance.SetVisibleMainPanel(true);
			GuiMain.Instance.NotifyFullscreenMenu(false);
		}
	}

	// Handler for player change event.
	private void PlayerChanged() {
		// In the slot view the buttons are rebuilt; in the backpack view the last selected slot is
		// submitted again so the list matches the new player.
		if(!m_inSlot)
		{
			BackToSlots();
		}
	    if(GuiSlots.Instance){
			if(m_inSlot)
				SubmitSlot(GuiSlots.Instance.lastSelectedItem);
			GuiSlots.Instance.SelectFirstOnUpdate();
		}
	}

	//SELL FUNCTION: also from shop
	protected void MeldItemsMerchant(IItem iitem) {
		// By default the payout is the shop's sell price rounded up, so 12.3 becomes 13. Resources
		// instead pay priceGold times count, for example 5 × 4 = 20. Gold is added as material and
		// to the EarnedGold statistic.
		Item item =  iitem as Item;
		Gem gem = iitem as Gem;

		int gold = (int)System.Math.Ceiling(ShopsManager.Instance.lastOpenedShop.GetSellPrice(iitem));

		if(iitem is ItemResource)
		{
			gold = iitem.priceGold;
			gold *= (int)(iitem as ItemResource).count;
			
			GameStats.AddMaterial((uint)gold, 0, 0, 0, 0);
			GameStats.SetStatistic(GameStats.StatisticType.EarnedGold, GameStats.GetStatistic(GameStats.StatisticType.EarnedGold) + gold);
		}
		else
		{
			GameStats.SetStatistic(GameStats.StatisticType.EarnedGold, GameStats.GetStatistic(GameStats.StatisticType.EarnedGold) + gold);
			GameStats.AddMaterial((uint)gold, 0, 0, 0, 0);
		}
		
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_SHOP_SELL);
		
		GameAnalytics.OnItemSold(iitem, gold);
		
		// An equipped item is first unequipped from Offhand and otherwise from its own slotType;
		// it is destroyed only if one of these unequips succeeds.
		if(item && item.equipped) {
			if(Game.player.Unequip(item, Item.Slot.Offhand)) {
				Game.player.DestroyItem(item, Item.Slot.Inventory);
			}
			else if(Game.player.Unequip(item, item.slotType)) {
				Game.player.DestroyItem(item, Item.Slot.Inventory);
			}
		}
		else if(iitem) {
			// An unequipped Item is destroyed, while a gem only lowers its rune count.
			if(item) {
				Game.player.DestroyItem(item, Item.Slot.Inventory);
			} else if(gem) {
				GameStats.DecreaseRuneCount(gem.runeType);
			}
		}

		// The index is read before the refill so a nearby entry can be selected afterwards.
		int index = GuiBackpack.Instance.SelectedElementIndex;
		SetBackpackItems(m_slot);
		if(GuiBackpack.Instance.ElementsCount < 1) {
			// back to slots if backpack is empty after selling items
			BackToSlots();
		} else {
			// An entry counts as removed for non-gems, or for gems whose count has reached zero.
			// Selling the entry at index 3 when it vanishes selects index 2; a gem stack still
			// holding 2 stays at 3; index 0 stays at 0.
			bool removed = (!gem || GameStats.GetRuneCount(gem.runeType) < 1);
			if(removed && index > 0) {
				index--; // cursor normally stays at item below selected item, moving item up...
			}
			GuiBackpack.Instance.SelectElement(index);
		}
	}

	public bool open
	{
		get { return gameObject.activeSelf; }
		// SetActive is called only on a real change, so OnEnable and OnDisable fire only on actual
		// transitions.
		set { if(gameObject.activeSelf != value) gameObject.SetActive(value); }
	}
	
}
