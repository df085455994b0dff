/*
 * Drives the inventory screen, which moves between three views: a slots view where the player
 * picks an equipment slot, a backpack list filtered to that slot, and an enchant mode that lists
 * runes for one item. Unity lifecycle methods subscribe and unsubscribe game events and register
 * the buttons and hints for the current view. SubmitSlot, BackBackpackToSlotsButton, EnchantItem
 * and BackEnchantToBackpackButton switch between the views, and each one rebuilds the button set.
 * Equip, junk, destroy and enchant actions find their target item in a fixed order: the PCAction
 * item first, then the right-click menu item, then the backpack selection. Slot submission and
 * item or essence selection can be queued and run on the next Update.
 */
using UnityEngine;
using System.Collections.Generic;
using Gui.Scroll;
using ElementHolder = Gui.Scroll.AScroller.ElementHolder;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Awake sets Instance and hides the object at once. Any real OnEnable work therefore waits until
/// Start sets m_isStarted.
/// </summary>
public class GuiInventory : MonoBehaviour {

	[HideInInspector]
	public static GuiInventory Instance = null;

	public GameObject icon;
	public GameObject character;
	public GuiInventoryTopBar topBar;
	public GameObject backgroundBack;
	public GuiInventoryCategory categories;
	public GameObject controls;
	public GameObject attributes;
	public GameObject inventoryCapacity;
	public GameObject stashCapacity;
	public Toggle showUsableValue;
	/// <summary>
	/// Called by SetInventory(true) whenever it is set.
	/// </summary>
	[HideInInspector] public DescriptionRefreshDelegate descriptionRefresh;
	/// <summary>
	/// EnchantItem sets it to OnBackArrowFromEnchantClicked. BackPCButton calls it once and then
	/// clears it, and BackBackpackToSlotsButton also clears it.
	/// </summary>
	public BackArrowFromEnchantDelegate backArrowFromEnchant;
	[HideInInspector]
	public GameObject lastUsed;
	[HideInInspector]
	public bool cursorOverControl;
	public bool cursorInUse;
	[HideInInspector]
	public bool forceInventoryAudio;
	[HideInInspector]
	public GuiItem lastSelected;
	[HideInInspector]
	public string shopName = string.Empty;
	[HideInInspector]
	public string merchantName = string.Empty;
	public Text slotName;

	[SerializeField] private GuiRunesScroller m_runesScroller;

	private bool m_isStarted = false;

	/// <summary>
	/// The last slot filter sent through Game.inventoryChange. SetVisibility and
	/// BackEnchantToBackpackButton send it again to rebuild the list they left.
	/// </summary>
	private FilterOptions m_lastFilter = null;

	/// <summary>
	/// True while the backpack list of a chosen slot is showing. RefreshNewActor uses it to decide
	/// which view to restore.
	/// </summary>
	private bool m_inSlot = false;
	/// <summary>
	/// True while this screen has the comparison window open. While it is true, SubmitSlot adds no
	/// Back, Drop, Equip or visibility buttons, and EquipButton and SubmitSlot(GuiItem) refresh the
	/// comparison.
	/// </summary>
	private bool m_isComparator = false;
	/// <summary>
	/// Non-null only while PCAction runs, so the action methods it calls act on the passed item
	/// rather than the selection.
	/// </summary>
	private Item m_PCActionItem = null;
	/// <summary>
	/// Preferred item for CompareItems. PCAction case 2 sets it, and it is cleared when the slot is
	/// empty or the screen is disabled.
	/// </summary>
	private Item m_compareItem = null;

	/// <summary>
	/// These four fields hold requests queued with doOnUpdate. Update consumes them.
	/// </summary>
	private Item.Slot m_needSubmitSlotSlot;
	private bool m_needSubmitSlot = false;
	private Item m_needSelectItem = null;
	private string m_needSelectEssence = string.Empty;

	/// <summary>
	/// Item the right-click menu was opened for. The menu callback clears it after the chosen
	/// action has run.
	/// </summary>
	private Item m_itemForDropDown = null;
	/// <summary>
	/// Item being enchanted. It is set in EnchantItem and cleared when leaving enchant mode.
	/// </summary>
	private Item m_itemForEnchant = null;

	private void Awake(){
		Instance = this;
		// Deactivating here triggers OnDisable, but m_isStarted is still false, so that call does
		// nothing.
		open = false;
	}
	
	private void OnDestroy(){
		Instance = null;
	}

	/// <summary>
	/// The two shoulder inputs jump to the neighbouring screens. Otherwise at most one queued
	/// request runs per frame, in priority order: slot submit, then item select, then essence
	/// select. Any other queued requests wait for later frames.
	/// </summary>
	private void Update(){

		if(VInput.InventorySwitchLeft.WasPressed){
			
			float[] vibrationValues = GuiAudio.GetVibrationValues();
			VInput.Vibrate(vibrationValues[0], 0.0f, vibrationValues[1]);
			
			// Opens the books screen when the player owns any books, otherwise the journal.
			if(GameStats.books.Count > 0){
				GuiMain.Instance.SetBooksEnable(true);
			}else{
				GuiMain.Instance.SetJournalEnable(true);
			}
			// Goes through GuiMain's inventory reference rather than this instance's topBar.
			GuiMain.Instance.inventory.topBar.flasherLT.Flash();
		}else if(VInput.InventorySwitchRight.WasPressed){
			
			float[] vibrationValues = GuiAudio.GetVibrationValues();
			VInput.Vibrate(0.0f, vibrationValues[0], vibrationValues[1]);
			
			GuiMain.Instance.SetSkillTreeEnabled(true);
			GuiMain.Instance.inventory.topBar.flasherRT.Flash();
		}else{

			if(m_needSubmitSlot){
				SubmitSlot(m_needSubmitSlotSlot, false);
				m_needSubmitSlot = false;
			}else if(m_needSelectItem != null){
				FindAndSelectItem(m_needSelectItem, false);
				m_needSelectItem = null;
			}else if(!string.IsNullOrEmpty(m_needSelectEssence)){
				FindAndSelectEssence(m_needSelectEssence , false);
				m_needSelectEssence = string.Empty;
			}
		}
	}

	/// <summary>
	/// Unity's own OnEnable ran before this flag was set and did nothing, so it is called again
	/// here to do the first real setup.
	/// </summary>
	private void Start(){
		m_isStarted = true;
		
		// Copies the stored "show all" setting into the backpack before OnEnable syncs the toggle
		// from it.
		if(GuiBackpack.Instance)
			GuiBackpack.Instance.visibleAll = GameStats.visibleAll;
		
		OnEnable();
	}

	/// <summary>
	/// Builds the slots view each time the screen is shown after Start.
	/// </summary>
	private void OnEnable(){
		
		// здесь слишком рискованно вносить изменения состояния из-за их зависимости от Awake
		// например, OnEnable может быть вызван в Awake
		if(m_isStarted){
			
			if(GuiMain.Instance != null && GuiMain.Instance.inventory != null && GuiMain.Instance.comparison != null && GuiMain.Instance.comparison.attributes != null)
				GuiMain.Instance.comparison.attributes.SetActive(true);
			
			backgroundBack.SetActive(true);
			
			topBar.Selected(GuiInventoryTopBar.SelectedType.Inventory);
			
			// Each subscription here is removed again in OnDisable. The backpack selection handler
			// is removed before it is added, so repeated enables never attach it twice.
			VInput.onInputDeviceChanged += ChangeDevice;
			Game.inventoryChange += GuiBackpack.Instance.Refresh;
			Game.playerChangedNoParam += RefreshNewActor;
			GuiBackpack.Instance.OnElementSelectedDelegate -= OnSelectElement;
			GuiBackpack.Instance.OnElementSelectedDelegate += OnSelectElement;
			
			// Hides the backpack and any enchant list, then shows the slots and selects the first
			// one on the next update.
			SetInventory(true);
			
			controls.SetActive(true);
			attributes.SetActive(true);
			
			// The slots view offers only slot selection and closing.
			InventoryButtonsController.UnregisterAllButon();
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SelectSlot, null, false, Vector2.zero);
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Close, CloseInventory, false, Vector2.zero);
			
