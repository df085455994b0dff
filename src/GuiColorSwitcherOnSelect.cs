/*
 * Recolours a list of Graphics between a default and a selected GuiColor on UI select and deselect
 * events. With m_onlyForDevice set, those events act only while the last active input device is
 * the chosen one, and switching to another device forces the default colour. OnEnable subscribes
 * to device changes and picks the colour from whether this object is the EventSystem's current
 * selection; OnDisable unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GuiColorSwitcherOnSelect : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    [SerializeField]
    List<Graphic> m_graphicsToSwitch;

    [SerializeField]
    GuiColor m_defaultColor;
    [SerializeField]
    GuiColor m_selectedColor;

    [SerializeField]
    private bool m_onlyForDevice = false;
    bool m_selected;

    [SerializeField, ShowWhen("m_onlyForDevice")]
    private VInput.InputDevice m_inputDevice = VInput.InputDevice.Gamepad;

    void Awake()
    {
        SetColor(m_defaultColor);
    }

    void OnEnable()
    {
        VInput.onInputDeviceChanged += DeviceChanged;
        SetColor(EventSystem.current && EventSystem.current.currentSelectedGameObject == gameObject ? m_selectedColor : m_defaultColor);
    }

    void OnDisable()
    {
        VInput.onInputDeviceChanged -= DeviceChanged;
    }

    void SetColor(GuiColor color)
    {
        m_graphicsToSwitch.ForEach((graphic) =>
        {
            if (graphic != null)
            {
                graphic.color = color;
            }
        });
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (!m_onlyForDevice || VInput.lastActiveDevice == m_inputDevice)
        {
            SetColor(m_selectedColor);
        }
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (!m_onlyForDevice || VInput.lastActiveDevice == m_inputDevice)
        {
            SetColor(m_defaultColor);
        }
    }

    private void DeviceChanged(VInput.InputDevice newDevice)
    {
        // Switching back to the chosen device does not restore the selected colour; that waits for
        // the next select event.
        if (m_onlyForDevice && newDevice != m_inputDevice)
        {
            SetColor(m_defaultColor);
        }
    }
}
