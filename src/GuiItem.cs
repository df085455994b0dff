/*
 * Draws one cell of a scroll list for an item in an inventory, equipment slot, shop or stash,
 * using the item and the current GUI mode in GuiMain. When the scroller gives the cell new content
 * it calls OnSet. OnSet runs Reset, which clears the visuals, updates slot opacity and the lock
 * icon and hides the PC buttons. It then calls SetItem, which fills the icon, rarity background,
 * count, equipped marker, runes, stat arrows, required level, price and name. OnSelect and
 * OnDeselect switch the background and text sprites, open the popup, clear the unseen-item
 * notificator and show the mouse-and-keyboard action buttons. A counter fed by those buttons'
 * hover callbacks keeps ClickEventsBlocked set while the pointer is over any button.
 */
using System.Collections.Generic;
using UnityEngine;
using Gui.Scroll;
using UnityEngine.UI;

/// <summary>
/// GuiItem class represent single element
/// in GuiScroller panel in Popup or inventory.
/// </summary>
public class GuiItem : AScrollerElement
{
	#region Attributes

	[HeaderAttribute("GuiItem")]
	public Image icon;
	public Image ramik;
	public Sprite defaultIcon;
	public Text itemName;
	public Text itemInfo;
	public GameObject itemInfoBack;
	public GameObject itemQuestMarker;
	public GameObject notificator;
	public RectTransform notificatorRect;
	public Text itemEquippedText;
	/// <summary>
	/// When true, SetItem writes the name in its rarity colour and may show the junk or lock info
	/// icon.
	/// </summary>
	public bool visibleName;
	public int index;
	public Vector3 defaultIconScale = new Vector3(1.0f, 1.0f, 1.0f);
	public Vector3 selectedIconScale = new Vector3(1.0f, 1.0f, 1.0f);

	/// <summary>
	/// Sprite that HidePopup and UpdateIconState put back; for slot cells SetItem and
	/// UpdateIconState overwrite it.
	/// </summary>
	public Sprite defaultBackgroundSprite;
	public Sprite selectedBackgroundSprite;
	public Image background;

	public Image foregroundImage;
	public Image backIcon;
	/// <summary>
	/// True for equipment-slot cells: they keep their notificator, fade when empty and may show
	/// lockIcon.
	/// </summary>
	public bool isSlot;

	/// <summary>
	/// Slot-cell backgrounds: SetItem uses the no-item pair, and UpdateIconState uses the
	/// item-present pair.
	/// </summary>
	public Sprite noItemPresent, itemPresent;
	public Sprite noItemPresentSelected, itemPresentSelected;

	public Sprite emptyRune, fullRune;
	public Sprite emptyRuneSelected, fullRuneSelected;
	public GameObject runes;
	/// <summary>
	/// Rune images in order; loops skip indexes past Count, so an item with more runes than images
	/// shows only the first ones.
	/// </summary>
	public List<Image> rune = new List<Image>();
	public GuiFlasher flasher;
	public Material nonUsable;
	public GameObject lockIcon;

	public Text priceText;
	public bool visiblePopUp = true;
	public bool visibleImage = true;

	public Image textBackground;
	public Sprite defaultTextBackground;
	public Sprite selectedTextBackground;

	public Image iconRarityBackground;

	public Image itemAttackImage;
	public Image itemArmorImage;
	public Image itemHealthImage;

	public Sprite itemAttackDefault;
	public Sprite itemAttackBetter;
	public Sprite itemAttackWorse;

	public Sprite itemArmorDefault;
	public Sprite itemArmorBetter;
	public Sprite itemArmorWorse;

	public Sprite itemHealthDefault;
	public Sprite itemHealthBetter;
	public Sprite itemHealthWorse;

	public GameObject itemInfoIco;
	public Image itemInfoIcoImage;
	public RectTransform itemInfoIcoRect;
	public Sprite newItemImage;
	public Sprite lockItemImage;
	public Sprite junkItemImage;

	/// <summary>
	/// Slot this cell stands for; it drives the existence checks, the lock icon and whether the
	/// foreground hides when equipped.
	/// </summary>
	public Item.Slot itemSlot;
	public GuiAnimatedText equippedAnimation;
	public bool itemIsStash;
	public GameObject equippedGraphics;

	[SerializeField] private Text m_requiredLevelText;

	[HeaderAttribute("PC actions")]
	[SerializeField] private GuiItemPCAction m_pcActionDrop;
	[SerializeField] private GuiItemPCAction m_pcActionEnchant;
	[SerializeField] private GuiItemPCAction m_pcActionCompare;
	[SerializeField] private GuiItemPCAction m_pcActionEquip;
	[SerializeField] private GuiItemPCAction m_pcActionUnequip;
	[SerializeField] private GuiItemPCAction m_pcActionCharacter;
	[SerializeField] private GuiItemPCAction m_pcActionJunk;
	[SerializeField] private GuiItemPCAction m_pcActionUnjunk;

