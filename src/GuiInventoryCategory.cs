/*
 * Shows which equipment category an item belongs to by coloring one of fourteen text labels. Start
 * and every Highlight call first return all labels to the primary color through Reset, so at most
 * one label stands out at a time. Highlight then picks that label from the item's slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiInventoryCategory : MonoBehaviour
{
    /// <summary>
    /// Each of these labels must be assigned, because Reset writes every one of them and Highlight
    /// calls Reset first.
    /// </summary>
    public Text mainhand;
    public Text offhand;
    public Text armor;
    public Text helm;
    public Text cloak;
    public Text belt;
    public Text hands;
    public Text boots;
    public Text neck;
    public Text soulstone;
    public Text ringL;
    public Text ringR;
    public Text enchant;
    public Text quest;

    void Start()
    {
        Reset();
    }

    public void Highlight(GuiItem item)
    {
        // Clearing first keeps the previous highlight from lingering when a different item is
        // shown.
        Reset();
        // item must be non-null. A slot with no case here leaves every label in the primary color.
        switch (item.itemSlot)
        {
            // Plain inventory items light the quest label rather than a label of their own.
            case Item.Slot.Inventory:
                quest.color = ColorsConfig.GuiColors.ITEM_EQUIPPED;
                break;
            case Item.Slot.Helm:
                helm.color = ColorsConfig.GuiColors.ITEM_EQUIPPED;
                break;
            case Item.Slot.Cloak:
                cloak.color = ColorsConfig.GuiColors.ITEM_EQUIPPED;
                break;
            case Item.Slot.Body:
                armor.color = ColorsConfig.GuiColors.ITEM_EQUIPPED;
                break;
            case Item.Slot.Amulet:
                neck.color = ColorsConfig.GuiColors.ITEM_EQUIPPED;
                break;
            case Item.Slot.Mainhand:
                mainhand.color = ColorsConfig.GuiColors.ITEM_EQUIPPED;
                break;
            case Item.Slot.Belt:
                belt.color = ColorsConfig.GuiColors.ITEM_EQUIPPED;
                break;
            case Item.Slot.Offhand:
                offhand.color = ColorsConfig.GuiColors.ITEM_EQUIPPED;
                break;
            case Item.Slot.RingL:
                ringL.color = ColorsConfig.GuiColors.ITEM_EQUIPPED;
                break;
            case Item.Slot.Boots:
                boots.color = ColorsConfig.GuiColors.ITEM_EQUIPPED;
                break;
            case Item.Slot.Hands:
                hands.color = ColorsConfig.GuiColors.ITEM_EQUIPPED;
                break;
            case Item.Slot.RingR:
                ringR.color = ColorsConfig.GuiColors.ITEM_EQUIPPED;
                break;
            case Item.Slot.Soulstone:
                soulstone.color = ColorsConfig.GuiColors.ITEM_EQUIPPED;
                break;
            // Gems light the enchant label.
            case Item.Slot.Gem:
                enchant.color = ColorsConfig.GuiColors.ITEM_EQUIPPED;
                break;
        }
    }

    /// <summary>
    /// Start also calls this, so the labels begin unhighlighted.
    /// </summary>
    public void Reset()
    {
        mainhand.color = ColorsConfig.GuiColors.PRIMARY;
        offhand.color = ColorsConfig.GuiColors.PRIMARY;
        armor.color = ColorsConfig.GuiColors.PRIMARY;
        helm.color = ColorsConfig.GuiColors.PRIMARY;
        cloak.color = ColorsConfig.GuiColors.PRIMARY;
        belt.color = ColorsConfig.GuiColors.PRIMARY;
        hands.color = ColorsConfig.GuiColors.PRIMARY;
        boots.color = ColorsConfig.GuiColors.PRIMARY;
        neck.color = ColorsConfig.GuiColors.PRIMARY;
        soulstone.color = ColorsConfig.GuiColors.PRIMARY;
        ringL.color = ColorsConfig.GuiColors.PRIMARY;
        ringR.color = ColorsConfig.GuiColors.PRIMARY;
        enchant.color = ColorsConfig.GuiColors.PRIMARY;
        quest.color = ColorsConfig.GuiColors.PRIMARY;
    }
}
