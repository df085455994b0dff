/*
 * Shows the back button only while keyboard and mouse is the last active input device. It checks
 * again on enable and on each device change event. Each check also deselects the selector if it is
 * selected.
 */
using UnityEngine;

public class GuiBackPCButton : MonoBehaviour
{
    public GameObject   button;
    public GuiSelector  selector;
    
    //--------------------------------------------------------------------------
    private void OnEnable()
    {
        RefreshButton();
        VInput.onInputDeviceChanged+=ChangeDevice;
    }
    
    //--------------------------------------------------------------------------
    private void OnDisable()
    {
        VInput.onInputDeviceChanged-=ChangeDevice;
    }
    
    //--------------------------------------------------------------------------
    private void RefreshButton()
    {
        if (button)
            button.SetActive( VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse );

        // Any selection is dropped on each device change, including a switch back to keyboard and
        // mouse.
        if (selector && selector.isSelected)
            selector.Deselect();
    }
    
    //--------------------------------------------------------------------------
    private void ChangeDevice(VInput.InputDevice newDevice)
    {
        RefreshButton();
    }
}
