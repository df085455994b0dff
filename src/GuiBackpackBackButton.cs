/*
 * Shows a back button image on keyboard and mouse and hides it on gamepad, following input device
 * changes while the component is enabled. Select and Deselect swap between the default and
 * selected sprites and show or hide the tooltip, and Select also plays a hover sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiBackpackBackButton : MonoBehaviour
{
    public Image buttonImage;
    public Sprite defaultSprite;
    public Sprite selectedSprite;
    public GuiToolTipObject tooltip;

    /// <summary>
    /// The device handler is added here and removed in OnDisable, so device changes are followed
    /// only while the component is enabled.
    /// </summary>
    private void OnEnable()
    {
        if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
        {
            if (!this.buttonImage.gameObject.activeSelf)
                this.buttonImage.gameObject.SetActive(true);
            if (this.buttonImage && this.defaultSprite)
                this.buttonImage.sprite = this.defaultSprite;
        }
        else
            this.buttonImage.gameObject.SetActive(false);

        VInput.onInputDeviceChanged += ChangeDevice;
    }

    private void OnDisable()
    {
        VInput.onInputDeviceChanged -= ChangeDevice;
    }

    /// <summary>
    /// A device other than gamepad or keyboard-and-mouse leaves the button as it is.
    /// </summary>
    private void ChangeDevice(VInput.InputDevice newDevice)
    {
        if (newDevice == VInput.InputDevice.Gamepad)
        {
            if (this.buttonImage)
                this.buttonImage.gameObject.SetActive(false);
        }
        if (newDevice == VInput.InputDevice.KeyboardMouse)
        {
            if (this.buttonImage)
            {
                this.buttonImage.gameObject.SetActive(true);
                if (this.defaultSprite)
                    this.buttonImage.sprite = this.defaultSprite;
            }
            
        }
    }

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
