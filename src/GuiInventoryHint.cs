/*
 * A pooled hint entry that shows an icon and a caption. Set records the hint, which Hint later
 * returns, and fills the image from InventoryHintsController's sprite lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiInventoryHint : APoolableObject
{
    [SerializeField]
    private Image image;
    [SerializeField]
    private Text text;

    private InventoryHintsController.Hint m_hint;

    public InventoryHintsController.Hint Hint => m_hint;

    public void Set(InventoryHintsController.Hint hint, string text)
    {
        m_hint = hint;

        image.sprite = InventoryHintsController.GetSpriteByHint(hint);
        this.text.text = text;
    }
}
