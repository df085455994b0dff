/*
 * Shows either the enabled or the disabled image for the add and remove party buttons, keeping one
 * image of each pair visible. Only the images change; the Button components are left as they are.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiPartyButtonsSelector : MonoBehaviour
{
    public Button addButton;
    public Button removeButton;
    public Image addEnabled;
    public Image addDisabled;
    public Image removeEnabled;
    public Image removeDisabled;

    public void AddPartyEnabled(bool value)
    {
        addEnabled.enabled = value;
        addDisabled.enabled = !value;
    }

    public void RemovePartyEnabled(bool value)
    {
        removeEnabled.enabled = value;
        removeDisabled.enabled = !value;
    }
}
