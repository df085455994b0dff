/*
 * Runs a three-step flow for adding runes to items: choose an equipment slot, choose an item from
 * a backpack filtered to that slot, then choose a rune from the runes scroller. ButtonsState names
 * the step, and RegisterButtons swaps the registered input buttons, hints and click delegates for
 * each step. OnEnable and OnDisable mirror each other: one shifts the backpack and subscribes
 * handlers, the other shifts it back and unsubscribes them. Confirming a rune adds a gem to
 * m_selectedItem, raises its rarity, spends one rune, and returns to the backpack step.
 */
using System.Collections.Generic;
using Gui.Scroll;
using UnityEngine;
using UnityEngine.EventSystems;

public class GuiRunesWindow : MonoBehaviour
{
    /// <summary>
    /// Passed to RegisterButtons, which uses it to choose the live actions, hints and click
    /// handlers.
    /// </summary>
    enum ButtonsState
    {
        Slots,
        Backpack,
        Runes
    }

    public GameObject backgroundBack;
    public GuiInventoryTopBar topBar;
    [Space]
    public Vector2 backpackOffset = new Vector2(0, 0);
    public List<RectTransform> moveWithBackpack = new List<RectTransform>();

    [Space, SerializeField]
    private GuiRunesScroller m_runesScroller;

    private bool m_isStarted;
    private GuiBackpack m_backpack;
    private GuiSlots m_slots;
    private Item m_selectedItem;
    /// <summary>
    /// Sent with Game.inventoryChange by RefreshInventory. SubmitSlot narrows its slots to the
    /// chosen slot, and nothing resets it, so it keeps the last submitted slot.
    /// </summary>
    private FilterOptions m_lastBackpackFilter = new FilterOptions();

    void Start()
    {
        m_backpack = GuiBackpack.Instance;
        m_slots = GuiSlots.Instance;

        // Set before the manual OnEnable call, so the first-enable setup runs only after both
        // singletons are cached. An OnEnable that runs before Start does nothing because of this
        // flag.
        m_isStarted = true;
        OnEnable();
    }

    private void OnEnable()
    {
        if (m_isStarted)
        {
            backgroundBack.SetActive(true);

            topBar.gameObject.SetActive(true);
            topBar.Selected(GuiInventoryTopBar.SelectedType.Runes);

            GuiPopUpManager.ShowPopUpEmpty();

            // The backpack is hidden during the slot step and shown only by SubmitSlot.
            if (m_backpack)
            {
                m_backpack.GetComponent<RectTransform>().anchoredPosition += backpackOffset;
                moveWithBackpack.ForEach(trans => trans.anchoredPosition += backpackOffset);
                m_backpack.gameObject.SetActive(false);
            }

            if (m_slots)
            {
                m_slots.gameObject.SetActive(true);
                m_slots.SetEquippedVisible(true);
                // Selecting a slot calls SelectSlot, which registers the slot step's buttons.
                m_slots.OnSelectSlot = SelectSlot;
                m_slots.SelectFirstOnUpdate();
            }

            if (m_runesScroller)
            {
                m_runesScroller.gameObject.SetActive(false);
            }

            // Removed again in OnDisable, so each enable adds exactly one subscription.
            Game.playerChangedNoParam += ActorChanged;

            RegisterButtons(ButtonsState.Slots);
        }
    }

    private void OnDisable()
    {
        if (m_isStarted)
        {
            Game.playerChangedNoParam -= ActorChanged;

            backgroundBack.SetActive(false);
            GuiMain.Instance.DisplayCharacterScreen(false);
            topBar.gameObject.SetActive(false);

            GuiPopUpManager.HidePopUp();

            if (m_backpack)
            {
                m_backpack.GetComponent<RectTransform>().anchoredPosition -= backpackOffset;
                moveWithBackpack.ForEach(trans => trans.anchoredPosition -= backpackOffset);
                m_backpack.OnElementClickedDelegate -= ClickBackpackItem;
                m_backpack.gameObject.SetActive(false);
            }

            if (m_slots)
            {
                m_slots.gameObject.SetActive(false);
                // Cleared so the slots component no longer calls into this window while it is
                // closed.
                m_slots.OnSubmitSlot = null;
                m_slots.OnSelectSlot = null;
            }

            if (m_runesScroller)
            {
                m_runesScroller.OnRowElementClickedDelegate -= ClickRune;
                m_runesScroller.gameObject.SetActive(false);
            }

            InventoryButtonsController.UnregisterAllButon();
            InventoryHintsController.UnregisterAllHints();
        }
    }

    //--------BUTTONS

