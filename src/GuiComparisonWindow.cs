/*
 * Shows an item comparison over the inventory, stash or shop screens. On enable it starts a
 * coroutine on Game's object that waits until the end of the frame, then shows the chosen item's
 * popup beside the equipped item for the same slot and rebinds the Compare button to close the
 * window. On disable it hides the second popup and restores the header text and whichever screen's
 * buttons are active.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GuiComparisonWindow : MonoBehaviour
{
    public enum From
    { 
        Inventory, 
        Stash_remove, 
        Stash_insert,
        Shop_sell,
        Shop_buy,
    }

    public Text equipped;
    public GameObject character;
    public GameObject attributes;

    [HideInInspector]
    public From fromScreen;

    [HideInInspector]
    public Item item;

    /// <summary>
    /// Kept so OnDestroy can stop the coroutine; set to null once the coroutine finishes.
    /// </summary>
    IEnumerator m_showComparison_coroutine;
    string m_lastUsedName = string.Empty;

    void OnEnable()
    {
        m_showComparison_coroutine = ShowComparison_coroutine();
        if (Game.Instance)
        {
            // Runs on Game's object, so the coroutine keeps going when this window is disabled.
            Game.Instance.StartCoroutine(m_showComparison_coroutine);
            if (GuiMain.Instance && GuiMain.Instance.comparison)
            {
                if (character) character.SetActive(false);
                if (attributes) attributes.SetActive(false);
            }
        }
    }

    void OnDestroy()
    {
        if (m_showComparison_coroutine != null && Game.Instance)
        {
            Game.Instance.StopCoroutine(m_showComparison_coroutine);
        }
    }

    /// <summary>
    /// Screens are restored in a fixed priority: shop buy, stash take, shop sell, stash give,
    /// inventory. Only the first one enabled has its buttons re-registered.
    /// </summary>
    void OnDisable()
    {
        VInput.ResetInput();
        InventoryButtonsController.UnregisterAllButon();
        InventoryHintsController.UnregisterAllHints();

        GuiMain.Instance.SetComparisonWindowEnable(false);

        GuiPopUpManager.HidePopUp(1);

        if (character) character.SetActive(true);
        if (attributes && !GuiMain.Instance.shopBuyEnabled && !GuiMain.Instance.stashTakeEnabled)
            attributes.SetActive(true);
        

        InventoryCamera inventoryCamera =  Game.player.inventoryCamera.GetComponent<InventoryCamera>();
        if (inventoryCamera)
            inventoryCamera.InitializeLight();

        // Shop buy restores the header saved by the coroutine; the other screens set their own
        // header text.
        if (GuiMain.Instance.shopBuy && GuiMain.Instance.shopBuyEnabled)
        {
            GuiMain.Instance.shopBuy.RegisterShopButtons();
            if (equipped)
                equipped.text = m_lastUsedName;
        }
        else if (GuiMain.Instance.stashTake && GuiMain.Instance.stashTakeEnabled)
        {
            GuiMain.Instance.stashTake.RegisterStashTakeButtons();
            if (equipped)
                equipped.text = GFLanguageManager.GetTextValue(203565);
        }
        else if (GuiMain.Instance.shopSell && GuiMain.Instance.shopSellEnabled)
        {
            GuiMain.Instance.shopSell.RegisterShopButtons();
            if (equipped)
                equipped.text = Game.player.displayName.text;
        }
        else if (GuiMain.Instance.stashGive && GuiMain.Instance.stashGiveEnabled)
        {
            GuiMain.Instance.stashGive.RegisterStashGiveButtons();
            if (equipped)
                equipped.text = Game.player.displayName.text;
        }
        else if (GuiMain.Instance.inventory && GuiMain.Instance.inventoryEnabled)
        {
            if (GuiInventory.Instance)
                GuiInventory.Instance.RegisterBackpackButtons();
            if (equipped)
                equipped.text = Game.player.displayName.text;
        }

    }

    IEnumerator ShowComparison_coroutine()
    {
        // Waiting until the end of the frame lets the selection read below reflect this frame's
        // updates.
        yield return new WaitForEndOfFrame();
        if (GuiMain.Instance && GuiMain.Instance.comparison)
        {
            // Falls back to the item field when the backpack has no selection, and stops if
            // neither exists.
            Item currentItem = GuiBackpack.Instance.GetSelectedItem();
            if(!currentItem) currentItem = item;
            if (!currentItem) yield break;

            Item.Slot slot = GuiSlots.Instance.lastSelectedItemSlot;
            Item itemInSlot = null;

            // An Inventory slot means no equipped item, so the second popup gets null.
            if (slot != Item.Slot.Inventory)
                itemInSlot = GuiSlots.GetEquippedItemBySlot(slot);

            GuiPopUpManager.ShowPopUpItem(currentItem);
            GuiPopUpManager.ShowPopUpItem(itemInSlot, null, 1);
            GuiPopUpManager.SetPopUpPositionCompareWindow();

            InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.Compare);
            // Compare is unregistered first so that, while the window is open, the button only
            // closes it.
            InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Compare, CloseComparison);

            if (itemInSlot == currentItem && itemInSlot)
            {
                GuiPopUpManager.ShowPopUpItem(itemInSlot);
            }

            // Saved so OnDisable can put the header back in the shop-buy case.
            m_lastUsedName = equipped.text;
            if (equipped)
                equipped.text = GFLanguageManager.GetTextValue(202843);
        }

        m_showComparison_coroutine = null;
        yield break;
    }

    void CloseComparison()
    {
        open = false;
    }

    /// <summary>
    /// The window's active state; the setter changes it only when the value differs, which triggers
    /// OnEnable or OnDisable.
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

}
