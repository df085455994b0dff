/*
 * Drives the shop's buy screen: a slot grid first, then a list of the current shop's items for the
 * chosen slot, then purchase dialogs. OnEnable shows the grid and hooks the grid's select and
 * submit callbacks. SubmitSlot records the slot in m_slot, swaps the grid for the backpack list
 * and routes list clicks to BuyItem or the right-click menu. BuyItem checks inventory space, price
 * and free charges, then uses message boxes to reach BuyItemMerchant. BuyItemMerchant pays, hands
 * over the item, rebuilds the list and returns to the grid once the list is empty. OnDisable
 * removes the event hooks and hides what OnEnable showed.
 */
using static ColorsConfig;
using UnityEngine;
using System.Collections.Generic;
using Gui.Scroll;
using System;
using UnityEngine.EventSystems;

public class GuiShopBuy : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. OnEnable and OnDisable do their setup and teardown only when this is true, but
	/// the open sound in OnEnable plays either way.
	/// </summary>
	private bool m_isAwake;
	public GameObject backgroundBack;
	[HideInInspector]
	public Camera renderCameraShop;
	public GuiInventoryTopBar topBar;
	public GameObject attributes;
	/// <summary>
	/// The item being bought, set in BuyItem and read later by the message box callbacks and by
	/// BuyItemMerchant.
	/// </summary>
	private IItem m_buyItem;
	/// <summary>
	/// The slot chosen in SubmitSlot. SetBackpackItems lists only shop entries for this slot.
	/// </summary>
	private Item.Slot m_slot;
	private List<IItem>m_actualShopList = new List<IItem>();
	/// <summary>
	/// True while the item list for a slot is shown and false on the slot grid. PlayerChanged uses
	/// it to pick which view to rebuild.
	/// </summary>
	private bool m_inSlot;
	/// <summary>
	/// The setter calls SetActive only when the state changes, and that call is what runs OnEnable
	/// or OnDisable.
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
				gameObject.SetActive(value);
		}
	}
	public bool buyback { get; set; }
	/// <summary>
	/// The item under an open right-click menu. BuyItem uses it before the backpack selection, and
	/// the menu callback clears it.
	/// </summary>
	private IItem m_itemForDropDown;
	
	private void Awake()
	{
		m_isAwake = true;
	}
	
	private void Update()
	{
		// Either inventory switch button moves to the sell screen. Which button was pressed
		// decides the side of the rumble and which top-bar flasher lights up.
		if (VInput.InventorySwitchLeft.WasPressed || VInput.InventorySwitchRight.WasPressed)
		{
			GuiMain.Instance.SetShopSellEnable(true);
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
			if (GuiMain.Instance != null && GuiMain.Instance.inventory != null && GuiMain.Instance.comparison != null && GuiMain.Instance.comparison.attributes != null)
				GuiMain.Instance.comparison.attributes.SetActive(false);

			// These subscriptions are removed in OnDisable, so each open of the screen keeps a
			// single handler.
			Game.playerChangedNoParam += PlayerChanged;
			VInput.onInputDeviceChanged += ChangeDevice;

			if (GuiSlots.Instance != null)
			{
				GuiSlots.Instance.gameObject.SetActive(true);
				GuiSlots.Instance.SetEquippedVisible(false);
				// Routes the grid's highlight to a slot popup and its submit to the item list.
				GuiSlots.Instance.OnSubmitSlot = SubmitSlot;
				GuiSlots.Instance.OnSelectSlot = SelectSlot;
				GuiSlots.Instance.SelectFirstOnUpdate();
			}

			backgroundBack.SetActive(true);
			topBar.gameObject.SetActive(true);
			attributes.SetActive(true);

			if (GuiBackpack.Instance != null)
				GuiBackpack.Instance.gameObject.SetActive(false);

			topBar.Selected(GuiInventoryTopBar.SelectedType.ShopBuy);

			// The slot grid's button and hint set. BackToSlots registers the same buttons.
			InventoryButtonsController.UnregisterAllButon();
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SelectSlot);
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Close, CloseShop);

			InventoryHintsController.UnregisterAllHints();
			InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.SelectSlot);
			InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Close);

			if (ShopsManager.Instance != null)
			{
				// Picks the merchant's camera by shop name. With no last opened shop the switch
				// value is null and no case matches.
				switch (ShopsManager.Instance.lastOpenedShop?.name)
				{
					case "wanion":
						FindCameraTalk("merch_wanion");
						break;
					case "morphew":
						FindCameraTalk("ch1_ht_morphew");
						break;
					case "rabbath":
						FindCameraTalk("merch_rabbath");
						break;
					case "tesset":
						FindCameraTalk("merch_tesset");
						break;
					case "akram":
						FindCameraTalk("merch_akram");
						break;
					case "fayruz":
						FindCameraTalk("merch_fayruz");
						break;
					case "wisp_lvl1":
					case "wisp_lvl2":
					case "wisp_lvl3":
					case "wisp_lvl4":
					case "wisp_lvl5":
					case "wisp_lvl6":
						FindCameraTalk("wisp");
						break;
					case "saleen":
						FindCameraTalk("ch2_o_saleen");
						break;
					case "langdak":
						FindCameraTalk("ch3_dur_langdak");
						break;
					case "arashad_kya":
						FindCameraTalk("ch4_ht_arashad");
						break;
					case "bok_sutler":
						// FindCameraTalk sets renderCameraShop to null when the actor exists
						// without a camera. In that case the second actor name is tried.
						FindCameraTalk("ch5_sutler");
						if (renderCameraShop == null)
							FindCameraTalk("ch5_bok");
						break;
					case "bok_sutler_ch6":
						FindCameraTalk("ch5_sutler");
						if (renderCameraShop == null)
							FindCameraTalk("ch5_bok");
						break;
				}
			}

			if (GuiMain.Instance != null && GuiMain.Instance.inventory != null)
			{
				GuiMain.Instance.inventory.topBar.FakeHideInventoryNotificators(true);
			}

			Game.Instance.ChangeCursor(Game.CursorType.CursorNormal);
			m_inSlot = false;

			if (GuiBackpack.Instance != null && GuiMain.Instance != null && GuiMain.Instance.inventory != null)
			{
				// The usable-only toggle shows the inverse of the backpack's show-all flag.
				GuiMain.Instance.inventory.showUsableValue.isOn = !GuiBackpack.Instance.visibleAll;
			}

			// The environment light stays off while the shop is open. OnDisable turns it back on.
			if (Game.player != null)
				Game.player.environmentLightActive = false;

			if(GuiInventory.Instance != null && GuiInventory.Instance.inventoryCapacity != null)
			{
				GuiInventory.Instance.inventoryCapacity.SetActive(true);
				if(GameStats.playerAttributeChanged != null)
				{
					GameStats.playerAttributeChanged();
				}
			}
		}
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_OPEN);
	}
	
	private void OnDisable()
	{
		if (m_isAwake)
		{
			Game.playerChangedNoParam -= PlayerChanged;
			VInput.onInputDeviceChanged -= ChangeDevice;

			if (GuiSlots.Instance != null)
			{
				GuiSlots.Instance.gameObject.SetActive(false);
				GuiSlots.Instance.OnSubmitSlot = null;
				GuiSlots.Instance.OnSelectSlot = null;
			}

			backgroundBack.SetActive(false);
			topBar.gameObject.SetActive(false);
			attributes.SetActive(false);
			m_actualShopList.Clear();

			if (GuiBackpack.Instance != null)
			{
				GuiBackpack.Instance.gameObject.SetActive(false);
				// SubmitSlot subscribes ItemClicked, so the handler is removed here in case the
				// screen closes while the list is showing.
				GuiBackpack.Instance.OnElementClickedDelegate -= ItemClicked;
			}
			
			GuiPopUpManager.HidePopUp();
			DropdownMenu.Close();

			// Unity's object bool check, so a destroyed camera is skipped as well.
			if (renderCameraShop)
			{
				renderCameraShop.enabled = false;
				renderCameraShop = null;
			}

			InventoryButtonsController.UnregisterAllButon();
			InventoryHintsController.UnregisterAllHints();

			if (GuiMain.Instance != null && GuiMain.Instance.inventory != null)
			{
				GuiMain.Instance.inventory.topBar.FakeHideInventoryNotificators(false);
			}

			if (Game.player != null)
				Game.player.environmentLightActive = true;

			if(GuiInventory.Instance != null && GuiInventory.Instance.inventoryCapacity != null)
			{
				GuiInventory.Instance.inventoryCapacity.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Rebuilds the list from the shop named by GuiInventory. An Item is kept when its slotType
	/// equals m_slot and, with show-all off, the player can equip it or it has quest rarity. A Gem
	/// is kept only when m_slot is Gem. For example, with a helmet and a gem on sale and m_slot
	/// Gem, only the gem is listed. The dictionary's int values are not read here.
	/// </summary>
	private void SetBackpackItems()
	{
		GuiPopUpManager.ShowPopUpEmpty();
		m_actualShopList.Clear();

		Shop shop = ShopsManager.Instance.GetShop(GuiInventory.Instance.shopName);
		if (shop != null)
		{
			Dictionary<IItem, int> items = shop.items;
			foreach (KeyValuePair<IItem, int> keyValuePair in items)
			{
				if (keyValuePair.Key is Item)
				{
					Item t = keyValuePair.Key as Item;
					// Runs on every Item, including those the slot filter then skips.
					t.RefreshRPGEffect();
					if (t.slotType == m_slot)
					{
						if (!GuiBackpack.Instance.visibleAll && !Game.player.CanEquipItemType(t) && t.itemRarity != IItem.ItemRarity.QUEST)
							continue;

						m_actualShopList.Add(t);
					}
				}
				else if (keyValuePair.Key is Gem && m_slot == Item.Slot.Gem)
				{
					m_actualShopList.Add(keyValuePair.Key);
				}
			}
		}

		GuiBackpack.Instance.RefreshThisContainer(m_actualShopList);
	}

	/// <summary>
	/// Left click buys and right click opens the menu. Other buttons do nothing.
	/// </summary>
	private void ItemClicked(ClickedElementInfo elementInfo)
	{
		switch (elementInfo.ButtonPressed)
		{
			case PointerEventData.InputButton.Left:
				BuyItem();
				break;
			case PointerEventData.InputButton.Right:
				ItemRightClick();
				break;
		}
	}

    public void ChangeDevice(VInput.InputDevice newDevice)
    {
		// Keyboard and mouse sync the usable-only toggle. Any other device, or missing instances,
		// refreshes the SetVisibility button instead.
		if(newDevice == VInput.InputDevice.KeyboardMouse && GuiBackpack.Instance != null && GuiMain.Instance.inventory != null)
		{
			GuiMain.Instance.inventory.showUsableValue.isOn = !GuiBackpack.Instance.visibleAll;
		}
		else
		{
			InventoryButtonsController.ChangeButton(GuiButton.ButtonAction.SetVisibility, GuiButton.ButtonAction.SetVisibility);
		}
    }

	private void BuyItem()
	{
		VInput.ResetInput();

		// The right-clicked item takes priority over the backpack selection, so buying from the
		// menu acts on the item the menu was opened for.
		IItem item = m_itemForDropDown;

		if (!item && GuiBackpack.Instance != null)
		{
			item = GuiBackpack.Instance.GetSelectedIItem();
		}

		if (GuiBackpack.Instance != null && item != null)
		{
			m_buyItem = item;

			// A full inventory stops the purchase before any price check, gems included.
			if(Game.player.inventoryIsFull)
			{
				MessageBox.Show(202814, MessageBox.Style.Ok);
				return;
			}

			// Prices are rounded up, so 12.2 costs 13 materials. BuyItemMerchant rounds the same
			// way, so the amount checked matches the amount spent.
			int materials = (int)Math.Ceiling(ShopsManager.Instance.lastOpenedShop.GetBuyPrice(m_buyItem));
			// Affordable only when both the material cost and the item's parts are covered.
			bool reputation = GameStats.EnoughMaterial((uint)materials) && GameStats.EnoughItemParts(m_buyItem.itemParts);
			uint freeShopCharges = ShopsManager.Instance.GetFreeShopCharges(GuiInventory.Instance.shopName);

			// When the shop has a free charge, it is offered first whether or not the player can
			// pay. Declining it leads to the paid confirmation if affordable, and otherwise to
			// message 200801. Without a charge, an unaffordable item goes straight to 200801.
			if (reputation == true)
			{
				if (freeShopCharges > 0)
				{
					MessageBox.Show(string.Format(GFLanguageManager.GetTextValue(18851), Utils.Color(m_buyItem.itemName.text, GuiColors.PRIMARY_ACCENT)), MessageBox.Style.YesNo, (MessageBox.DialogResult result) =>
					{
						if (result)
						{
							BuyItemMerchant(true);
							if(GameStats.playerAttributeChanged != null)
							{
								GameStats.playerAttributeChanged();
							}
						}
						else
						{
							ShowBuyMerchantMessage();
						}
					});
				}
				else
				{
					ShowBuyMerchantMessage();
				}
			}
			else
			{
				if (freeShopCharges > 0)
				{
					MessageBox.Show(string.Format(GFLanguageManager.GetTextValue(18851), Utils.Color(m_buyItem.itemName.text, GuiColors.PRIMARY_ACCENT)), MessageBox.Style.YesNo, (MessageBox.DialogResult result) =>
					{
						if (result)
						{
							BuyItemMerchant(true);
							if (GameStats.playerAttributeChanged != null)
							{
								GameStats.playerAttributeChanged();
							}
						}
						else
						{
							MessageBox.Show(200801, MessageBox.Style.Ok);
						}
					});
				}
				else
				{
					MessageBox.Show(200801, MessageBox.Style.Ok);
				}
			}
		}
	}

	/// <summary>
	/// Builds a Buy and Compare menu. Compare is nulled when comparison is already on, when nothing
	/// is equipped in the last selected slot, or when the item is a gem. Choice 0 buys and choice 1
	/// compares. The item is stored only if the menu actually showed, and the callback clears it
	/// after acting.
	/// </summary>
	private void ItemRightClick()
	{
		IItem item = GuiBackpack.Instance ? GuiBackpack.Instance.GetSelectedItem() : null;
		bool dropDownMenu = item is Gem;
		Item.Slot itemSlot = GuiSlots.Instance.lastSelectedItemSlot;
		Item item1 = GuiSlots.GetEquippedItemBySlot(itemSlot);
		string TextBuy = GuiButton.GetTextByAction(GuiButton.ButtonAction.Buy);
		string TextCompare = GuiButton.GetTextByAction(GuiButton.ButtonAction.Compare);
		if (GuiMain.Instance == null || GuiMain.Instance.comparisonEnabled || item1 == null || dropDownMenu)
			TextCompare = null;
		List<string> options = new List<string> { TextBuy, TextCompare };

		bool menuShown = DropdownMenu.Show(options, Input.mousePosition, (int result) =>
		{
			switch (result)
			{
				case 0:
					BuyItem();
					break;
				case 1:
					CompareItems();
					break;
			}
			m_itemForDropDown = null;
		});
		if (menuShown)
			m_itemForDropDown = item;
	}

	/// <summary>
	/// Leaves the item list: closes comparison, hides the backpack and unhooks its click handler,
	/// then shows the grid again with its remembered selection and restores the grid's buttons.
	/// </summary>
	private void BackToSlots()
	{
		VInput.ResetInput();

		if (GuiMain.Instance != null && GuiMain.Instance.comparison != null && GuiMain.Instance.comparisonEnabled)
			GuiMain.Instance.comparison.open = false;

		GuiPopUpManager.ShowPopUpEmpty();

		DropdownMenu.Close();

		if (GuiBackpack.Instance != null)
		{
			GuiBackpack.Instance.gameObject.SetActive(false);
			GuiBackpack.Instance.OnElementClickedDelegate -= ItemClicked;
		}

		if (GuiSlots.Instance != null)
		{
			GuiSlots.Instance.gameObject.SetActive(true);
			GuiSlots.Instance.SelectRememberedOnUpdate();
		}

		InventoryButtonsController.UnregisterAllButon();
		InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SelectSlot);
		InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Close, CloseShop);

		InventoryHintsController.UnregisterAllHints();
		InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.SelectSlot);

		m_inSlot = false;
	}

	private void SelectSlot(GuiItem item)
	{
		if(GuiSlots.Instance != null)
			GuiPopUpManager.ShowPopUpSlotDefault(item.itemSlot, GuiSlots.Instance.lastSelectedItem.foregroundImage.sprite);
	}

	/// <summary>
	/// m_slot must be set before SetBackpackItems filters on it. The selection is remembered so
	/// BackToSlots can restore it.
	/// </summary>
	private void SubmitSlot(GuiItem item)
	{
		VInput.ResetInput();
		m_slot = item.itemSlot;

		if (GuiBackpack.Instance == null)
		{
			return;
		}

		if (GuiSlots.Instance != null)
		{
			GuiSlots.Instance.RememberSelected();
			GuiSlots.Instance.gameObject.SetActive(false);
		}

		GuiBackpack.Instance.gameObject.SetActive(true);
		// Removing before adding keeps a single handler when this runs again, as PlayerChanged
		// does.
		GuiBackpack.Instance.OnElementClickedDelegate -= ItemClicked;
		GuiBackpack.Instance.OnElementClickedDelegate += ItemClicked;

		SetBackpackItems();

		// Runs after the list is rebuilt so its ElementsCount check is current. The two hints
		// below are added after it because it clears all hints.
		RegisterShopButtons();

		InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseRightClick, 202853);
		InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.Buy);

		m_inSlot = true;

		if (GuiMain.Instance != null && GuiMain.Instance.inventory != null && GuiMain.Instance.inventory.slotName != null)
		{
			string slotName = GuiMain.Instance.inventory.GetSlotName();
			// An empty slot name hides the label instead of showing blank text.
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

		// When comparison is already on, it is closed and reopened for the new slot.
		if (GuiMain.Instance != null && GuiMain.Instance.comparisonEnabled)
		{
			GuiMain.Instance.comparison.equipped.text = GFLanguageManager.GetTextValue(202843).ToUpper();
			GuiMain.Instance.comparison.open = false;
			CompareItems();
		}
	}

	private void CompareItems()
	{
		if (GuiMain.Instance != null && GuiMain.Instance.inventory != null)
			GuiMain.Instance.inventory.CompareItems();
	}

	public void CloseShop()
	{
		VInput.ResetInput();

		GuiMain.Instance.SetShopBuyEnable(false);

		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_CLOSE);

		if (GuiMain.Instance != null)
		{
			GuiMain.Instance.SetVisibleMainPanel(true);
			GuiMain.Instance.NotifyFullscreenMenu(false);
		}
	}

	/// <summary>
	/// Paid confirmation. After a purchase that empties the list, an open comparison is closed.
	/// </summary>
	private void ShowBuyMerchantMessage()
	{
		MessageBox.Show(string.Format(GFLanguageManager.GetTextValue(2135), Utils.Color(m_buyItem.itemName.text, GuiColors.PRIMARY_ACCENT)), MessageBox.Style.YesNo, result =>
		{
			if (result)
			{
				BuyItemMerchant();
				if (GuiBackpack.Instance != null && GuiBackpack.Instance.ElementsCount == 0 && GuiMain.Instance.comparisonEnabled)
					GuiMain.Instance.comparison.open = false;
			}
		});
	}

	/// <summary>
	/// Items are bought as an Instantiate copy of the shop entry with a new guid, the new-game-plus
	/// flag and the serializable name. Its drop rarity is QUEST if the entry has parts and UNIQUE
	/// otherwise. Only the copy's parts are cleared, so payment below still reads the entry's
	/// parts. Gems are not copied; one rune is added instead.
	/// </summary>
	private void BuyItemMerchant(bool freeItem = false)
	{
		bool isGem = m_buyItem is Gem;
		Item item = null;
		if (!isGem)
		{
			item = Instantiate(m_buyItem as Item);
			item.guid = Game.GetSpawnedItemGuid();
			item.itemIsGamePlus = GameStats.isGamePlus;
			if (item != null)
			{
				item.RefreshRPGEffect();
				item.name = item.serializableName;
			}

			if (item.itemParts.Count > 0)
				item.dropRarity = IItem.DropRarity.QUEST;
			else
				item.dropRarity = IItem.DropRarity.UNIQUE;

			item.itemParts.Clear();
			item.InitializeSeed();
			item.InitializeCategory();
			// Seed and category are initialized first, then the seed is set to -1.
			item.seed = -1;
			Game.player.Take(item, true, false);
		}

		if (!freeItem)
		{
			int materials = (int)Math.Ceiling(ShopsManager.Instance.lastOpenedShop.GetBuyPrice(m_buyItem));
			GameStats.SpendMaterial((uint)materials, 0, 0, 0, 0, m_buyItem.itemParts);
		}
		else
		{
			// A free purchase spends one of this shop's charges instead of materials.
			ShopsManager.Instance.SpendFreeShopItemCharge(GuiInventory.Instance.shopName);
		}
		
		// Runs before the list rebuild below, so the rebuilt list is built after the shop has
		// recorded the purchase.
		ShopsManager.Instance.BuyItemFromShop(ShopsManager.Instance.GetShop(GuiInventory.Instance.shopName), m_buyItem);

		if (isGem)
		{
			// The shop entry's gem count drops by one but never below 1: a count of 3 becomes 2,
			// and 1 stays 1.
			if (m_buyItem.count > 1)
				m_buyItem.count--;
			GameStats.AddRune(m_buyItem as Gem, 1);
		}

		if (item != null && Game.Instance.mapScript != null)
		{
			Game.Instance.mapScript.OnCraftItem(item.name);
		}

		SetBackpackItems();

		// Nothing left to buy in this slot, so the screen goes back to the grid.
		if (GuiBackpack.Instance.ElementsCount < 1)
			BackToSlots();

		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_SHOP_BUY);

		GameAnalytics.OnItemBought(m_buyItem);
	}

	/// <summary>
	/// Looks up the actor by name and takes the first Camera in its children, inactive ones
	/// included. The camera is enabled, aimed at the shared render texture, and its InventoryCamera
	/// light is initialized if present. A missing actor leaves renderCameraShop unchanged.
	/// </summary>
	private void FindCameraTalk(string name)
	{
		Actor actor = Game.Instance.GetActor(name);
		if (actor)
		{
			renderCameraShop = actor.gameObject.GetComponentInChildren<Camera>(true);
			if (renderCameraShop)
			{
				renderCameraShop.enabled = true;
				renderCameraShop.targetTexture = GuiMain.Instance.characterCameraControl.renderTexture;

				InventoryCamera invCam = renderCameraShop.GetComponent<InventoryCamera>();
				if (invCam)
				{
					invCam.InitializeLight();
				}
			}
		}
	}

	/// <summary>
	/// Flips show-all and rebuilds the list. Shop buttons are re-registered only while comparison
	/// is off.
	/// </summary>
	private void ChangeItemVisibility()
	{
		GuiBackpack.Instance.visibleAll = !GuiBackpack.Instance.visibleAll;
		InventoryButtonsController.ChangeButton(GuiButton.ButtonAction.SetVisibility, GuiButton.ButtonAction.SetVisibility);
		SetBackpackItems();

		if (GuiMain.Instance != null && !GuiMain.Instance.comparisonEnabled) 
			RegisterShopButtons();
	}

	/// <summary>
	/// The equip filter depends on the player. On the grid, BackToSlots resets the view; in list
	/// mode, resubmitting the last slot rebuilds the list for the new player.
	/// </summary>
	private void PlayerChanged()
	{
		if (!m_inSlot)
		{
			BackToSlots();
		}

		if (GuiSlots.Instance != null)
		{
			if (m_inSlot)
			{
				SubmitSlot(GuiSlots.Instance.lastSelectedItem);
			}
			GuiSlots.Instance.SelectFirstOnUpdate();
		}
	}

	/// <summary>
	/// Back and SetVisibility are always registered. Buy is added only when the list is non-empty,
	/// and Compare only when something is equipped in the last selected slot. Clears all hints and
	/// adds only Esc, so callers add the rest afterwards.
	/// </summary>
	public void RegisterShopButtons()
	{
		InventoryButtonsController.UnregisterAllButon();
		InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Back, BackToSlots);
		InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SetVisibility, ChangeItemVisibility);

		InventoryHintsController.UnregisterAllHints();
		InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Back);

		if (GuiBackpack.Instance != null && GuiBackpack.Instance.ElementsCount > 0)
		{
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Buy, BuyItem);
			Item.Slot itemSlot = GuiSlots.Instance.lastSelectedItemSlot;
			Item item1 = GuiSlots.GetEquippedItemBySlot(itemSlot);
			if (item1 != null)
			{
				InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Compare, CompareItems);
			}
		}
	}

	/// <summary>
	/// Uses the same slot matching as SetBackpackItems without the equip filter and returns on the
	/// first match. A shop selling only gems gives true for Gem and false for every other slot.
	/// </summary>
	public bool CheckItemExistenceBySlot(Item.Slot slot)
	{
		Shop shop = ShopsManager.Instance.GetShop(GuiInventory.Instance.shopName);
		if (shop != null)
		{
			Dictionary<IItem, int> items = shop.items;
			foreach (KeyValuePair<IItem, int> keyValuePair in items)
			{
				if (keyValuePair.Key is Item)
				{
					if ((keyValuePair.Key as Item).slotType == slot)
					{
						return true;
					}
				}
				else if (keyValuePair.Key is Gem && slot == Item.Slot.Gem)
				{
					return true;
				}
			}
		}

		return false;
	}
}