	/// <summary>
	/// Created on the first SetItem and reused after that; it stays null until then, which
	/// OnFakeSelect and OnFakeDeselect check.
	/// </summary>
	private IItemElement m_itemElement;
	private float m_lastClickTime;
	private float m_catchTime = 0.25f;
	/// <summary>
	/// Alpha for slot backgrounds and foregrounds when the slot holds no item.
	/// </summary>
	private readonly float m_emptySlotOpacity = 0.08f;
	private bool m_pcActions_selected;
	/// <summary>
	/// Number of PC action buttons the pointer is over right now; it is read through
	/// m_clickEventsBlocked.
	/// </summary>
	private int m_clickEventsBlockedCount = 0;

	#endregion //Attributes

	#region MonoBehavior functions

	/// <summary>
	/// PCActionInit runs once here, after base Awake, to attach the button callbacks.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		this.PCActionInit();
	}

	#endregion //MonoBehavior functions

	#region Proceeure functions
	/// <summary>
	/// Hides the lock, then shows it only for a slot cell whose slot is not in the player's usable
	/// slots. Soulstone, Gem and Inventory slots never lock. In shop-buy or stash-take mode, or
	/// with no player, the lock stays hidden.
	/// </summary>
	public void RefreshLockIcon()
	{
		if (lockIcon) {
			lockIcon.SetActive(false);
		}

		if (GuiMain.Instance) {
			if (GuiMain.Instance.shopBuyEnabled || GuiMain.Instance.stashTakeEnabled) {
				return;
			}
		}

		if (Game.player && isSlot && !Game.player.usableItemSlot.Contains(itemSlot) && itemSlot != Item.Slot.Soulstone && itemSlot != Item.Slot.Gem && itemSlot != Item.Slot.Inventory) {
			if (lockIcon)
				lockIcon.SetActive(true);
		}
	}
	/// <summary>
	/// Selected look plus the popup. For Item content the rune images are first all set to
	/// empty-selected and then the first runes.Count are filled. For example, 4 images and 2 runes
	/// give images 0–1 full and 2–3 empty.
	/// </summary>
	private void ShowPopup()
	{
		if (background)
		{
			background.sprite   =   this.selectedBackgroundSprite;
			background.material = GuiResources.Instance.material_AlphaPremultiply;
			background.SetNativeSize();
		}

		if (textBackground)
		{
			textBackground.sprite = this.selectedTextBackground;
		}

		if (itemName)
		{
			itemName.color = ColorsConfig.GuiColors.PRIMARY_ACCENT;
		}

		if (GuiMain.Instance && GuiMain.Instance.runesEnabled)
		{
			Item item   =   this.m_itemElement != null ? this.m_itemElement.item as Item : null;

			if ((item != null) && GuiMain.Instance.runesEnabled)
			{
				foreach (Image image in this.rune)
				{
					image.sprite = emptyRuneSelected;
				}

				for (int i  = 0; i < item.runes.Count; ++i)
				{
					if(this.rune.Count > i)
						this.rune[i].sprite = this.fullRuneSelected;
				}
			}
		}



		// An Item or a Gem opens its own popup, another item type opens none, and a cell with no
		// item opens the empty popup.
		if (this.m_itemElement != null && m_itemElement.item)
		{
			IItem itemAsIItem	=	this.m_itemElement.item;
			if (visiblePopUp && itemAsIItem is Item)
			{
				Item target = itemAsIItem as Item;
				GuiPopUpManager.ShowPopUpItem(target);
			}

			if (visiblePopUp && itemAsIItem is Gem)
			{
				GuiPopUpManager.ShowPopUpGem(itemAsIItem as Gem);
			}
		}
		else
		{
			GuiPopUpManager.ShowPopUpEmpty();
		}
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);
		// Slot cells also ask the inventory category bar to highlight them.
		if (isSlot && GuiInventory.Instance.categories)
		{
			GuiInventory.Instance.categories.Highlight(this);
		}
	}

	/// <summary>
	/// Undoes ShowPopup's look: default sprites, default material, normal name colour and
	/// unselected rune sprites. It does not close the popup itself.
	/// </summary>
	private void HidePopup()
	{
		if (background)
		{
			this.background.sprite   =   this.defaultBackgroundSprite;
			background.material	=	null;
			background.SetNativeSize();
		}

		if (textBackground)
		{
			textBackground.sprite = this.defaultTextBackground;
		}

		if (itemName)
		{
			itemName.color = ColorsConfig.GuiColors.PRIMARY;
		}


		if (GuiMain.Instance && GuiMain.Instance.runesEnabled)
		{
			Item item   =   this.m_itemElement != null ? this.m_itemElement.item as Item : null;

			if ((item != null) && GuiMain.Instance.runesEnabled)
			{
				foreach (Image image in this.rune)
				{
					image.sprite = emptyRune;
				}

				for (int i  = 0; i < item.runes.Count; ++i)
				{
					if(this.rune.Count > i)
						this.rune[i].sprite = this.fullRune;
				}
			}
		}


	}

	/// <summary>
	/// Used from outside for slot cells; it does the same as OnSelect's visuals but shows no PC
	/// buttons and keeps the click-block counter.
	/// </summary>
	public void SlotSelected()
	{
		this.ShowPopup();
		this.UpdateSelector(true);
	}

	public void SlotDeselected()
	{
		this.HidePopup();
		this.UpdateSelector(false);
	}

	public void Set(IItem item, int itemCount = 0)
	{
		this.SetItem( item, itemCount);
	}

	/// <summary>
	/// Selecting makes the background fully opaque. Deselecting keeps it opaque only if the slot
	/// holds an item, and otherwise sets m_emptySlotOpacity. Whether an item is there comes from
	/// the shop-buy list, the stash-take list or the player's equipment, depending on the mode.
	/// </summary>
	public void UpdateSelector(bool select)
	{
		if (select)
		{
			if (background)
			{
				background.color = new Color(background.color.r, background.color.g, background.color.b, 1.0f);
			}
		}
		else
		{
			bool checkExitence	=	false;

			if (GuiMain.Instance && GuiMain.Instance.shopBuyEnabled)
			{
				checkExitence = GuiMain.Instance.shopBuy.CheckItemExistenceBySlot(itemSlot);
			}
			else if (GuiMain.Instance && GuiMain.Instance.stashTakeEnabled)
			{
				checkExitence = GuiMain.Instance.stashTake.CheckItemExistenceBySlot(itemSlot);
			}
			else
			{
				checkExitence = this.CheckItemExistenceBySlot();
			}

			if(checkExitence)
			{				
				if (background)
				{
					background.color = new Color(background.color.r, background.color.g, background.color.b, 1.0f);
				}
			}
			else
			{
				if(background)
					background.color = new Color(background.color.r, background.color.g, background.color.b, this.m_emptySlotOpacity);
			}
		}
	}

	private void SetImageObjectsOffset(Vector2 notificatorOffset)
	{
		notificatorRect.anchoredPosition	=	notificatorOffset;
	}

	/// <summary>
	/// Acts only in the plain inventory, on non-slot cells. The first deselect of an unseen Item
	/// hides its badge, decrements the shared counter for that slot type and rarity, and marks it
	/// seen. Later deselects therefore never decrement again.
	/// </summary>
	private void HideItemNotificator()
	{
		if (GuiMain.Instance && this.m_itemElement != null && (!GuiMain.Instance.shopBuyEnabled && !GuiMain.Instance.shopSellEnabled && !GuiMain.Instance.stashGiveEnabled && !GuiMain.Instance.stashTakeEnabled && !this.isSlot))
		{
			bool forceNotificators	=	false;

			if(this.m_itemElement.item is Item)
			{
				Item item	=	this.m_itemElement.item as Item;


				if(!item.isSeen)
				{
					this.notificator.SetActive(false);
					GuiMain.Instance.notificatorItemCounter.Decrement(item.slotType, item.itemRarity, out forceNotificators);
				}

				item.isSeen	=	true;
			}
			else if (this.notificator.activeSelf)
			{
				this.notificator.SetActive(false);
			}

			// When the counter reports forceNotificators, the last-used marker is hidden and the
			// top bar's notificators are rebuilt.
			if(forceNotificators && GuiInventory.Instance.lastUsed)
			{
				GuiInventory.Instance.lastUsed.SetActive(false);
				GuiMain.Instance.inventory.topBar.RefreshNotificators();
			}
		}	
	}


	/// <summary>
	/// Main fill step. It first hides every widget that depends on the item and stores the item in
	/// m_itemElement, then branches on Item versus any other IItem. The shared price, icon and name
	/// steps come last.
	/// </summary>
	private void SetItem(IItem item, int itemCount = 0)
	{
		if (background)
		{
			background.gameObject.SetActive(true);
		}

		if(itemQuestMarker)
		{
			itemQuestMarker.SetActive(false);
		}

		if (this.m_itemElement == null)
			this.m_itemElement = new IItemElement(item, itemCount);
		else
		{
			this.m_itemElement.item = item;
			this.m_itemElement.itemCount = itemCount;
		}

		if (this.runes)
			this.runes.SetActive(false);

		if (this.itemInfo)
			this.itemInfo.text = string.Empty;

		if (this.itemInfoBack)
			this.itemInfoBack.SetActive(false);

		if (this.itemEquippedText)
			this.itemEquippedText.gameObject.SetActive(false);

		if (this.equippedGraphics)
			this.equippedGraphics.SetActive(false);

		if (this.itemInfoIco)
			this.itemInfoIco.SetActive(false);

		IItem itemAsIItem	=	this.m_itemElement.item;
		if (itemAsIItem is Item)
		{
			Item target = itemAsIItem as Item;
			// A non-slot cell shows its badge only for an unseen item, with both notificator
			// options on and no shop or stash mode open.
			if (!isSlot)
			{
				this.notificator.SetActive(false);
				if (!target.isSeen && GameplayOptions.Instance.notificatorIconsEnabled && GameplayOptions.Instance.detailedItemNotificatorEnabled && !GuiMain.Instance.shopBuyEnabled && !GuiMain.Instance.shopSellEnabled && !GuiMain.Instance.stashGiveEnabled && !GuiMain.Instance.stashTakeEnabled)
				{
					this.notificator.SetActive(true);
				}
			}
			else
			{
				background.sprite = this.noItemPresent;
				this.defaultBackgroundSprite = this.noItemPresent;
				this.selectedBackgroundSprite = this.noItemPresentSelected;
			}

			if (this.iconRarityBackground != null)
			{
				this.iconRarityBackground.sprite = UtilsGui.GetItemRarityBackground(target.itemRarity);
			}

			if (this.itemAttackImage)
			{
				this.itemAttackImage.sprite	=	this.itemAttackDefault;
			}

			if (this.itemArmorImage)
			{
				this.itemArmorImage.sprite = this.itemArmorDefault;
			}

			if (this.itemHealthImage)
			{
				this.itemHealthImage.sprite = this.itemHealthDefault;
			}


			// In rune mode the stat images show defaultIcon instead of arrows. The first RuneCount
			// rune images are shown and the first runes.Count are filled. For example, RuneCount
			// 3, one rune and 5 images give images 0–2 visible, 0 full, 1–2 empty, and 3–4 hidden.
			bool runesIsEnabled =   GuiMain.Instance && GuiMain.Instance.runesEnabled;

			if (runes && runesIsEnabled)
			{
				if (this.itemAttackImage)
				{
					this.itemAttackImage.sprite	=	this.defaultIcon;
				}

				if (this.itemArmorImage)
				{
					this.itemArmorImage.sprite = this.defaultIcon;
				}

				if (this.itemHealthImage)
				{
					this.itemHealthImage.sprite = this.defaultIcon;
				}

				this.runes.SetActive(true);

				foreach (Image image in this.rune)
				{
					image.sprite = emptyRune;
					image.enabled = false;
				}

				for (int i  = 0; i < target.RuneCount; ++i)
				{
					if(this.rune.Count > i)
						this.rune[i].enabled = true;
				}

				for (int i = 0; i < target.runes.Count; ++i)
				{
					if(this.rune.Count > i)
						this.rune[i].sprite = this.fullRune;
				}
			}

			if (target.stackable)
			{
				if (this.itemInfoBack)
				{
					this.itemInfoBack.SetActive(true);
				}

				if (this.itemInfo)
				{
					this.itemInfo.text = target.count.ToString();
				}
			}

			// Equipped items show text key 2287 and the equipped graphics, and hide the foreground
			// unless the slot is Inventory. equipAnimated is set on the item, so the animation and
			// flash play only once for each item.
			if (target.equipped)
			{
				if (this.itemEquippedText)
				{
					this.itemEquippedText.text = GFLanguageManager.GetTextValue(2287);
					this.itemEquippedText.gameObject.SetActive(true);
				}

				if(itemSlot != Item.Slot.Inventory)
				{
					this.foregroundImage.gameObject.SetActive(false);
				}

				if (!target.equipAnimated && equippedAnimation && this.flasher)
				{
					target.equipAnimated = true;
					this.equippedAnimation.BeginAnimation();
					this.flasher.Flash();
				}
				
				if(this.equippedGraphics)
				{
					this.equippedGraphics.SetActive(true);
				}
			}
			
			// Slot last picked in GuiSlots, or Inventory when GuiSlots is absent.
			Item.Slot   currentSlot	=	GuiSlots.Instance ? GuiSlots.Instance.lastSelectedItemSlot : Item.Slot.Inventory;
			
            // An item that fails CanUseItemType gets the nonUsable material and blank stat images;
            // quest items are exempt from the material but also get blank stats.
            icon.material = (Utils.CanUseItemType(target, Utils.PlayableCharacters.None) || (item.itemRarity == IItem.ItemRarity.QUEST)) ? null : this.nonUsable;

            if (item.itemRarity == IItem.ItemRarity.QUEST || !Utils.CanUseItemType(target, Utils.PlayableCharacters.None))
            {
                this.itemAttackImage.sprite = GuiResources.Instance.emptySprite;
                this.itemArmorImage.sprite = GuiResources.Instance.emptySprite;
                this.itemHealthImage.sprite = GuiResources.Instance.emptySprite;
            }
            else if (currentSlot != Item.Slot.Inventory && currentSlot != Item.Slot.Hands)
			{
				// Only for items with no itemParts, outside rune mode and in non-slot cells.
				if (item.itemParts.Count < 1 && !(runesIsEnabled) && !(isSlot))
				{
					// Baseline ratings, each rounded up to a whole number.
					int currentAttack	=	Mathf.CeilToInt((float)Game.player.attackRatingOriginal);
					int currentDefence	=	Mathf.CeilToInt((float)Game.player.defenceRatingOriginal);
					int currentSurvival	=	Mathf.CeilToInt((float)Game.player.survivabilityOriginal);

					// The item's slot is swapped to the selected slot while the stats are worked
					// out for it alone, then put back. Leaving it swapped would change where the
					// item counts as equipped.
					Item.Slot   currentSlotItem;
					currentSlotItem  =   target.eqiuppedSlot;
					target.eqiuppedSlot  =   GuiSlots.Instance.lastSelectedItemSlot;

					Game.player.CalculateStatsForItems(new HashSet<Item>() { target }, new List<Item.Slot>() { GuiSlots.Instance.lastSelectedItemSlot }, true);

					int attack =   Mathf.CeilToInt((float)Game.player.GetAttackRatingFor(target));
					int defence =   Mathf.CeilToInt((float)Game.player.defenceRating);
					int survival =   Mathf.CeilToInt((float)Game.player.GetSurvivabilityFor(target));

					target.eqiuppedSlot  =   currentSlotItem;

					// Worse if lower, Better if higher, Default if equal after rounding up. For
					// example, 41.2 and 41.9 both become 42, which shows Default.
					if (itemAttackImage)
					{
						if (attack < currentAttack)
						{
							this.itemAttackImage.sprite = this.itemAttackWorse;
						}
						else if (attack > currentAttack)
						{
							this.itemAttackImage.sprite = this.itemAttackBetter;
						}
						else if (attack == currentAttack)
						{
							this.itemAttackImage.sprite = this.itemAttackDefault;
						}
					}

					if (itemArmorImage)
					{
						if (defence < currentDefence)
						{
							this.itemArmorImage.sprite = this.itemArmorWorse;
						}
						else if (defence > currentDefence)
						{
							this.itemArmorImage.sprite = this.itemArmorBetter;
						}
						else if (defence == currentDefence)
						{
							this.itemArmorImage.sprite = this.itemArmorDefault;
						}
					}

					if (itemHealthImage)
					{
						if (survival < currentSurvival)
						{
							this.itemHealthImage.sprite = this.itemHealthWorse;
						}
						else if (survival > currentSurvival)
						{
							this.itemHealthImage.sprite = this.itemHealthBetter;
						}
						else if (survival == currentSurvival)
						{
							this.itemHealthImage.sprite = this.itemHealthDefault;
						}
					}
					
					
				}
			}

		    // Shows text key 203916 followed by the required level, in LOCKED colour when it is
		    // above the player's level; quest items show nothing.
		    if (this.m_requiredLevelText)
		    {
                if(item.itemRarity != IItem.ItemRarity.QUEST)
                {
                    this.m_requiredLevelText.text = GFLanguageManager.GetText(203916) + " " + target.requiredLvl;
                    this.m_requiredLevelText.color = (Game.player && target.requiredLvl > Game.player.level) ? ColorsConfig.GuiColors.LOCKED : ColorsConfig.GuiColors.PRIMARY_ACCENT;
                }
                else
                {
                    this.m_requiredLevelText.text = string.Empty;
                }
		        
		    }
		}
		else
		{
			// Content that is not an Item gets the NONE rarity background and plain stat icons.
			if (this.iconRarityBackground != null)
			{
				this.iconRarityBackground.sprite = UtilsGui.GetItemRarityBackground(IItem.ItemRarity.NONE);
			}

			if (this.itemAttackImage)
			{
				this.itemAttackImage.sprite = this.defaultIcon;
			}

			if (this.itemArmorImage)
			{
				this.itemArmorImage.sprite = this.defaultIcon;
			}

			if (this.itemHealthImage)
			{
				this.itemHealthImage.sprite = this.defaultIcon;
			}

			if (itemInfo && this.m_itemElement.item is Power)
			{
				if(itemInfoBack)
				{
				    itemInfoBack.SetActive(true);
				}

				int   quantity        =   0;

				if (quantity == 0)
				{
					itemInfoBack.SetActive(false);
				}

				itemInfo.text = quantity.ToString();
			}

			// A gem count shows only when it is above 1.
			if (itemInfo && itemCount > 1 && this.m_itemElement.item is Gem)
			{
				if (itemInfoBack)
				{
					itemInfoBack.SetActive(true);
				}

				itemInfo.text = itemCount.ToString();
			}
			
			if (!isSlot)
			{
				notificator.SetActive(false);
			}

		    if (this.m_requiredLevelText)
		    {
		        this.m_requiredLevelText.text = string.Empty;
            }
		}

		// Price starts hidden. It shows while a shop buy or sell window is open, but not for quest
		// items in sell mode. Prices are rounded up, and a buy price above the player's gold turns
		// LOCKED.
		if (priceText)
		{
			priceText.gameObject.SetActive(false);
			priceText.color	=	ColorsConfig.GuiColors.PRIMARY_ACCENT;

			if (GuiMain.Instance.shopBuy.open ||GuiMain.Instance.shopSell.open)
			{
				if (!GuiMain.Instance.shopSellEnabled || item.itemRarity != IItem.ItemRarity.QUEST)
				{
					priceText.gameObject.SetActive(true);

					if (ShopsManager.Instance.lastOpenedShop != null)
					{
						if (GuiMain.Instance.shopBuy.open)
						{
							this.priceText.text = Mathf.CeilToInt(ShopsManager.Instance.lastOpenedShop.GetBuyPrice(itemAsIItem)).ToString();

							if(ShopsManager.Instance.lastOpenedShop.GetBuyPrice(itemAsIItem) > GameStats.gold)
							{
								this.priceText.color	=	ColorsConfig.GuiColors.LOCKED;
							}
						}
						else
						{
							this.priceText.text = Mathf.CeilToInt(ShopsManager.Instance.lastOpenedShop.GetSellPrice(itemAsIItem)).ToString();
						}
					}
				}
			}
		}

		// A null item logs an error and keeps the current sprite; after Reset that is defaultIcon.
		if (visibleImage)
		{
			if (this.m_itemElement.item)
			{
				SetTexture(this.m_itemElement.item.icon);
			}
			else
			{
				Debug.LogError("Null Iitem m_item in " + name + " while setting texture !");
			}
		}


		// Merchant resources add their count to the name. A junked Item shows the junk icon;
		// otherwise an Item whose required level is above the player's shows the lock icon.
		if (visibleName && itemName != null)
		{
			itemName.text = Utils.Color(item.itemName.text, Utils.Colors.GetColors(item.itemRarity));
			if (item is ItemResource)
			{
				ItemResource target = item as ItemResource;
				if (target.isMerchantResour)
				{
					itemName.text += " " + target.count.ToString();
				}
			}
			if (item is Item)
			{
				if ((item as Item).junked)
				{
					this.itemInfoIcoImage.sprite = this.junkItemImage;
					if(this.itemInfoIco)
					{
						this.itemInfoIco.SetActive(true);
					}
				}
				else if ((item as Item).requiredLvl > Game.player.level)
				{
					this.itemInfoIcoImage.sprite = this.lockItemImage;
					if(this.itemInfoIco)
					{
						this.itemInfoIco.SetActive(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Null before the first SetItem and again after ResetThis clears the item.
	/// </summary>
	public IItem GetItem()
	{
		return this.m_itemElement == null ? null : this.m_itemElement.item;
	}

	public int GetCount()
	{
		return this.m_itemElement == null ? 0 : this.m_itemElement.itemCount;
	}

	/// <summary>
	/// Acts on slot cells only. Both branches pick the item-present sprites and differ only in
	/// alpha: 1 when the slot holds an item, m_emptySlotOpacity otherwise. The default sprite is
	/// then applied with the default material.
	/// </summary>
	public virtual void UpdateIconState()
	{
		if (this.isSlot)
		{
			bool itemExisten	=	false;
			if (GuiMain.Instance && GuiMain.Instance.shopBuyEnabled)
			{
				itemExisten = GuiMain.Instance.shopBuy.CheckItemExistenceBySlot(itemSlot);
			}
			else if (GuiMain.Instance && GuiMain.Instance.stashTakeEnabled)
			{
				itemExisten = GuiMain.Instance.stashTake.CheckItemExistenceBySlot(itemSlot);
			}
			else
			{
				itemExisten = CheckItemExistenceBySlot();
			}

			if (itemExisten)
			{
				this.defaultBackgroundSprite = itemPresent;
				this.selectedBackgroundSprite = itemPresentSelected;
				this.foregroundImage.color = new Color(this.foregroundImage.color.r, this.foregroundImage.color.g, this.foregroundImage.color.b, 1.0f);

				if (background)
				{
					background.color = new Color(background.color.r, background.color.g, background.color.b, 1.0f);
				}
			}
			else
			{
				this.defaultBackgroundSprite = itemPresent;
				this.selectedBackgroundSprite = itemPresentSelected;
				this.foregroundImage.color = new Color(this.foregroundImage.color.r, this.foregroundImage.color.g, this.foregroundImage.color.b, this.m_emptySlotOpacity);

				if (background)
				{
					background.color = new Color(background.color.r, background.color.g, background.color.b, this.m_emptySlotOpacity);
				}
			}

			if (background)
			{
				this.background.sprite   =   this.defaultBackgroundSprite;
				background.material	=	null;
				background.SetNativeSize();
			}
		}		
	}

	/// <summary>
	/// With dual wield on, the off-hand uses its own check; every other case checks by slot type.
	/// Game.player must exist.
	/// </summary>
	private bool CheckItemExistenceBySlot()
	{
		if (Game.player.isDualWield && this.itemSlot == Item.Slot.Offhand)
		{
			return Game.player.CheckItemInOffHandDualWield();
		}
		else
		{
			return Game.player.CheckItemBySlotType(this.itemSlot);
		}
	}

	/// <summary>
	/// Same as Reset but leaves the background visible, since ResetThis hides it.
	/// </summary>
	public void ResetSlot()
	{
		this.Reset();

		if (background)
		{
			background.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Brings the cell back to empty: default sprites and texts, everything optional hidden, and no
	/// item. itemCount is kept. The equipped text gets key 8027 while hidden.
	/// </summary>
	private void ResetThis()
	{
		if(background)
			background.gameObject.SetActive(false);

		if (icon)
		{
			icon.material = null;
		}
		
		if(textBackground)	
			textBackground.sprite =	defaultTextBackground;
		
		if (itemQuestMarker)
		{
			itemQuestMarker.SetActive(false);
		}
		
		if(itemAttackImage)
		{
			itemAttackImage.sprite	=	defaultIcon;
		}
		
		if(itemArmorImage)
		{
			itemArmorImage.sprite	=	defaultIcon; 
		}
		
		if(itemHealthImage)
		{
			itemHealthImage.sprite	=	defaultIcon;
		}

		if (this.m_itemElement != null)
		{
			this.m_itemElement.item = null;
		}

		SetTexture(defaultIcon);

		if (foregroundImage)
		{
			foregroundImage.gameObject.SetActive(true);
		}
		if (itemName != null)
		{
			itemName.text = string.Empty;
			itemName.color = ColorsConfig.GuiColors.PRIMARY;
		}

		if (this.iconRarityBackground != null)
		{
			this.iconRarityBackground.sprite = UtilsGui.GetItemRarityBackground(IItem.ItemRarity.NONE);
		}

		if (this.itemInfo)
			this.itemInfo.text = string.Empty;

		if (this.itemInfoBack)
			this.itemInfoBack.SetActive(false);

		if (this.itemEquippedText)
		{
			this.itemEquippedText.text = GFLanguageManager.GetTextValue(8027);
			this.itemEquippedText.gameObject.SetActive(false);
		}

		if (this.equippedGraphics)
			this.equippedGraphics.SetActive(false);

		if (this.itemInfoIco)
			this.itemInfoIco.SetActive(false);

		if(runes)
			runes.SetActive(false);

		if (priceText)
			this.priceText.gameObject.SetActive(false);

		if (notificator && !this.isSlot)
			this.notificator.SetActive(false);
	}

	private void SetTexture(Sprite image)
	{
		icon.sprite = image;
	}


	#endregion //Proceeure functions

	#region PC Actions

	/// <summary>
	/// Hides all eight buttons first, so each refresh starts from nothing. Buttons come back
	/// through PCActionsRefresh only when asked and when the last input device was keyboard and
	/// mouse.
	/// </summary>
	private void PCActionsSetVisible(bool visible)
	{

		visible = visible && VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse;

		if (m_pcActionEnchant)
		{
			m_pcActionEnchant.SetActive(false);
		}
			
		if (m_pcActionDrop)
		{
			m_pcActionDrop.SetActive(false);
		}

		if (m_pcActionCompare)
		{
			m_pcActionCompare.SetActive(false);
		}
			
		if (m_pcActionEquip)
		{
			m_pcActionEquip.SetActive(false);
		}

		if (m_pcActionUnequip)
		{
			m_pcActionUnequip.SetActive(false);
		}
			
		if (m_pcActionCharacter)
		{
			m_pcActionCharacter.SetActive(false);
		}
			
		if (m_pcActionJunk)
		{
			m_pcActionJunk.SetActive(false);
		}
			
		if (m_pcActionUnjunk)
		{
			m_pcActionUnjunk.SetActive(false);
		}

		if (visible)
		{
			PCActionsRefresh();
		}
		
	}

	/// <summary>
	/// Shows the buttons that fit the item and mode. It returns with all buttons hidden when
	/// GuiMain is missing, the cell is empty, the item is a quest item or rune mode is on.
	/// </summary>
	private void PCActionsRefresh()
	{
		if (!GuiMain.Instance)
		{
			return;
		}

		IItem itemAsIItem = this.GetItem();

		if (!itemAsIItem)
		{
			return;
		}

		if (itemAsIItem.itemRarity == IItem.ItemRarity.QUEST || GuiMain.Instance.runesEnabled)
		{
			return;
		}

		bool isGem =   !(itemAsIItem is Item);
		// Anything that is not an Item, such as a Gem or a Power, is treated like a Gem here.
		bool isEquippedSlot = !isGem && (itemAsIItem as Item).equipped;

		// Compare shows when GuiSlots' last selected slot has an equipped item and the comparison
		// window is closed.
		Item.Slot slotType = GuiSlots.Instance.lastSelectedItemSlot;
		Item itemEquipped = GuiSlots.GetEquippedItemBySlot(slotType);

		if (itemEquipped && !GuiMain.Instance.comparisonEnabled)
		{
			m_pcActionCompare.SetActive(true);
		}

		// With the comparison window open and its character panel hidden, the Character button
		// shows. Its tooltip is 200040 by default, 203574 for Stash_remove and 203573 for
		// Shop_buy. With the character panel showing, Compare appears instead.
		if (GuiMain.Instance.comparisonEnabled)
		{
			if (!GuiMain.Instance.comparison.character.activeSelf)
			{
                int toolTip = 200040;

			    switch (GuiMain.Instance.comparison.fromScreen)
			    {
                    case GuiComparisonWindow.From.Stash_remove:
                    toolTip = 203574;
                    break;
                    case GuiComparisonWindow.From.Stash_insert:
                    toolTip = 200040;
                    break;
                    case GuiComparisonWindow.From.Shop_sell:
                        toolTip = 200040;
                    break;
                    case GuiComparisonWindow.From.Shop_buy:
                        toolTip = 203573;
                    break;
			    }

                this.m_pcActionCharacter.SetCustomTooltipKey(toolTip);
                m_pcActionCharacter.SetActive(true);
			}
			else
			{
				m_pcActionCompare.SetActive(true);
			}
		}
		
		//Item
		if (GuiMain.Instance.inventoryEnabled && !isGem)
		{
		    m_pcActionDrop.SetActive(true);

            if (GuiMain.Instance.inventory.CanEnchantItem(itemAsIItem as Item))
            {
                m_pcActionEnchant.SetActive(true);
            }

			if (!Game.player.isDead)
			{
				if (isEquippedSlot)
				{
					m_pcActionUnequip.SetActive(true);
				}
				else
				{
					m_pcActionEquip.SetActive(true);

					if ((itemAsIItem as Item).junked)
					{
						m_pcActionUnjunk.SetActive(true);
					}
					else
					{
						m_pcActionJunk.SetActive(true);
					}
				}	
			}	
		}

		// In the sell screen a living player gets only the Junk or Unjunk toggle.
		if (GuiMain.Instance.shopSellEnabled && !isGem)
		{
			if (!Game.player.isDead)
			{
			    if ((itemAsIItem as Item).junked)
			    {
			        m_pcActionUnjunk.SetActive(true);
			    }
			    else
			    {
			        m_pcActionJunk.SetActive(true);
			    }
			}	
		}
	}

	/// <summary>
	/// Each number is both the tooltip index and the action id passed to inventory.PCAction.
	/// Compare, Character, Junk and Unjunk rebuild the buttons after a click, because their result
	/// changes which buttons apply.
	/// </summary>
	private void PCActionInit()
	{
		this.InvPCAction(m_pcActionDrop, 0);
		this.InvPCAction(m_pcActionEnchant, 1);
		this.InvPCAction(m_pcActionCompare, 2, true);
		this.InvPCAction(m_pcActionEquip, 3);
        this.InvPCAction(m_pcActionUnequip, 4);
		this.InvPCAction(m_pcActionCharacter, 5, true);
		this.InvPCAction(m_pcActionJunk, 6, true);
		this.InvPCAction(m_pcActionUnjunk, 7, true);
	}

	/// <summary>
	/// A button not assigned in the Inspector is skipped. A click sends the current item and value
	/// to the inventory; hovering feeds the block counter.
	/// </summary>
	private void InvPCAction(GuiItemPCAction pcAction, int value, bool refreshOnClick = false)
	{
		if (!pcAction)
		{
			return;
		}

		pcAction.SetTooltipIndex(value);

		pcAction.OnClick(() =>
		{
			if (GuiMain.Instance && GuiMain.Instance.inventory)
			{
				GuiMain.Instance.inventory.PCAction(this.GetItem() as Item, value);
			}

			if (refreshOnClick)
			{
				this.PCActionsSetVisible(true);
			}
		});

		pcAction.OnPointerEnter(() => {
            this.m_clickEventsBlocked = true;
        });
	    pcAction.OnPointerExit(() => {
            this.m_clickEventsBlocked = false;
        });
	}

	#endregion //PC Actions

    #region AScrollerElement

    /// <summary>
    /// Content comes in three forms: IItemElement, which is skipped if its item is null; a bare
    /// IItem, whose count is cast to int; or Gem.AsElement. Any other content leaves the cell
    /// reset.
    /// </summary>
    protected override void OnSet()
    {
        this.Reset();
        HidePopup();
        if (this.HolderContent is IItemElement)
        {
            IItemElement iItemElement = this.HolderContent as IItemElement;

            if (iItemElement.item != null)
            {
                this.SetItem(iItemElement.item, iItemElement.itemCount);
            }
        }
        else if (this.HolderContent is IItem)
        {
            this.SetItem(this.HolderContent as IItem, (int)(this.HolderContent as IItem).count);
        }
        else if (this.HolderContent is Gem.AsElement)
        {
            this.SetItem((this.HolderContent as Gem.AsElement).gem, (this.HolderContent as Gem.AsElement).count);
        }
    }

	/// <summary>
	/// ResetThis comes first so that UpdateIconState's slot alpha and RefreshLockIcon work on a
	/// cleared cell; the PC buttons end up hidden.
	/// </summary>
	private void Reset()
    {
	    this.ResetThis();
	    this.UpdateIconState();
        this.RefreshLockIcon();
	    this.PCActionsSetVisible(false);
    }

    /// <summary>
    /// The block counter is zeroed on select and deselect so an old count cannot keep clicks
    /// blocked.
    /// </summary>
    protected override void OnSelect()
    {
        ShowPopup();
	    ClickEventsBlockedReset();

        PCActionsSetVisible(true);
    }

    protected override void OnDeselect()
    {
        HidePopup();
        HideItemNotificator();

        ClickEventsBlockedReset();
        PCActionsSetVisible(false);
    }

    /// <summary>
    /// Runs the full select only when an element exists, then hides the PC buttons that OnSelect
    /// just showed.
    /// </summary>
    protected override void OnFakeSelect()
    {
        if (this.m_itemElement != null)
        {
            this.OnSelect();
        }
        this.PCActionsSetVisible(false);
    }

    protected override void OnFakeDeselect()
    {
        if (this.m_itemElement != null)
        {
            this.OnDeselect();
        }
    }

	/// <summary>
	/// Counting flag: true adds one, false takes one off but never goes below 0, and every write
	/// copies the result to ClickEventsBlocked. For example, enter A (1), enter B (2), exit A (1)
	/// still blocks clicks.
	/// </summary>
	private bool m_clickEventsBlocked
	{
		set
		{
			if (value)
			{
				this.m_clickEventsBlockedCount++;
			}
			else
			{
				if (this.m_clickEventsBlockedCount > 0)
				{
					this.m_clickEventsBlockedCount--;
				}
			}

			this.ClickEventsBlocked = this.m_clickEventsBlocked;
		}

		get
		{
			return this.m_clickEventsBlockedCount  > 0;
		}
	}

	private void ClickEventsBlockedReset()
	{
		this.m_clickEventsBlockedCount = 0;
		this.ClickEventsBlocked = false;
	}

    #endregion AScrollerElement

	/// <summary>
	/// Mutable item-and-count pair that a cell keeps and overwrites on each SetItem.
	/// </summary>
	public class IItemElement
    {
        public IItem  item;
        public int    itemCount;

        public IItemElement(IItem item, int itemCount = 0)
        {
            this.item       = item;
            this.itemCount  = itemCount;
        }
    }
}