			InventoryHintsController.UnregisterAllHints();
			InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.SelectSlot);
			InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Close);
			
			Game.Instance.ChangeCursor(Game.CursorType.CursorNormal);

			if(forceInventoryAudio){
				GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_OPEN);
				forceInventoryAudio = false;
			}
			
			inventoryCapacity.SetActive(true);
			
			// The toggle means "usable only", so it is the inverse of visibleAll.
			showUsableValue.isOn = !GuiBackpack.Instance.visibleAll;
			
			// Every opening starts in the slots view with no comparison.
			m_inSlot = false;
			m_isComparator = false;
		}
	}
	
	private void OnDisable(){
		
		// здесь слишком рискованно вносить какие-либо изменения, так как OnDisable может быть вызван в Awake
		if(m_isStarted){

			// Removes exactly the handlers that OnEnable, SubmitSlot and EnchantItem added. The
			// runes handlers are removed in case the screen closes while in enchant mode.
			Game.inventoryChange -= GuiBackpack.Instance.Refresh;
			Game.playerChangedNoParam -= RefreshNewActor;
			VInput.onInputDeviceChanged -= ChangeDevice;
			
			if(GuiBackpack.Instance){
				GuiBackpack.Instance.OnElementSelectedDelegate -= OnSelectElement;
				GuiBackpack.Instance.OnElementClickedDelegate -= ItemClicked;
			}
			
			if(m_runesScroller){
				m_runesScroller.OnRowElementSelectedDelegate -= OnEssenceSelected;
				m_runesScroller.OnRowElementClickedDelegate -= OnEssenceClicked;
			}
			
			SetInventory(false);
			
			controls.SetActive(false);
			attributes.SetActive(false);
			
			// Closes a right-click menu left open when the screen hides.
			DropdownMenu.Close();
			
			InventoryButtonsController.UnregisterAllButon();
			InventoryHintsController.UnregisterAllHints();
			
			inventoryCapacity.SetActive(false);
			
			// Forgets the compared item, so the next comparison falls back to the menu item or the
			// equipped item.
			m_compareItem = null;
		}
	}

	/// <summary>
	/// Maps value to an action: 0 destroy, 1 enchant, 2 compare against the given item, 3 equip, 4
	/// unequip and close the comparison, 5 close the comparison only, 6 junk, 7 unjunk. Any other
	/// value does nothing. The item is held in m_PCActionItem only for this call, and the UI
	/// selection is cleared afterwards.
	/// </summary>
	public void PCAction(Item item, int value){
		
		m_PCActionItem = item;
		
		switch(value){
		case 0: DestroyButton(); break;
		case 1: EnchantItemButton(); break;
		case 2: m_compareItem = item; CompareItems(); break;
		case 3: EquipButton(); break;
		case 4: m_isComparator = false; UnequipButton();
			GuiMain.Instance.comparison.open = false;
			break;
		case 5: m_isComparator = false; GuiMain.Instance.comparison.open = false; break;	
		case 6: JunkItem (); break;
		case 7: UnjunkItem (); break;
		default: break;
		}
		
		EventSystem.current.SetSelectedGameObject(null);
		
		m_PCActionItem = null;
	}
	
	/// <summary>
	/// Rebuilds the buttons for the backpack view of the current selection, falling back to the
	/// last selected item. With no item at all, only Drop, Back and the visibility toggle remain.
	/// </summary>
	public void RegisterBackpackButtons(){

		InventoryButtonsController.UnregisterAllButon();
		InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Drop, DestroyButton, false, Vector2.zero);
		InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Back, BackBackpackToSlotsButton, false, Vector2.zero);
		InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SetVisibility, SetVisibility, false, Vector2.zero);
		
		InventoryHintsController.UnregisterAllHints();
		InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Back);
		InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseRightClick, 202853);
		
		Item.Slot slot = GuiSlots.Instance.lastSelectedItemSlot;
		Item slotEquipped = GuiSlots.GetEquippedItemBySlot(slot);
		
		Item slotBackpack = GuiBackpack.Instance.GetSelectedItem();
		if(slotBackpack == null){
			slotBackpack = GuiBackpack.Instance.GetLastSelectedItem();
		}
		
		if(slotBackpack == null)
			return;
		
		// Shows the item card for the chosen backpack item with no rune attached.
		GuiPopUpManager.ShowPopUpItem(slotBackpack, null);
		
		// Compare is offered only when the chosen slot already has an equipped item.
		if(slotEquipped)
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Compare, CompareItems, false, Vector2.zero);
		
		// A reference match means the chosen item is the one worn in this slot, so Unequip
		// replaces Equip and no junk option is offered. A dead player gets neither branch.
		if(slotEquipped == slotBackpack){
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Unequip2, UnequipButtonFromBackpack, false, Vector2.zero);
		}else if(!Game.player.isDead){
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Equip, EquipButton, false, Vector2.zero);
			InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.Equip);

			bool isJunk = slotBackpack.junked;
			bool isQuest = (slotBackpack.itemRarity == IItem.ItemRarity.QUEST);
			
			// Quest items get neither option. Otherwise exactly one of Junk or Unjunk is
			// registered, depending on the current flag.
			if (!isQuest && isJunk)
				InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Unjunk, UnjunkItem, false, Vector2.zero);
			if (!isQuest && !isJunk)
				InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Junk, JunkItem, false, Vector2.zero);
		}
		
		m_isComparator = false;
	}
	
	/// <summary>
	/// With doOnUpdate the request is only stored for Update. Otherwise it is ignored while the
	/// screen is inactive, and it switches from the slots view to the backpack list for slot.
	/// </summary>
	public void SubmitSlot(Item.Slot slot, bool doOnUpdate = false){
		
		if(doOnUpdate){
			
			m_needSubmitSlot = true;
			m_needSubmitSlotSlot = slot;
			
			return;
		}

		if(!gameObject.activeSelf)
			return;
		
		VInput.ResetInput();
		
		if(GuiSlots.Instance){
			// Remembers the slot selection so BackBackpackToSlotsButton can restore it.
			GuiSlots.Instance.RememberSelected();
			GuiSlots.Instance.gameObject.SetActive(false);
		}
		
		if(GuiBackpack.Instance){
			GuiBackpack.Instance.gameObject.SetActive(true);
			// Removed before it is added so that repeated submissions keep a single click handler.
			GuiBackpack.Instance.OnElementClickedDelegate -= ItemClicked;
			GuiBackpack.Instance.OnElementClickedDelegate += ItemClicked;
			GuiBackpack.Instance.GoToTop(true);
		}
		
		FilterOptions filter = new FilterOptions();
		filter.slots = new List<Item.Slot>{slot};
		m_lastFilter = filter;
		// The backpack's Refresh is subscribed to this event in OnEnable, so this broadcast is
		// what fills the list with items for the one slot.
		Game.inventoryChange?.Invoke(filter);
		
		InventoryButtonsController.UnregisterAllButon();
		InventoryHintsController.UnregisterAllHints();
		
		if(!m_isComparator){
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Back, BackBackpackToSlotsButton, false, Vector2.zero);
			InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Back);
		}
		
		// The gem slot and the general Inventory slot keep only the Back button registered above,
		// and only when not comparing. Equipment slots also get Drop, Compare, Equip and the
		// visibility toggle.
		if(slot == Item.Slot.Gem){
			
		}else if(slot != Item.Slot.Inventory && !m_isComparator){
			
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Drop, DestroyButton, false, Vector2.zero);

			// Uses GuiSlots' last selected slot rather than the slot parameter when checking for
			// an equipped item.
			Item.Slot slotType = GuiSlots.Instance.lastSelectedItemSlot;
			Item slotEquipped = GuiSlots.GetEquippedItemBySlot(slotType);
			if(slotEquipped)
				InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Compare, CompareItems, false, Vector2.zero);
			if(!Game.player.isDead){
				InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Equip, EquipButton, false, Vector2.zero);
				InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.Equip);
			}
			
			InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseRightClick, 202853);
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SetVisibility, SetVisibility, false, Vector2.zero);
		}
		
		m_inSlot = true;
	}
	
	/// <summary>
	/// In enchant mode the stored back action runs once and is cleared. Otherwise this returns from
	/// the backpack list to the slots view.
	/// </summary>
	public void BackPCButton(){
		if(backArrowFromEnchant != null){
			backArrowFromEnchant();
			backArrowFromEnchant = null;
		}else{
			BackBackpackToSlotsButton();
		}
	}
	
	/// <summary>
	/// Set as GuiSlots.OnSubmitSlot in SetInventory. An empty offhand slot is ignored while dual
	/// wielding when the player's offhand check fails.
	/// </summary>
	private void SubmitSlot(GuiItem item){
		
		if(Game.player != null && item != null){
			if(item.itemSlot == Item.Slot.Offhand && Game.player.isDualWield){
				if(!Game.player.CheckItemInOffHandDualWield() && item.GetItem() == null){
					return;
				}
			}
		}
		
		SubmitSlot(item.itemSlot);
		
		// The slot's "new" marker is either kept as lastUsed or hidden at once. The top bar counts
		// are then refreshed.
		if(GameplayOptions.Instance.detailedItemNotificatorEnabled){
			lastUsed = item.notificator;
		}else{
			item.notificator.SetActive(false);
		}
		
		GuiMain.Instance.inventory.topBar.RefreshNotificators();
		
		// When a comparison was open, it is closed and opened again through CompareItems so it
		// reflects the newly chosen slot.
		if(m_isComparator && GuiMain.Instance != null && GuiMain.Instance.comparison != null){
			
			if(GuiMain.Instance.comparison.equipped != null)
				GuiMain.Instance.comparison.equipped.text = GFLanguageManager.GetTextValue(202843);
			
			GuiMain.Instance.comparison.open = false;
			CompareItems();
		}
		
		ShowSlotName();
	}

	/// <summary>
	/// Does nothing when the player has no junk. Otherwise a yes/no box asks first, and only a yes
	/// sells the junk through the shop-sell screen.
	/// </summary>
	public void SellJunkItemsPCButton (){
		
		int textKey = 200422;
		
		if (Game.player.HasJunkItems ()) {
			MessageBox.Show (string.Format (GFLanguageManager.GetTextValue(textKey)), MessageBox.Style.YesNo, delegate (MessageBox.DialogResult result) {
				if (result){
					GuiMain.Instance.shopSell.SellJunkItemsAndRefresh();
				}
			});
		}
	}
	
	/// <summary>
	/// With doOnUpdate the item is stored for Update. Otherwise it walks the backpack holders,
	/// matching Item contents by reference. On a match the callback records the index, shows the
	/// card and returns false; for every other holder it returns true.
	/// </summary>
	public void FindAndSelectItem(Item item, bool doOnUpdate = false){
		
		if(doOnUpdate){
			
			m_needSelectItem = item;
			
			return;
		}
		
		if(!gameObject.activeSelf)
			return;
		
		if(!GuiBackpack.Instance)
			return;
		
		int foundIndex = -1;
		
		GuiBackpack.Instance.ForEachElementHolder((int index, ElementHolder holder) => {
			
			if(holder.Content is Item){
				
				Item itemElement = holder.Content as Item;
				if(itemElement == item){
					
					foundIndex = index;
					GuiPopUpManager.ShowPopUpItem(itemElement, null);
					
					return false;
				}
			}
			
			return true;
		});
		
		
		// foundIndex stays -1 when nothing matched, so nothing is selected. For example, a match
		// at index 3 of 10 elements selects element 3 and shows the slot name.
		if(foundIndex < 0 || foundIndex >= GuiBackpack.Instance.ElementsCount){
			return;
		}
		
		GuiBackpack.Instance.SelectElement(foundIndex);
		ShowSlotName();
	}

	/// <summary>
	/// Same queue-or-search pattern as FindAndSelectItem, but it matches Gem contents by name and
	/// shows the gem card. It does not update the slot name.
	/// </summary>
	public void FindAndSelectEssence(string essenceName, bool doOnUpdate = false){

		if(doOnUpdate){
			
			m_needSelectEssence = essenceName;
			
			return;
		}

		if(!gameObject.activeSelf)
			return;
		
		if(!GuiBackpack.Instance)
			return;

		int foundIndex = -1;
		
		GuiBackpack.Instance.ForEachElementHolder((int index, ElementHolder holder) => {
			
			if(holder.Content is Gem){
				
				Gem gem = holder.Content as Gem;
				if(essenceName == gem.name){
					foundIndex = index;
					
					GuiPopUpManager.ShowPopUpGem(gem);
					
					return false;
				}
			}
			
			return true;
		});
		
		if(foundIndex < 0 || foundIndex >= GuiBackpack.Instance.ElementsCount){
			return;
		}
		
		GuiBackpack.Instance.SelectElement(foundIndex);
	}
	
	/// <summary>
	/// Returns the localized label for GuiSlots' last selected slot. Both ring slots share one key.
	/// A slot not listed returns an empty string, which ShowSlotName treats as "hide the label".
	/// </summary>
	public string GetSlotName(){
		
		string ret = string.Empty;
		
		switch(GuiSlots.Instance.lastSelectedItemSlot){
		case Item.Slot.Inventory: ret = GFLanguageManager.GetTextValue(200023); break;
		case Item.Slot.Helm: ret = GFLanguageManager.GetTextValue(202801); break;
		case Item.Slot.Cloak: ret = GFLanguageManager.GetTextValue(202805); break;
		case Item.Slot.Body: ret = GFLanguageManager.GetTextValue(201731); break;
		case Item.Slot.Amulet: ret = GFLanguageManager.GetTextValue(202808); break;
		case Item.Slot.Mainhand: ret = GFLanguageManager.GetTextValue(200005); break;
		case Item.Slot.Belt: ret = GFLanguageManager.GetTextValue(202804); break;
		case Item.Slot.Offhand: ret = GFLanguageManager.GetTextValue(201715); break;
		case Item.Slot.RingL: ret = GFLanguageManager.GetTextValue(200008); break;
		case Item.Slot.Boots: ret = GFLanguageManager.GetTextValue(200009); break;
		case Item.Slot.Hands: ret = GFLanguageManager.GetTextValue(202802); break;
		case Item.Slot.RingR: ret = GFLanguageManager.GetTextValue(200008); break;
		case Item.Slot.Soulstone: ret = GFLanguageManager.GetTextValue(203901); break;
		case Item.Slot.Gem: ret = GFLanguageManager.GetTextValue(202810); break;
		}

		return ret;
	}

	/// <summary>
	/// A null argument keeps the previous filter, so SetVisibility and leaving enchant mode always
	/// have a filter to send again.
	/// </summary>
	public void SetLastFilter(FilterOptions filterOptions){
		
		if(filterOptions == null)
			return;
		
		m_lastFilter = filterOptions;
	}
	
	/// <summary>
	/// Does nothing without a slotName text. Otherwise it shows the label, or hides it when
	/// GetSlotName returns empty.
	/// </summary>
	private void ShowSlotName(){
		
		if(slotName){

			string name = GetSlotName();
			
			if(name != string.Empty){
				slotName.text = name;
				slotName.gameObject.SetActive(true);
			}else{
				slotName.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Set as GuiSlots.OnSelectSlot. It shows the card of the item in the highlighted slot, or the
	/// default card for the slot type using the slot's sprite when the slot is empty.
	/// </summary>
	private void SelectSlot(GuiItem item){
		
		if(GuiSlots.Instance != null){
			
			GuiItem slot = GuiSlots.Instance.lastSelectedItem;
			Item slotEquipped = slot == null ? null : slot.GetItem() as Item;
			
			if(slotEquipped){
				GuiPopUpManager.ShowPopUpItem(slotEquipped, null);
			}else{
				GuiPopUpManager.ShowPopUpSlotDefault(GuiSlots.Instance.lastSelectedItemSlot, slot == null ? null : slot.foregroundImage.sprite);
			}
		}
	}
	
	/// <summary>
	/// Unequips whatever sits in the selected slot, not the backpack selection. The general
	/// Inventory slot and empty slots are skipped. It then fires playerAttributeChanged so stat
	/// displays update.
	/// </summary>
	private void UnequipButton(){
		
		VInput.ResetInput();
		
		if(GuiSlots.Instance){
			
			Item.Slot slotType = GuiSlots.Instance.lastSelectedItemSlot;
			
			if(slotType != Item.Slot.Inventory){
				
				Item ite = GuiSlots.GetEquippedItemBySlot(slotType);
				
				if(ite){
					
					Game.player.Unequip(ite, slotType, -1);
					
					if(GameStats.playerAttributeChanged != null)
						GameStats.playerAttributeChanged();
				}
			}
		}
	}
	
	/// <summary>
	/// Unequips the menu item or the backpack selection from the selected slot. Compare is then
	/// removed and the comparison closed, because the slot no longer holds anything to compare
	/// against.
	/// </summary>
	private void UnequipButtonFromBackpack(){
		
		VInput.ResetInput();
		
		Item ite = m_itemForDropDown;
		if(!ite && GuiBackpack.Instance){
			ite = GuiBackpack.Instance.GetSelectedItem();
		}
		
		if(ite != null){
			
			Item.Slot slotType = GuiSlots.Instance.lastSelectedItemSlot;
			
			Game.player.Unequip(ite, slotType, -1);
			InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.Compare);
			GuiMain.Instance.comparison.open = false;
			m_isComparator = false;

			if(GameStats.playerAttributeChanged != null)
				GameStats.playerAttributeChanged.Invoke();
		}
	}

	/// <summary>
	/// A left click toggles: with an empty slot it equips. With an occupied slot it unequips when
	/// the clicked item is the equipped one and equips otherwise. A right click opens the context
	/// menu.
	/// </summary>
	private void ItemClicked(ClickedElementInfo elementinfo){
		
		switch(elementinfo.ButtonPressed){
		case PointerEventData.InputButton.Left: {
				
				Item.Slot slotType = GuiSlots.Instance.lastSelectedItemSlot;
				Item slotEquipped = GuiSlots.GetEquippedItemBySlot(slotType);
				if(!slotEquipped){
					EquipButton();
				}else{
					Item slotBackpack = m_PCActionItem;
					if(!slotBackpack){
						slotBackpack = m_itemForDropDown;
						if(!slotBackpack && GuiBackpack.Instance){
							slotBackpack = GuiBackpack.Instance.GetSelectedItem();
						}
					}
					if(slotEquipped == slotBackpack)
						UnequipButton();
					else
						EquipButton();
				}
			}
			break;
			
		case PointerEventData.InputButton.Right:
				BackpackItemRightClick();
				break;
		default: break;
		}
	}

	/// <summary>
	/// Needs GuiMain, the comparison window, the backpack and the slots. With the Inventory slot or
	/// an empty slot it clears m_compareItem and opens nothing.
	/// </summary>
	public void CompareItems(){
		if(GuiMain.Instance != null && GuiMain.Instance.comparison != null && GuiBackpack.Instance && GuiSlots.Instance){
			
			Item.Slot slotType = GuiSlots.Instance.lastSelectedItemSlot;
			
			if(slotType == Item.Slot.Inventory){
				m_compareItem = null;
				return;
			}
			
			Item slotEquipped = GuiSlots.GetEquippedItemBySlot(slotType);
			if(!slotEquipped){
				m_isComparator = false;
				m_compareItem = null;
				return;
			}

			// The window is told which screen it came from, taking the first active mode in the
			// order shop buy, shop sell, stash take, stash give, and otherwise the inventory.
			if(GuiMain.Instance.shopBuyEnabled){
				GuiMain.Instance.comparison.fromScreen = GuiComparisonWindow.From.Shop_buy;
			}else if(GuiMain.Instance.shopSellEnabled){
				GuiMain.Instance.comparison.fromScreen = GuiComparisonWindow.From.Shop_sell;
			}else if(GuiMain.Instance.stashTakeEnabled){
				GuiMain.Instance.comparison.fromScreen = GuiComparisonWindow.From.Stash_remove;
			}else if(GuiMain.Instance.stashGiveEnabled){
				GuiMain.Instance.comparison.fromScreen = GuiComparisonWindow.From.Stash_insert;
			}else{
				GuiMain.Instance.comparison.fromScreen = GuiComparisonWindow.From.Inventory;
			}
			
			// The item to compare is m_compareItem first, then the menu item, and finally the
			// equipped item itself.
			GuiMain.Instance.comparison.item = m_compareItem != null ? m_compareItem : m_itemForDropDown;
			if(GuiMain.Instance.comparison.item == null){
				GuiMain.Instance.comparison.item = slotEquipped;
			}

			// Closing first means setting open to true below is always a change, even when the
			// window was already showing.
			if(GuiMain.Instance.comparison.open)
				GuiMain.Instance.comparison.open = false;
			
			if(GuiMain.Instance.comparison.item){
				GuiMain.Instance.comparison.open = true;
				m_isComparator = true;
			}
		}
	}
	
	/// <summary>
	/// Does nothing for a dead player. It equips the resolved item into GuiSlots' last selected
	/// slot, and the follow-up steps run only when Equip reports success.
	/// </summary>
	private void EquipButton(){
		
		if(Game.player && Game.player.isDead)
			return;
		
		VInput.ResetInput();

		Item it = m_PCActionItem;
		if(!it){
			it = m_itemForDropDown;
			if(!it && GuiBackpack.Instance)
				it = GuiBackpack.Instance.GetSelectedItem();
		}
		
		if(it && Game.player.Equip(it, GuiSlots.Instance.lastSelectedItemSlot, 0, true, true)){
			
			it.equipAnimated = false;
			
			float[] vibrationValues = GuiAudio.GetVibrationValues();
			VInput.Vibrate(vibrationValues[0], vibrationValues[1]);
			
			// An unseen item still counts toward the "new" notifications, so equipping it
			// decrements the counter for its slot and rarity and marks it seen.
			if(!it.isSeen){
				
				bool isInspectorSubscribing;
				GuiMain.Instance.notificatorItemCounter.Decrement(it.slotType, it.itemRarity, out isInspectorSubscribing);
				it.isSeen = true;
				if(GuiMain.Instance != null && GuiMain.Instance.inventory != null)
					GuiMain.Instance.inventory.topBar.RefreshNotificators();
			}
			
			
			// Refreshes an open comparison so it shows the newly equipped item.
			if(m_isComparator){
				GuiMain.Instance.comparison.open = false;
				CompareItems();
			}
			
			if(GameStats.playerAttributeChanged != null){
				GameStats.playerAttributeChanged();
			}
		}
	}
	
	/// <summary>
	/// Clears the junk flag on the resolved item. Quest items and the item currently equipped in
	/// the selected slot are left unchanged. The list for the selected slot is then rebuilt.
	/// </summary>
	private void UnjunkItem(){

		VInput.ResetInput();

		Item it = m_PCActionItem;
		
		if(!it){
			it = m_itemForDropDown;
			if(!it && GuiBackpack.Instance)
				it = GuiBackpack.Instance.GetSelectedItem();
		}
		
		if(it != null && GuiSlots.Instance && it.itemRarity != IItem.ItemRarity.QUEST){
			
			Item.Slot slotType = GuiSlots.Instance.lastSelectedItemSlot;
			Item slotEquipped = GuiSlots.GetEquippedItemBySlot(slotType);
			if(it == slotEquipped)
				return;

			GuiAudio.PlaySFX(GuiAudio.SFX.SFX_ITEM_TO_JUNK);

			if(GuiMain.Instance != null && GuiMain.Instance.inventory != null)
				GuiMain.Instance.inventory.topBar.RefreshNotificators();

			Game.player.UnjunkItem(it);
			
			FilterOptions filter = new FilterOptions();
			filter.slots = new List<Item.Slot>{slotType};
			Game.inventoryChange(filter);

			if(GameStats.playerAttributeChanged != null)
				GameStats.playerAttributeChanged();
		}
		
		// Runs whether or not an item was changed.
		JunkItemsContainter.Instance.PrintToConsole();
	}

	/// <summary>
	/// Sets the junk flag on the resolved item. The same exclusions apply as in UnjunkItem: quest
	/// items and the item equipped in the selected slot are skipped.
	/// </summary>
	private void JunkItem(){
		
		VInput.ResetInput();
		
		Item it = m_PCActionItem;
		
		if(!it){
			it = m_itemForDropDown;
			if(!it && GuiBackpack.Instance)
				it = GuiBackpack.Instance.GetSelectedItem();
		}
		
		if(it != null && GuiSlots.Instance && it.itemRarity != IItem.ItemRarity.QUEST){
			
			Item.Slot slotType = GuiSlots.Instance.lastSelectedItemSlot;
			Item slotEquipped = GuiSlots.GetEquippedItemBySlot(slotType);
			if(it == slotEquipped)
				return;

			GuiAudio.PlaySFX(GuiAudio.SFX.SFX_ITEM_TO_JUNK);

			if(GuiMain.Instance != null && GuiMain.Instance.inventory != null)
				GuiMain.Instance.inventory.topBar.RefreshNotificators();

			Game.player.JunkItem(it);
			
			FilterOptions filter = new FilterOptions();
			filter.slots = new List<Item.Slot>{slotType};
			Game.inventoryChange(filter);

			if(GameStats.playerAttributeChanged != null)
				GameStats.playerAttributeChanged();
		}
		
		JunkItemsContainter.Instance.PrintToConsole();
	}

	/// <summary>
	/// Drops the resolved item unless it is a quest item. The analytics event and the sound come
	/// first.
	/// </summary>
	private void DestroyButton(){
		
		VInput.ResetInput();
		
		Item it = m_PCActionItem;
		
		if(!it){
			it = m_itemForDropDown;
			if(!it && GuiBackpack.Instance)
				it = GuiBackpack.Instance.GetSelectedItem();
		}
		
		if(it != null && GuiSlots.Instance && it.itemRarity != IItem.ItemRarity.QUEST){
			
			GameAnalytics.OnItemDestroyed(it);

			GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_DESTROY_ITEM);

			Item.Slot slotType = GuiSlots.Instance.lastSelectedItemSlot;
			Item slotEquipped = GuiSlots.GetEquippedItemBySlot(slotType);
			
			// An item being worn is unequipped before it is dropped, and Compare is removed
			// because the slot is now empty.
			if(it == slotEquipped){
				Game.player.Unequip(slotEquipped, slotType, -1);
				InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.Compare);
				GuiMain.Instance.comparison.open = false;
			}
			
			if(GuiMain.Instance != null && GuiMain.Instance.inventory != null)
				GuiMain.Instance.inventory.topBar.RefreshNotificators();
			
			Game.player.Drop(it);
			
			FilterOptions filter = new FilterOptions();
			filter.slots = new List<Item.Slot>{slotType};
			Game.inventoryChange(filter);

			if(GameStats.playerAttributeChanged != null)
				GameStats.playerAttributeChanged();
		}
	}
	
	/// <summary>
	/// Called from the "usable only" toggle: on means visibleAll is false. It refreshes the list
	/// for the active mode and then always sends m_lastFilter through inventoryChange.
	/// </summary>
	public void SetVisibility(Toggle change){
		
		GuiBackpack.Instance.visibleAll = !change.isOn;
		
		if(GuiMain.Instance.runesEnabled){
			GuiMain.Instance.runes.VisibilityChanged();
			
		}else if(GuiMain.Instance.stashGiveEnabled){
			
			FilterOptions stash_give = new FilterOptions();
			stash_give.slots = new List<Item.Slot>{GuiSlots.Instance.lastSelectedItemSlot};
			stash_give.stash_give = true;
			GuiBackpack.Instance.Refresh(stash_give);
			
		}else if(GuiMain.Instance.stashTakeEnabled){
			
			FilterOptions stash_take = new FilterOptions();
			stash_take.slots = new List<Item.Slot>{GuiSlots.Instance.lastSelectedItemSlot};
			stash_take.stash_take = true;
			GuiBackpack.Instance.Refresh(stash_take);
			
		}else if(GuiMain.Instance.shopBuyEnabled){
			
			GuiPopUpManager.ShowPopUpEmpty();
			// Shop-buy mode rebuilds the list from the shop's stock instead of the player's
			// inventory.
			List<IItem> items = new List<IItem>();
			items.Clear();
			
			Shop shop = ShopsManager.Instance.GetShop(Instance.shopName);
			if(shop != null){
				Dictionary<IItem, int> shopItems = shop.items;
				
				foreach(KeyValuePair<IItem, int> pair in shopItems){
					
					if(pair.Key is Item){
						Item it = pair.Key as Item;
						
						// Runs for every item in stock, including items for other slots.
						it.RefreshRPGEffect();
						
						if(it.slotType == GuiSlots.Instance.lastSelectedItemSlot){
							
							// With "usable only" on, items the player can't equip are left out.
							// Gems are listed only while the gem slot is selected.
							if (!GuiBackpack.Instance.visibleAll && !Game.player.CanEquipItemType(it))
								continue;
							
							items.Add(it);
						}
					}else if(pair.Key is Gem){
						if(GuiSlots.Instance.lastSelectedItemSlot == Item.Slot.Gem)
							items.Add(pair.Key);
					}
				}
			}
			
			GuiBackpack.Instance.RefreshThisContainer(items);
			
			// Shop buttons are registered only when the rebuilt list has at least one element.
			if(GuiBackpack.Instance.ElementsCount > 0)
				GuiMain.Instance.shopBuy.RegisterShopButtons();
			
		}else if(GuiMain.Instance.shopSellEnabled){
			
			InventoryButtonsController.ChangeButton(GuiButton.ButtonAction.SetVisibility, GuiButton.ButtonAction.SetVisibility, null, false, Vector2.zero);
			
			FilterOptions shopSell = new FilterOptions();
			shopSell.slots = new List<Item.Slot>{GuiSlots.Instance.lastSelectedItemSlot};
			shopSell.merchantSell = true;
			GuiBackpack.Instance.Refresh(shopSell);
			
		}else if(m_lastFilter == null) {
			
			m_lastFilter = new FilterOptions();
			m_lastFilter.slots = new List<Item.Slot>{GuiSlots.Instance.lastSelectedItemSlot};
		}
		
		Game.inventoryChange?.Invoke(m_lastFilter);
		GuiMain.Instance.inventory.topBar.RefreshNotificators();
	}
	
	/// <summary>
	/// Button version of the toggle. It flips visibleAll, keeps the toggle in sync, refreshes the
	/// visibility button, and sends the last filter again.
	/// </summary>
	public void SetVisibility(){

		GuiBackpack.Instance.visibleAll = !GuiBackpack.Instance.visibleAll;

		if(showUsableValue)
			showUsableValue.isOn = !GuiBackpack.Instance.visibleAll;
		
		InventoryButtonsController.ChangeButton(GuiButton.ButtonAction.SetVisibility, GuiButton.ButtonAction.SetVisibility, null, false, Vector2.zero);
		
		Game.inventoryChange(m_lastFilter);
		GuiMain.Instance.inventory.topBar.RefreshNotificators();
	}

	/// <summary>
	/// Changes the toggle's active state only when it differs from the requested one.
	/// </summary>
	public void SetShowUsableActive(bool active){
		if(showUsableValue && showUsableValue.gameObject.activeSelf != active)
			showUsableValue.gameObject.SetActive(active);
	}

	/// <summary>
	/// Returns from the backpack list to the slots view. The remembered slot is selected again on
	/// the next update, matching RememberSelected in SubmitSlot.
	/// </summary>
	public void BackBackpackToSlotsButton(){
		
		VInput.ResetInput();
		
		if(GuiBackpack.Instance){
			GuiBackpack.Instance.OnElementClickedDelegate -= ItemClicked;
			GuiBackpack.Instance.gameObject.SetActive(false);
		}
		if(GuiSlots.Instance){
			GuiSlots.Instance.gameObject.SetActive(true);
			GuiSlots.Instance.SelectRememberedOnUpdate();
		}
		
		GuiPopUpManager.ShowPopUpEmpty();
		if(GuiMain.Instance != null && GuiMain.Instance.comparison != null)
			GuiMain.Instance.comparison.open = false;
		
		DropdownMenu.Close();
		
		InventoryButtonsController.UnregisterAllButon();
		InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SelectSlot, null, false, Vector2.zero);
		// Close goes to the shop's own close handler in shop-buy or shop-sell mode, and to
		// CloseInventory otherwise.
		if(GuiMain.Instance != null){
			if(GuiMain.Instance.shopBuyEnabled){
				InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Close, GuiMain.Instance.shopBuy.CloseShop, false, Vector2.zero);
			}else if(GuiMain.Instance.shopSellEnabled){
				InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Close, GuiMain.Instance.shopSell.CloseShop, false, Vector2.zero);
			}else{
				InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Close, CloseInventory, false, Vector2.zero);
			}
		}
		
		InventoryHintsController.UnregisterAllHints();
		InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.SelectSlot);
		InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Close);
		
		m_inSlot = false;
		
		// Leaving the backpack also drops any pending enchant back action, so BackPCButton will
		// not run it later.
		backArrowFromEnchant = null;
	}

	/// <summary>
	/// On keyboard and mouse the toggle is synced to visibleAll. On any other device the visibility
	/// button is refreshed instead.
	/// </summary>
	public void ChangeDevice(VInput.InputDevice newDevice){
		
		if(newDevice == VInput.InputDevice.KeyboardMouse && GuiBackpack.Instance){
			showUsableValue.isOn = !GuiBackpack.Instance.visibleAll;
		}else{
			InventoryButtonsController.ChangeButton(GuiButton.ButtonAction.SetVisibility, GuiButton.ButtonAction.SetVisibility, null, false, Vector2.zero);
		}
	}

	/// <summary>
	/// Goes through GuiMain, so closing the window and playing the close sound both need GuiMain.
	/// </summary>
	private void CloseInventory(){
		VInput.ResetInput();
		
		if(GuiMain.Instance != null){
			GuiMain.Instance.SetVisibleMainPanel(true);
			GuiMain.Instance.NotifyFullscreenMenu(false);
			GuiMain.Instance.SetInventoryWindowEnable(false);
			GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_CLOSE);
		}
	}
	
	/// <summary>
	/// Called when the player character changes. It leaves enchant mode and returns to the slots
	/// view when no slot was open. When a slot was open, it resubmits that slot, by slot type or by
	/// slot element depending on ignoreSelectItemSlot. Finally the first slot is selected on the
	/// next update.
	/// </summary>
	private void RefreshNewActor(){
		
		if(m_runesScroller && m_runesScroller.gameObject.activeSelf)
			BackEnchantToBackpackButton();
		
		if(!m_inSlot)
			BackBackpackToSlotsButton();
		
		if(GuiSlots.Instance){
			
			if(m_inSlot){
				if(GuiSlots.Instance.ignoreSelectItemSlot){
					SubmitSlot(GuiSlots.Instance.lastSelectedItemSlot);
				}else{
					SubmitSlot(GuiSlots.Instance.lastSelectedItem);
				}
			}
			
			GuiSlots.Instance.SelectFirstOnUpdate();
		}
	}

	/// <summary>
	/// Builds a seven-entry context menu for the selected backpack entry. Nothing is shown for
	/// quest items, an empty selection, or when there is no player.
	/// </summary>
	private void BackpackItemRightClick(){
		
		IItem ite = GuiBackpack.Instance.GetSelectedIItem();
		if(ite == null || ite.itemRarity == IItem.ItemRarity.QUEST || !Game.player)
			return;
		
		bool isGem = (ite is Gem);
		bool isEquipped = (isGem ? false : (ite as Item).equipped);
		bool isJunk = (isGem ? false : (ite as Item).junked);
		bool isQuest = (isGem ? false : (ite as Item).itemRarity == IItem.ItemRarity.QUEST);
		
		Item.Slot slotType = GuiSlots.Instance.lastSelectedItemSlot;
		Item slotEquipped = GuiSlots.GetEquippedItemBySlot(slotType);
		
		string equipText = GuiButton.GetTextByAction(GuiButton.ButtonAction.Equip);
		string unequipText = GuiButton.GetTextByAction(GuiButton.ButtonAction.Unequip2);
		string compareText = GuiButton.GetTextByAction(GuiButton.ButtonAction.Compare);
		string enchantText = GuiButton.GetTextByAction(GuiButton.ButtonAction.Enchant);
		string destroyText = GuiButton.GetTextByAction(GuiButton.ButtonAction.Drop);
		string junkText = GuiButton.GetTextByAction(GuiButton.ButtonAction.Junk);
		string unjunkText = GuiButton.GetTextByAction(GuiButton.ButtonAction.Unjunk);
		
		// Options that don't apply are set to null. Example: an unequipped, non-junk weapon, with
		// another weapon worn, no open comparison and no enchant possible, keeps equip, compare,
		// destroy and junk, while unequip, enchant and unjunk are null.
		if(isEquipped || Game.player.isDead || isGem)
			equipText = null;
		
		if(!isEquipped || Game.player.isDead || isGem)
			unequipText = null;
		
		if(m_isComparator || !slotEquipped || isGem)
			compareText = null;
		
		if(!CanEnchantItem(ite as Item) || isGem)
			enchantText = null;
		
		if(isGem)
			destroyText = null;
		
		if(isJunk || isEquipped || isGem || isQuest)
			junkText = null;
		
		if(!isJunk || isEquipped || isGem || isQuest)
			unjunkText = null;
		
		List<string> buttons = new List<string>{equipText, unequipText, compareText, enchantText, destroyText, junkText, unjunkText};
		
		// The switch maps each result to the entry at the same position in buttons. Clearing
		// m_itemForDropDown after the action lets the action methods target the menu item while
		// they run.
		bool success = DropdownMenu.Show(buttons, Input.mousePosition, delegate (int result) {
			switch(result){
				case 0: EquipButton(); break;
				case 1: UnequipButtonFromBackpack(); break;
				case 2: CompareItems(); break;
				case 3: EnchantItemButton(); break;
				case 4: DestroyButton(); break;
				case 5: JunkItem(); break;
				case 6: UnjunkItem(); break;
			}
			m_itemForDropDown = null;
		});

		// Set only after Show succeeds. A gem casts to null, so gem actions fall back to the
		// backpack selection.
		if(success)
            m_itemForDropDown = ite as Item;
	}
	
	/// <summary>
	/// Same item resolution as the other actions. CanEnchantItem in EnchantItem rejects a null
	/// result.
	/// </summary>
	private void EnchantItemButton(){
		
		Item it = m_PCActionItem;
		if(!it){
			it = m_itemForDropDown;
			if(!it && GuiBackpack.Instance)
				it = GuiBackpack.Instance.GetSelectedItem();
		}
		
		EnchantItem(it);
	}
	
	/// <summary>
	/// Enters enchant mode for item. The rune list is filled and scrolled to the top, handlers are
	/// attached with remove-then-add, the backpack is frozen in fake mode, the comparison is
	/// closed, and Back and AddEssance become the only buttons.
	/// </summary>
	private void EnchantItem(Item item){
		
		if(!CanEnchantItem(item))
			return;
		
		m_itemForEnchant = item;
		
		m_runesScroller.gameObject.SetActive(true);
		
		m_runesScroller.SetRunes(item);
		
		m_runesScroller.GoToTop(true);
		
		m_runesScroller.OnRowElementSelectedDelegate -= OnEssenceSelected;
		m_runesScroller.OnRowElementSelectedDelegate += OnEssenceSelected;
		
		m_runesScroller.OnRowElementClickedDelegate -= OnEssenceClicked;
		m_runesScroller.OnRowElementClickedDelegate += OnEssenceClicked;
		
		backArrowFromEnchant -= OnBackArrowFromEnchantClicked;
		backArrowFromEnchant += OnBackArrowFromEnchantClicked;
		
		if(GuiBackpack.Instance)
			GuiBackpack.Instance.SetFakeModeActive(true);
		
		if(GuiMain.Instance.comparison != null)
			GuiMain.Instance.comparison.open = false;
		
		m_isComparator = false;
		
		if(character)
			character.SetActive(false);
		
		if(attributes)
			attributes.SetActive (false);
		
		InventoryButtonsController.UnregisterAllButon();
		InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Back, BackEnchantToBackpackButton, false, Vector2.zero);
		InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.AddEssance, SubmitEssence, false, Vector2.zero);

		InventoryHintsController.UnregisterAllHints();
		InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.SelectItem);
		InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Back);
		
		// On the first enchant the tutorial state is set to 2 and the tutorial is shown. The rune
		// list stays in fake mode and the toggle stays disabled until the tutorial closes and
		// ActiveScroll runs. Later visits only delay scrolling.
		if(Script.quest.getQuestHelperState("tutorial_enchant") != 2){
			Script.quest.setQuestHelperState("tutorial_enchant", 2);
			TutorialManager.Show(TutorialMessageType.Enchant);
			TutorialMessage.tutorialCloseDelegate -= ActiveScroll;
			TutorialMessage.tutorialCloseDelegate += ActiveScroll;
			m_runesScroller.SetFakeModeActive(true);
			
			if(showUsableValue)
				showUsableValue.enabled = false;
		}else{
			m_runesScroller.MakeScrollDelay(ScrollTimer.ScrollThreshold.FirstThreshold);
		}
		
		// The attributes panel hidden above is shown again when GuiMain has an attribute object,
		// with the gold display on and the up display off.
		if(GuiMain.Instance != null && GuiMain.Instance.attribute != null){
			
			attributes.SetActive (true);
			
			if(GuiMain.Instance.attributeGold != null)
				GuiMain.Instance.attributeGold.SetActive (true);
			if(GuiMain.Instance.attributeUp != null)
				GuiMain.Instance.attributeUp.SetActive (false);
		}
	}

	private void OnBackArrowFromEnchantClicked(){
		BackEnchantToBackpackButton();
	}

	/// <summary>
	/// Subscribed to the tutorial close event in EnchantItem. It releases the rune list from fake
	/// mode and enables the toggle again.
	/// </summary>
	public void ActiveScroll(){
		m_runesScroller.SetFakeModeActive(false, true);
		if(showUsableValue)
			showUsableValue.enabled = true;
	}

	/// <summary>
	/// Returns false for a null item, an item whose rune list is full (for example 2 runes with
	/// RuneCount 2), a player with no runes, a missing rune list, or artefact and quest rarity.
	/// </summary>
	public bool CanEnchantItem(Item item){

		if(!item)
			return false;

		if(item.runes.Count >= item.RuneCount)
			return false;
		
		if(GameStats.GetRunesCount() <= 0)
			return false;
		
		if(!m_runesScroller)
			return false;
		
		if(item.itemRarity == IItem.ItemRarity.ARTEFACT)
			return false;
		
		if(item.itemRarity == IItem.ItemRarity.QUEST)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Blocked while a tutorial message is visible. It undoes EnchantItem: it unhooks the handlers,
	/// hides the runes, unfreezes the backpack, shows the character again and relights the camera.
	/// </summary>
	private void BackEnchantToBackpackButton(){
		if(TutorialMessage.visible)
			return;

		if(m_runesScroller == null)
			return;

		m_runesScroller.OnRowElementSelectedDelegate -= OnEssenceSelected;
		m_runesScroller.OnRowElementClickedDelegate -= OnEssenceClicked;
		
		m_runesScroller.gameObject.SetActive(false);
		
		if(GuiBackpack.Instance)
			GuiBackpack.Instance.SetFakeModeActive(false);
		
		if(character)
			character.SetActive(true);
		
		if(attributes)
			attributes.SetActive (true);
		
		InventoryCamera curInventoryCamera = Game.player.inventoryCamera.GetComponent<InventoryCamera>();
		if(curInventoryCamera){
			curInventoryCamera.InitializeLight();
		}
		
		// Restores the backpack buttons, then sends the last filter again so the list shows any
		// changes the enchant made.
		RegisterBackpackButtons();
		
		m_itemForEnchant = null;
		
		if(Game.inventoryChange != null)
			Game.inventoryChange(m_lastFilter);
		
		if(GuiMain.Instance != null && GuiMain.Instance.attribute != null){
			
			attributes.SetActive (true);
			
			if(GuiMain.Instance.attributeGold != null)
				GuiMain.Instance.attributeGold.SetActive (true);
			if(GuiMain.Instance.attributeUp != null)
				GuiMain.Instance.attributeUp.SetActive (true);
		}
	}
	
	/// <summary>
	/// Shows the card of the item being enchanted together with the highlighted rune, so the card
	/// can show both.
	/// </summary>
	private void OnEssenceSelected(RowElementInfo rowElementInfo){
		
		if(!(rowElementInfo.Holder.Content is Gem.AsElement))
			return;
		
		Gem.AsElement gemForCard = rowElementInfo.Holder.Content as Gem.AsElement;
		GuiPopUpManager.ShowPopUpItem(m_itemForEnchant, gemForCard.gem);
	}
	
	/// <summary>
	/// Only a left click on a rune row submits it.
	/// </summary>
	private void OnEssenceClicked(ClickedRowElementInfo rowElementInfo){
		
		if(rowElementInfo.ButtonPressed != PointerEventData.InputButton.Left)
			return;
		
		SubmitEssence();
	}
	
	/// <summary>
	/// The price factor grows with the runes already on the item: 0 runes gives 0.05, 1 gives 0.2,
	/// 2 gives 0.6, and 3 or more give 1.2. The price is rounded up, so priceGold 333 with no runes
	/// and multiplier 1 gives 16.65, which becomes 17.
	/// </summary>
	private void SubmitEssence(){
		
		double numA = 0;
		if(m_itemForEnchant.runes.Count == 0){
			numA = 0.05;
		}else if(m_itemForEnchant.runes.Count == 1){
			numA = 0.2;
		}else if(m_itemForEnchant.runes.Count == 2){
			numA = 0.6;
		}else{
			numA = 1.2;
		}

		double runeNumFinalPrice = System.Math.Ceiling(m_itemForEnchant.priceGold * numA * Game.dreamPlayer.enchantPriceMultiplier);
		uint seletedItemPriceGold = (uint)runeNumFinalPrice;

		// Without enough gold, a message box is shown and the process stops before any rune is
		// read.
		if(!GameStats.EnoughMaterial(seletedItemPriceGold)){
			MessageBox.Show(203900, MessageBox.Style.Ok, null);
			return;
		}

		if(!m_itemForEnchant || !m_runesScroller || !(m_runesScroller.SelectedRowElementHolderContent is Gem.AsElement))
			return;
		
		Gem rune = (m_runesScroller.SelectedRowElementHolderContent as Gem.AsElement).gem;
		
		if(rune){
			// A rune whose category is already on the item is refused with a message box.
			// Otherwise, while there is room, the player is asked to confirm the purchase.
			if(m_itemForEnchant.ContainsRuneCategory(rune.runeCategory)){
				MessageBox.Show(202832, MessageBox.Style.YesNo, null);
			}else{
				if(m_itemForEnchant.runes.Count < m_itemForEnchant.RuneCount){

					string textPurchase = Utils.Color(GFLanguageManager.GetTextValue(203720), ColorsConfig.GuiColors.PRIMARY) + "\n\n"
						+ Utils.Color(GFLanguageManager.GetTextValue(203722), ColorsConfig.GuiColors.PRIMARY) + "\n" + rune.itemName.text + "\n\n"
							+ string.Format(Utils.Color(GFLanguageManager.GetTextValue(203723), ColorsConfig.GuiColors.PRIMARY), Utils.Color(runeNumFinalPrice.ToString(), ColorsConfig.GuiColors.PRIMARY_ACCENT));

					MessageBox.Show(textPurchase, MessageBox.Style.YesNo, delegate(MessageBox.DialogResult result) {
						if(result){
							
							GuiAudio.PlaySFX(GuiAudio.SFX.SFX_ENCHANTMENT_PROCESS);

							// Change item and runes
							m_itemForEnchant.AddGem(rune.runeType);

							// Each enchant raises the item's rarity by one step.
							m_itemForEnchant.itemRarity = UtilsGui.GetNextItemRarity(m_itemForEnchant.itemRarity);

							// Decrement rune of player artefact
							GameStats.DecreaseRuneCount(rune.runeType);

							//Spend material (gold)
							GameStats.SpendMaterial(seletedItemPriceGold);
							
							// A soulstone also refreshes its display on the main panel.
							if(m_itemForEnchant && m_itemForEnchant.itemType == Item.ItemType.SOULSTONE && GuiMainPanel.Instance)
								GuiMainPanel.Instance.RefreshSouls(m_itemForEnchant);
							
							// Enchant mode ends when the player has no runes left or the item is
							// full. Otherwise the rune list is refilled for the changed item.
							if (GameStats.runes.Count <= 0 || m_itemForEnchant.runes.Count >= m_itemForEnchant.RuneCount) {
								BackEnchantToBackpackButton();
							} else {
								m_runesScroller.SetRunes(m_itemForEnchant);
							}
							
							GuiPopUpManager.ShowPopUpItem(m_itemForEnchant, rune);

							GuiBackpack.Instance.RefreshAllElements();
						}
					});
				}
			}
		}
	}
	
	/// <summary>
	/// Shared show and hide for the slots view. In both cases it hides the backpack and leaves an
	/// open enchant list, restoring the character and the camera light.
	/// </summary>
	protected void SetInventory(bool enable){
		
		if (GuiBackpack.Instance != null)
			GuiBackpack.Instance.gameObject.SetActive (false);

		if(m_runesScroller && m_runesScroller.gameObject.activeSelf){
			m_runesScroller.gameObject.SetActive(false);
			
			if(character)
				character.SetActive(true);
			
			InventoryCamera curInventoryCamera = Game.player.inventoryCamera.GetComponent<InventoryCamera>();
			if(curInventoryCamera){
				curInventoryCamera.InitializeLight();
			}
		}
		
		backgroundBack.SetActive (enable);
		topBar.gameObject.SetActive (enable);
		
		// Enabling connects the slot callbacks to SubmitSlot and SelectSlot. Disabling clears them
		// and closes the comparison, so the hidden slots no longer call into this screen.
		if(enable){
			if(GuiSlots.Instance){
				GuiSlots.Instance.gameObject.SetActive(true);
				GuiSlots.Instance.SetEquippedVisible(true);
				GuiSlots.Instance.OnSubmitSlot = SubmitSlot;
				GuiSlots.Instance.OnSelectSlot = SelectSlot;
				GuiSlots.Instance.SelectFirstOnUpdate();
			}
			
			if (descriptionRefresh != null)
				descriptionRefresh();
			
			topBar.Selected(GuiInventoryTopBar.SelectedType.Inventory);
            
		}else{
			if(GuiMain.Instance != null && GuiMain.Instance.comparison != null)
				GuiMain.Instance.comparison.open = false;
			
			if(GuiSlots.Instance){
				
				GuiSlots.Instance.gameObject.SetActive(false);
				GuiSlots.Instance.OnSubmitSlot = null;
				GuiSlots.Instance.OnSelectSlot = null;
			}
		}
		
		// Always hides the item card, in both directions.
		GuiPopUpManager.HidePopUp();
	}
	
	/// <summary>
	/// Runs on each backpack selection and adjusts the buttons for the selected item. A worn item
	/// adds Compare and swaps Equip for Unequip2; any other item swaps them back.
	/// </summary>
	private void OnSelectElement(ElementInfo elementInfo){
		
		if(elementInfo.Holder.Content is Item){
			
			Item it = elementInfo.Holder.Content as Item;
			
			bool isEquipped = it.equipped;
			bool isJunk = it.junked;
			bool isQuest = (it.itemRarity == IItem.ItemRarity.QUEST);
			
			if(isEquipped)
				InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Compare, CompareItems, false, Vector2.zero);
			
			if(isEquipped)
				InventoryButtonsController.ChangeButton(GuiButton.ButtonAction.Equip, GuiButton.ButtonAction.Unequip2, UnequipButtonFromBackpack, false, Vector2.zero);
			
			if(!isEquipped)
				InventoryButtonsController.ChangeButton(GuiButton.ButtonAction.Unequip2, GuiButton.ButtonAction.Equip, EquipButton, false, Vector2.zero);
			
			// Unjunk is offered only for junked items, and Junk only for non-junked ones. Equipped
			// and quest items get neither, and the option that doesn't apply is unregistered.
			if (!isEquipped && !isQuest && isJunk)
				InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Unjunk, UnjunkItem, false, Vector2.zero);
			else
				InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.Unjunk);
			
			if (!isEquipped && !isQuest && !isJunk)
				InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Junk, JunkItem, false, Vector2.zero);
			else
				InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.Junk);
      
			// Enchant is registered or removed depending on CanEnchantItem, so the button follows
			// the rune count and rarity.
			if(CanEnchantItem(it))
				InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Enchant, EnchantItemButton, false, Vector2.zero);
			else
				InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.Enchant);
		}
		
		// Gem entries only show their card and leave the buttons unchanged.
		if(elementInfo.Holder.Content is Gem.AsElement){
			GuiPopUpManager.ShowPopUpGem((elementInfo.Holder.Content as Gem.AsElement).gem);
		}
	}
	
	/// <summary>
	/// The setter acts only on a change of the object's own active flag. Closing also clears the
	/// EventSystem selection so no hidden control stays focused.
	/// </summary>
	public bool open{
		set{
			if(gameObject.activeSelf != value){
				gameObject.SetActive(value);
				
				if(!value)
					EventSystem.current.SetSelectedGameObject(null);
			}
		}
		
		get{
			return gameObject.activeSelf;
		}
	}

	public delegate void DescriptionRefreshDelegate();
	[HideInInspector]
	public delegate void BackArrowFromEnchantDelegate();
}
