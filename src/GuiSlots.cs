/*
 * Drives the equipment-slot panel. Each slot's Selectable gets Submit, Select, Deselect and
 * left-click hooks, which update the last selected slot and pass the slot to the OnSubmitSlot,
 * OnSelectSlot and OnDeselectSlot delegates. The equipped display is rebuilt by clearing the slots
 * and then, when equipped items are visible, filling each one from the player's equipped item of
 * that slot type. Gamepad focus goes back to firstSlot or to a remembered selection, either at
 * once or on the next Update through two flags that cancel each other. Player-change and
 * input-device subscriptions are made only after Start has run, and they are removed on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GuiSlots : MonoBehaviour
{
	/// <summary>
	/// Set by Awake and cleared by OnDestroy, so it is null before the panel has awoken and after
	/// it is destroyed.
	/// </summary>
	public static GuiSlots Instance = null;

	/// <summary>
	/// Stays false until Start. Until then OnEnable and OnDisable do nothing, so the first
	/// activation subscribes through Start's own call to OnEnable.
	/// </summary>
	private bool m_isStarted;
	private GuiItem m_lastSelectedItem;
	private bool m_equippedVisible;
	private bool m_selectFirstOnUpdate;
	private GameObject m_rememberedSelection;
	private bool m_selectRememberedOnUpdate;
	private bool m_allowFirstSelect = true;

	public GuiItem mainhand;
	public GuiItem offhand;
	public GuiItem body;
	public GuiItem helm;
	public GuiItem cloack;
	public GuiItem belt;
	public GuiItem hands;
	public GuiItem boots;
	public GuiItem amulet;
	public GuiItem soulstone;
	public GuiItem ringL;
	public GuiItem ringR;
	public GuiItem gems;
	public GuiItem inventory;
	public Selectable firstSlot;

	public delegate void OnSlot(GuiItem item);

	[HideInInspector]
	public OnSlot OnSubmitSlot;

	[HideInInspector]
	public OnSlot OnSelectSlot;

	[HideInInspector]
	public OnSlot OnDeselectSlot;

	/// <summary>
	/// Slot type of the most recently selected GuiItem. It is left unchanged when Select runs while
	/// ignoreSelectItemSlot is set.
	/// </summary>
	public Item.Slot lastSelectedItemSlot { get; set; }

	/// <summary>
	/// One-shot flag: the next Select keeps the current lastSelectedItemSlot and clears the flag.
	/// While it is set, SelectFirst does nothing.
	/// </summary>
	public bool ignoreSelectItemSlot { get; set; }

	public GuiItem lastSelectedItem => m_lastSelectedItem;

	/// <summary>
	/// False whenever equipped items are hidden, even if the player has an item equipped in
	/// lastSelectedItemSlot.
	/// </summary>
	public bool isEquippedItemInSlot
	{
		get
		{
			if (!m_equippedVisible)
			{
				return false;
			}
			Item equippedItemBySlot = GuiSlots.GetEquippedItemBySlot(lastSelectedItemSlot);
			return equippedItemBySlot != null;
		}
	}

	public bool isItemInInventoryBySlot => Game.player.CheckItemBySlotType(lastSelectedItemSlot);

	/// <summary>
	/// Hooks up all fourteen slots, inventory included, then deactivates the panel so it starts
	/// hidden. Start and the subscriptions only happen once something activates it.
	/// </summary>
	private void Awake()
	{
		GuiSlots.Instance = this;
		AddTriggers(mainhand);
		AddTriggers(offhand);
		AddTriggers(body);
		AddTriggers(helm);
		AddTriggers(cloack);
		AddTriggers(belt);
		AddTriggers(hands);
		AddTriggers(boots);
		AddTriggers(amulet);
		AddTriggers(soulstone);
		AddTriggers(ringL);
		AddTriggers(ringR);
		AddTriggers(gems);
		AddTriggers(inventory);
		base.gameObject.SetActive(value: false);
	}

	private void OnDestroy()
	{
		GuiSlots.Instance = null;
	}

	private void Start()
	{
		m_isStarted = true;
		// The first OnEnable came before Start and returned early because m_isStarted was false,
		// so this call makes the subscriptions.
		OnEnable();
	}

	private void OnEnable()
	{
		if (m_isStarted)
		{
			UnityEngine.Cursor.visible = Game.mouseEnabled;
			// Handlers run in subscription order, so on a player change the slots are refilled
			// before gamepad focus returns to firstSlot.
			Game.playerChangedNoParam += RefreshEquipped;
			Game.playerChangedNoParam += SelectFirst;
			RefreshEquipped();
			VInput.onInputDeviceChanged += ChangeDevice;
			Game.Instance.ChangeCursor(Game.CursorType.CursorNormal);
		}
	}

	private void OnDisable()
	{
		if (m_isStarted)
		{
			Game.playerChangedNoParam -= RefreshEquipped;
			Game.playerChangedNoParam -= SelectFirst;
			VInput.onInputDeviceChanged -= ChangeDevice;
			m_allowFirstSelect = true;
		}
	}

	/// <summary>
	/// Runs a deferred selection request on the frame after it was queued. At most one is pending,
	/// because each queuing method clears the other flag.
	/// </summary>
	private void Update()
	{
		if (m_selectFirstOnUpdate)
		{
			m_selectFirstOnUpdate = false;
			SelectFirst();
		}
		if (m_selectRememberedOnUpdate)
		{
			m_selectRememberedOnUpdate = false;
			SelectRemembered();
		}
	}

	/// <summary>
	/// Uses the first Selectable among the slot's children. A slot without one is logged and gets
	/// no handlers. An EventTrigger already on it is reused, so its existing entries stay.
	/// </summary>
	private void AddTriggers(GuiItem guiItem)
	{
		Selectable selectable = guiItem.GetComponentInChildren<Selectable>();
		if (!selectable)
		{
			Debug.LogError("GuiSlots: " + guiItem.name + " has no selectable attached");
			return;
		}
		EventTrigger eventTrigger = selectable.GetComponent<EventTrigger>();
		if (!eventTrigger)
		{
			eventTrigger = selectable.gameObject.AddComponent<EventTrigger>();
		}
		AddTriggerEntry(eventTrigger, EventTriggerType.Submit, delegate
		{
			Submit(guiItem);
		});
		AddTriggerEntry(eventTrigger, EventTriggerType.Select, delegate
		{
			Select(guiItem);
		});
		AddTriggerEntry(eventTrigger, EventTriggerType.Deselect, delegate
		{
			Deselect(guiItem);
		});
		// Only this entry takes the event data, which Click needs so it can ignore buttons other
		// than the left one.
		AddTriggerEntry(eventTrigger, EventTriggerType.PointerClick, delegate(BaseEventData eventData)
		{
			Click(eventData, guiItem);
		});
	}

	/// <summary>
	/// Adds the listener to the first existing entry of the same event type rather than creating a
	/// second entry. Only when no such entry exists does UtilsGui.AddEntry make one.
	/// </summary>
	private void AddTriggerEntry(EventTrigger eventTrigger, EventTriggerType type, UnityEngine.Events.UnityAction<BaseEventData> action)
	{
		foreach (EventTrigger.Entry triggerEvent in eventTrigger.triggers)
		{
			if (triggerEvent.eventID == type)
			{
				triggerEvent.callback.AddListener(action);
				return;
			}
		}
		UtilsGui.AddEntry(eventTrigger, type, action);
	}

	public void Select(GuiItem item)
	{
		m_allowFirstSelect = false;
		m_lastSelectedItem = item;
		// The slot type is updated only on a normal select. A select made while the flag is set
		// keeps the old slot type and uses up the flag.
		if (!ignoreSelectItemSlot)
		{
			lastSelectedItemSlot = item.itemSlot;
		}
		else
		{
			ignoreSelectItemSlot = false;
		}
		item.SlotSelected();
		if (OnSelectSlot != null)
		{
			OnSelectSlot(item);
		}
	}

	public void Deselect(GuiItem item)
	{
		item.SlotDeselected();
		if (OnDeselectSlot != null)
		{
			OnDeselectSlot(item);
		}
		// Resets the inventory category view on each deselect, provided GuiMain, its inventory and
		// their categories exist.
		if (GuiMain.Instance && GuiMain.Instance.inventory && GuiMain.Instance.inventory.categories)
		{
			GuiMain.Instance.inventory.categories.Reset();
		}
	}

	public void Submit(GuiItem item)
	{
		// && binds tighter than ||. So this is true when the player holds an item of this slot
		// type while neither shop-buy nor stash-take mode is on, or when the slot itself shows an
		// item.
		bool ownedOrShown = item && Game.player && Game.player.CheckItemBySlotType(item.itemSlot) && GuiMain.Instance && !GuiMain.Instance.shopBuyEnabled && !GuiMain.Instance.stashTakeEnabled || item.GetItem();
		bool inOpenShop = item && GuiMain.Instance && GuiMain.Instance.shopBuyEnabled && GuiMain.Instance.shopBuy.CheckItemExistenceBySlot(item.itemSlot);
		bool inOpenStash = item && GuiMain.Instance && GuiMain.Instance.stashTakeEnabled && GuiMain.Instance.stashTake.CheckItemExistenceBySlot(item.itemSlot);
		// Example: shop-buy mode is on, the slot is empty and the shop has an item of this slot
		// type. ownedOrShown is false, inOpenShop is true, so the submit is still forwarded.
		if (OnSubmitSlot != null && (ownedOrShown || inOpenShop || inOpenStash))
		{
			OnSubmitSlot(item);
		}
	}

	public void Click(BaseEventData eventData, GuiItem item)
	{
		// Any button other than the left one is ignored, so right and middle clicks never submit.
		if ((eventData as PointerEventData).button != PointerEventData.InputButton.Left)
		{
			return;
		}
		Submit(item);
	}

	/// <summary>
	/// Switching to gamepad hides the cursor, runs Deselect on the last item so its handlers fire,
	/// then focuses firstSlot. Any other device shows the cursor again.
	/// </summary>
	private void ChangeDevice(VInput.InputDevice newDevice)
	{
		if (newDevice == VInput.InputDevice.Gamepad)
		{
			UnityEngine.Cursor.visible = false;
			if (lastSelectedItem)
			{
				Deselect(lastSelectedItem);
			}
			SelectFirst();
		}
		else
		{
			UnityEngine.Cursor.visible = true;
		}
	}

	public void SelectFirst()
	{
		if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad && EventSystem.current && firstSlot.gameObject && !ignoreSelectItemSlot)
		{
			// Clearing first makes the selection change even when firstSlot is already selected,
			// so its Select handlers fire again.
			EventSystem.current.SetSelectedGameObject(null);
			EventSystem.current.SetSelectedGameObject(firstSlot.gameObject);
		}
	}

	public void SelectFirstOnUpdate()
	{
		m_selectRememberedOnUpdate = false;
		m_selectFirstOnUpdate = true;
	}

	/// <summary>
	/// Only stores a value when something is selected. Otherwise the earlier remembered object is
	/// kept.
	/// </summary>
	public void RememberSelected()
	{
		if (EventSystem.current && EventSystem.current.currentSelectedGameObject)
		{
			m_rememberedSelection = EventSystem.current.currentSelectedGameObject;
		}
	}

	/// <summary>
	/// Does nothing unless the gamepad was the last active device. If nothing was remembered, it
	/// falls back to firstSlot.
	/// </summary>
	public void SelectRemembered()
	{
		if (VInput.lastActiveDevice != VInput.InputDevice.Gamepad)
		{
			return;
		}
		if (EventSystem.current)
		{
			if (m_rememberedSelection)
			{
				EventSystem.current.SetSelectedGameObject(null);
				EventSystem.current.SetSelectedGameObject(m_rememberedSelection);
				// With the mouse enabled, the selection is cleared straight away. The slot still
				// gets Select and then Deselect, but nothing stays highlighted.
				if (Game.mouseEnabled)
				{
					EventSystem.current.SetSelectedGameObject(null);
				}
			}
			else if (firstSlot.gameObject)
			{
				EventSystem.current.SetSelectedGameObject(null);
				EventSystem.current.SetSelectedGameObject(firstSlot.gameObject);
				if (Game.mouseEnabled)
				{
					EventSystem.current.SetSelectedGameObject(null);
				}
			}
		}
	}

	public void SelectRememberedOnUpdate()
	{
		m_selectFirstOnUpdate = false;
		m_selectRememberedOnUpdate = true;
	}

	/// <summary>
	/// Clears every slot each time, then refills them only when visible is true. RefreshEquipped
	/// reapplies the current flag this way.
	/// </summary>
	public void SetEquippedVisible(bool visible)
	{
		m_equippedVisible = visible;
		ResetEquipped();
		if (m_equippedVisible)
		{
			SetEquipped();
		}
	}

	public void RefreshEquipped()
	{
		SetEquippedVisible(m_equippedVisible);
	}

	private void SetEquipped()
	{
		Item item = SetEquippedItemBySlot(mainhand, Item.Slot.Mainhand);
		// A two-handed main-hand weapon is mirrored into the offhand slot, unless the player can
		// wield heavy weapons with a shield. In that case the offhand shows its own equipped item.
		if (item && item.isTwoHandedWeapon && !Game.player.isHeavyAndShieldWield)
		{
			offhand.Set(item, 0);
		}
		else
		{
			SetEquippedItemBySlot(offhand, Item.Slot.Offhand);
		}
		SetEquippedItemBySlot(body, Item.Slot.Body);
		SetEquippedItemBySlot(helm, Item.Slot.Helm);
		SetEquippedItemBySlot(cloack, Item.Slot.Cloak);
		SetEquippedItemBySlot(belt, Item.Slot.Belt);
		SetEquippedItemBySlot(hands, Item.Slot.Hands);
		SetEquippedItemBySlot(boots, Item.Slot.Boots);
		SetEquippedItemBySlot(amulet, Item.Slot.Amulet);
		SetEquippedItemBySlot(soulstone, Item.Slot.Soulstone);
		SetEquippedItemBySlot(ringL, Item.Slot.RingL);
		SetEquippedItemBySlot(ringR, Item.Slot.RingR);
		SetEquippedItemBySlot(gems, Item.Slot.Gem);
	}

	/// <summary>
	/// Returns the first equipped item among the player's items of this slot type. Returns null
	/// when there is no player or nothing is equipped.
	/// </summary>
	public static Item GetEquippedItemBySlot(Item.Slot slot)
	{
		if (!Game.player)
		{
			return null;
		}
		Item[] inventoryBySlot = Game.player.GetInventoryBySlot(slot, false);
		for (int i = 0; i < inventoryBySlot.Length; i++)
		{
			if (inventoryBySlot[i] && inventoryBySlot[i].equipped)
			{
				return inventoryBySlot[i];
			}
		}
		return null;
	}

	private Item SetEquippedItemBySlot(GuiItem item, Item.Slot slot)
	{
		Item equippedItemBySlot = GuiSlots.GetEquippedItemBySlot(slot);
		// When nothing is equipped the slot is left untouched, so it keeps the empty state set by
		// ResetEquipped.
		if (equippedItemBySlot)
		{
			item.Set(equippedItemBySlot, 0);
		}
		return equippedItemBySlot;
	}

	/// <summary>
	/// The inventory slot is cleared too, although SetEquipped never fills it.
	/// </summary>
	private void ResetEquipped()
	{
		mainhand.ResetSlot();
		offhand.ResetSlot();
		body.ResetSlot();
		helm.ResetSlot();
		hands.ResetSlot();
		boots.ResetSlot();
		cloack.ResetSlot();
		belt.ResetSlot();
		amulet.ResetSlot();
		soulstone.ResetSlot();
		ringL.ResetSlot();
		ringR.ResetSlot();
		gems.ResetSlot();
		inventory.ResetSlot();
	}
}
