/*
 * Shows a sell-junk button only while input is keyboard and mouse, shop sell mode is on and the
 * player holds junk items. The component listens to junk-item changes only on keyboard and mouse,
 * and drops that subscription on a gamepad switch or when disabled. It listens to device changes
 * while enabled. Show and Hide act only on a real state change, so the sprite is reset to default
 * just when the button appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiBackpackSellJunkButton : MonoBehaviour
{
    public Image buttonImage;
    public Sprite defaultSprite;
    public Sprite selectedSprite;
    public GuiToolTipObject tooltip;

    private void OnEnable()
    {
        if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
        {
            // Removing before adding keeps a single subscription when enabling and device switches
            // both subscribe.
            JunkItemsContainter.junkItemsChangedEvent -= handleJunkItemsChanged;
            JunkItemsContainter.junkItemsChangedEvent += handleJunkItemsChanged;
            if(Game.player && Game.player.HasJunkItems() && GuiMain.Instance.shopSellEnabled)
                Show();
        }
        else
            Hide();
        VInput.onInputDeviceChanged += ChangeDevice;
    }

    private void OnDisable()
    {
        VInput.onInputDeviceChanged -= ChangeDevice;
        JunkItemsContainter.junkItemsChangedEvent -= handleJunkItemsChanged;
    }

    /// <summary>
    /// Every junk change re-checks all three conditions. A failing shop or device check hides the
    /// button whether or not junk is held.
    /// </summary>
    private void handleJunkItemsChanged()
    {
        if(GuiMain.Instance && GuiMain.Instance.shopSellEnabled && VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
        {
            if(Game.player.HasJunkItems())
                Show();
            else
                Hide();
        }
        else
            Hide();
    }

    private void ChangeDevice(VInput.InputDevice newDevice)
    {
        if (newDevice == VInput.InputDevice.Gamepad)
        {
            JunkItemsContainter.junkItemsChangedEvent -= handleJunkItemsChanged;
            Hide();
        }
        if (newDevice == VInput.InputDevice.KeyboardMouse)
        {
            if(this.buttonImage && Game.player.HasJunkItems() && GuiMain.Instance.shopSellEnabled)
                Show();
            JunkItemsContainter.junkItemsChangedEvent -= handleJunkItemsChanged;
            JunkItemsContainter.junkItemsChangedEvent += handleJunkItemsChanged;
        }
    }

    private void Show()
    {
        if (this.buttonImage.gameObject.activeSelf)
            return;

        this.buttonImage.gameObject.SetActive(true);
        if (this.defaultSprite)
            this.buttonImage.sprite = this.defaultSprite;
    }

    private void Hide()
    {
        if (!this.buttonImage.gameObject.activeSelf)
            return;

        this.buttonImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Swaps the sprite and tooltip the same way as the back button, with a hover sound on select.
    /// </summary>
    public void Select()
    {
        if (this.buttonImage && this.selectedSprite)
            this.buttonImage.sprite = this.selectedSprite;
        if (tooltip)
            tooltip.ShowTooltip();

        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);
    }

    public void Deselect()
    {
        if (this.buttonImage && this.defaultSprite)
            this.buttonImage.sprite = this.defaultSprite;
        if (tooltip)
            tooltip.HideTootip();
    }
}