    private void RegisterButtons(ButtonsState buttonsState)
    {
        // Every state starts from an empty set of buttons and hints, so no action from the
        // previous step survives the switch.
        InventoryButtonsController.UnregisterAllButon();
        InventoryHintsController.UnregisterAllHints();

        switch (buttonsState)
        {
            case ButtonsState.Slots:
                // The slot step only detaches click handlers here; SelectSlot registers its
                // buttons on each slot selection.
                if (m_backpack)
                {
                    m_backpack.OnElementClickedDelegate -= ClickBackpackItem;
                }

                if (m_runesScroller)
                {
                    m_runesScroller.OnRowElementClickedDelegate -= ClickRune;
                }
                break;

            case ButtonsState.Backpack:
                // With no runes in stock, the backpack step offers only Back and SetVisibility,
                // and clicking an item does nothing.
                if (GameStats.GetRunesCount() > 0)
                {
                    InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SelectItem, SubmitBackpackItem);
                    InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.SelectItem);

                    if (m_backpack)
                    {
                        // Removing before adding keeps one subscription, even though
                        // BackToBackpackButton re-enters this state many times.
                        m_backpack.OnElementClickedDelegate -= ClickBackpackItem;
                        m_backpack.OnElementClickedDelegate += ClickBackpackItem;
                    }
                }

                InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Back, BackToSlotsButton);
                InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SetVisibility, SetVisibility);

                InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Back);

                break;

            case ButtonsState.Runes:
                if (m_runesScroller)
                {
                    // Detached first and re-attached only when the item can take a rune. An item
                    // with 2 runes gets SelectItem and clicks; one with 3 gets only Back.
                    m_runesScroller.OnRowElementClickedDelegate -= ClickRune;
                }

                //Hide if item already have 3 runes
                if (m_selectedItem && m_selectedItem.runes.Count < 3)
                {
                    InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SelectItem, SubmitRune);
                    InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.SelectItem);

                    if (m_runesScroller)
                    {
                        m_runesScroller.OnRowElementClickedDelegate += ClickRune;
                    }
                }

                InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Back, BackToBackpackButton);
                InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Back);

                break;
        }
    }

    //--------SLOTS

    private void SelectSlot(GuiItem guiItem)
    {
        InventoryButtonsController.UnregisterAllButon();
        InventoryHintsController.UnregisterAllHints();

        if (m_slots)
        {
            // Reads the slot component's last selection rather than the guiItem argument. The
            // popup shows the item when there is one, else a default slot popup with the slot's
            // sprite.
            GuiItem lastSelectedItem = m_slots.lastSelectedItem;
            Item item = lastSelectedItem == null ? null : lastSelectedItem.GetItem() as Item;

            if (item)
            {
                GuiPopUpManager.ShowPopUpItem(item);
            }
            else
            {
                GuiPopUpManager.ShowPopUpSlotDefault(m_slots.lastSelectedItemSlot, lastSelectedItem == null ? null : lastSelectedItem.foregroundImage.sprite);
            }

            // Cleared first so an empty slot cannot be submitted through a handler left from an
            // earlier selection.
            m_slots.OnSubmitSlot = null;

            if (m_slots.isEquippedItemInSlot || m_slots.isItemInInventoryBySlot)
            {
                m_slots.OnSubmitSlot = SubmitSlot;
                InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SelectSlot);
                InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.SelectSlot);
            }

            // Enchant appears only for an equipped item when runes are in stock.
            if (m_slots.isEquippedItemInSlot && GameStats.GetRunesCount() > 0)
            {
                InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Enchant, SubmitSlotEnchant);
            }
        }

        // Close and Esc are always available in the slot step.
        InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Close, CloseButton);
        InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Close);
    }

    /// <summary>
    /// Moves to the backpack step. It remembers the slot, shows the backpack filtered to guiItem's
    /// slot, and shows the runes of the slot's item in fake mode. The filter is set before
    /// RefreshInventory so the refresh uses it.
    /// </summary>
    private void SubmitSlot(GuiItem guiItem)
    {
        GuiMain.Instance.DisplayCharacterScreen(true);

        GuiPopUpManager.ShowPopUpEmpty();

        if (m_slots)
        {
            m_slots.RememberSelected();
            m_slots.gameObject.SetActive(false);
        }

        if (m_backpack)
        {
            // Detached again in BackToSlotsButton through GuiBackpack.Instance.
            Game.inventoryChange += m_backpack.Refresh;
            m_backpack.gameObject.SetActive(true);
            m_backpack.OnElementSelectedDelegate -= SelectBackpackItemFromScroller;
            m_backpack.OnElementSelectedDelegate += SelectBackpackItemFromScroller;
            m_lastBackpackFilter.slots = new List<Item.Slot> { guiItem.itemSlot };
        }

        if (m_runesScroller)
        {
            m_runesScroller.gameObject.SetActive(true);
            m_runesScroller.SetRunes(guiItem.GetItem() as Item);
            m_runesScroller.SetFakeModeActive(true, true);
        }

        RefreshInventory();

        RegisterButtons(ButtonsState.Backpack);
    }

    private void SubmitSlotEnchant()
    {
        // Assigned before SubmitSlot. SubmitSlot leaves the backpack step's buttons registered
        // until EnterRunesStep replaces them with the rune step's.
        m_selectedItem = m_slots.lastSelectedItem.GetItem() as Item;
        SubmitSlot(m_slots.lastSelectedItem);
        // Enters the rune step with the equipped item, as SubmitBackpackItem does for a backpack
        // selection.
        EnterRunesStep();
    }

    /// <summary>
    /// Undoes SubmitSlot. SelectRememberedOnUpdate restores the slot stored by RememberSelected.
    /// </summary>
    private void BackToSlotsButton()
    {
        Game.inventoryChange -= GuiBackpack.Instance.Refresh;

        GuiMain.Instance.DisplayCharacterScreen(false);

        if (m_backpack)
        {
            m_backpack.gameObject.SetActive(false);
            m_backpack.OnElementSelectedDelegate -= SelectBackpackItemFromScroller;
        }

        if (m_slots)
        {
            m_slots.gameObject.SetActive(true);
            m_slots.SelectRememberedOnUpdate();
        }

        if (m_runesScroller)
        {
            m_runesScroller.gameObject.SetActive(false);
        }

        RegisterButtons(ButtonsState.Slots);
    }

    //--------BACKPACK

    private void SelectBackpackItemFromScroller(ElementInfo selectedElementInfo)
    {
        // Ignores the element info and reads the backpack's current selection.
        SelectBackpackItem();
    }

    /// <summary>
    /// Uses the override item when given, as BackToBackpackButton does, and otherwise the
    /// backpack's selected content. Content that is not an Item leaves the scroller unchanged.
    /// </summary>
    private void SelectBackpackItem(Item overrideItemToSelect = null)
    {
        if (!m_runesScroller)
        {
            return;
        }

        Item item = overrideItemToSelect;

        if (!item)
        {
            item = m_backpack.SelectedElementContent as Item;
        }

        if (item)
        {
            m_runesScroller.SetRunes(item);
            m_runesScroller.SetFakeModeActive(true, true);
        }
    }

    private void ClickBackpackItem(ClickedElementInfo elementInfo)
    {
        // Only a left click submits; other buttons are ignored.
        if (elementInfo.ButtonPressed == PointerEventData.InputButton.Left)
        {
            SubmitBackpackItem();
        }
    }

    /// <summary>
    /// With nothing selected the flow stays in the backpack step. Without a backpack, the previous
    /// m_selectedItem is kept.
    /// </summary>
    private void SubmitBackpackItem()
    {
        if (m_backpack)
        {
            m_selectedItem = m_backpack.GetSelectedItem();
            
            if (!m_selectedItem)
            {
                return;
            }
        }

        EnterRunesStep();
    }

    /// <summary>
    /// Puts the backpack into fake mode and takes the scroller out of it, so input moves to the
    /// rune list. Re-subscribing with -= then += keeps one SelectRuneItem handler.
    /// </summary>
    private void EnterRunesStep()
    {
        if (m_backpack)
        {
            m_backpack.SetFakeModeActive(true, true);
        }

        if (m_runesScroller)
        {
            m_runesScroller.OnRowElementSelectedDelegate -= SelectRuneItem;
            m_runesScroller.OnRowElementSelectedDelegate += SelectRuneItem;
            m_runesScroller.SetFakeModeActive(false, true);
        }

        RegisterButtons(ButtonsState.Runes);
    }

    /// <summary>
    /// Reverses EnterRunesStep. On keyboard and mouse with a chosen item, it also shows that item's
    /// popup again and points the scroller at its runes.
    /// </summary>
    private void BackToBackpackButton()
    {
        if (m_runesScroller)
        {
            m_runesScroller.SetFakeModeActive(true, true);
            m_runesScroller.OnRowElementSelectedDelegate -= SelectRuneItem;
        }

        if (m_backpack)
        {
            m_backpack.SetFakeModeActive(false, true);

            if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse && m_selectedItem != null)
            {
                GuiPopUpManager.ShowPopUpItem(m_selectedItem);
                SelectBackpackItem(m_selectedItem);
            }
        }

        RegisterButtons(ButtonsState.Backpack);
    }

    //--------RUNES

    private void SelectRuneItem(RowElementInfo selectedRowElementInfo)
    {
        // Any selection that is not a gem element is ignored.
        if (!(selectedRowElementInfo.Holder.Content is Gem.AsElement))
        {
            return;
        }

        Gem.AsElement asElement = selectedRowElementInfo.Holder.Content as Gem.AsElement;

        // Shows the chosen item together with the highlighted gem.
        GuiPopUpManager.ShowPopUpItem(m_selectedItem, asElement.gem);
    }

    private void ClickRune(ClickedRowElementInfo clickedRowElementInfo)
    {
        if (clickedRowElementInfo.ButtonPressed != PointerEventData.InputButton.Left)
        {
            return;
        }

        SubmitRune();
    }

    /// <summary>
    /// Acts only with a chosen item, a scroller, and a gem element selected. If the item already
    /// holds that rune category, an Ok box appears and nothing changes. Otherwise a YesNo box
    /// applies the rune only on yes.
    /// </summary>
    private void SubmitRune()
    {
        if (m_selectedItem && m_runesScroller && m_runesScroller.SelectedRowElementHolderContent is Gem.AsElement)
        {
            Gem runeGem = (m_runesScroller.SelectedRowElementHolderContent as Gem.AsElement).gem;

            if (runeGem)
            {
                if (m_selectedItem.ContainsRuneCategory(runeGem.runeCategory))
                {
                    MessageBox.Show(202832, MessageBox.Style.Ok);
                }
                else
                {
                    MessageBox.Show(202831, MessageBox.Style.YesNo, result =>
                    {
                        if (result)
                        {
                            GuiAudio.PlaySFX(GuiAudio.SFX.SFX_ENCHANTMENT_PROCESS);
                            m_selectedItem.AddGem(runeGem.runeType);
                            // Rarity rises one step per rune, through UtilsGui.GetNextItemRarity.
                            m_selectedItem.itemRarity = UtilsGui.GetNextItemRarity(m_selectedItem.itemRarity);
                            GameStats.DecreaseRuneCount(runeGem.runeType);
                            // Runs after the count is decreased, so its RegisterButtons sees the
                            // new total. Spending the last rune (1 to 0) leaves the backpack step
                            // with only Back and SetVisibility.
                            BackToBackpackButton();
                            RefreshInventory();
                        }
                    });
                }
            }
        }
    }

    //--------EXIT

    private void CloseButton()
    {
        // Resets input, then has GuiMain turn the runes window off and bring the main panel back.
        VInput.ResetInput();
        GuiMain guiMain = GuiMain.Instance;

        guiMain.SetRunesWindowEnable(false);
        guiMain.SetVisibleMainPanel(true);
        guiMain.NotifyFullscreenMenu(false);
    }

    //--------

    private void ActorChanged()
    {
        // Whatever step is active, a player change returns the window to the slot step with the
        // first slot selected.
        backgroundBack.SetActive(true);
        GuiMain.Instance.DisplayCharacterScreen(false);

        GuiPopUpManager.ShowPopUpEmpty();

        if (m_backpack)
        {
            m_backpack.gameObject.SetActive(false);
            m_backpack.OnElementSelectedDelegate -= SelectBackpackItemFromScroller;
        }

        if (m_slots)
        {
            m_slots.gameObject.SetActive(true);
            m_slots.SelectFirstOnUpdate();
        }

        if (m_runesScroller)
        {
            m_runesScroller.gameObject.SetActive(false);
        }

        RegisterButtons(ButtonsState.Slots);
    }

    private void SetVisibility()
    {
        if (!GuiBackpack.Instance)
        {
            return;
        }
        // Toggles the backpack's show-all flag, then refreshes and re-enters the backpack step to
        // rebuild its buttons.
        GuiBackpack.Instance.visibleAll = !GuiBackpack.Instance.visibleAll;

        RefreshInventory();
        BackToBackpackButton();
    }

    /// <summary>
    /// Public entry point that refreshes and re-enters the backpack step without toggling the flag.
    /// </summary>
    public void VisibilityChanged()
    {
        RefreshInventory();
        BackToBackpackButton();
    }

    void RefreshInventory()
    {
        // Without subscribers the event is null, so it is invoked only when at least one handler
        // is attached.
        if (Game.inventoryChange != null)
        {
            Game.inventoryChange(m_lastBackpackFilter);
        }
    }

    //--------ACCESSORS

    public bool open
    {
        get
        {
            return gameObject.activeSelf;
        }

        set
        {
            // SetActive is called only when the state actually changes.
            if (gameObject.activeSelf != value)
            {
                gameObject.SetActive(value);
            }
        }
    }
}
