/*
 * Drives the video options panel. Awake and Open copy the gamma value from the VideoOptions
 * singleton into the slider and switch on the option buttons. ShowMainButtons swaps between the
 * main list and the graphics quality list, and RefreshButtons resets the state of each option
 * button. Open does nothing while VideoOptions.Instance is null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuiVideoOptions : MonoBehaviour
{
    [Header("Video Options HUD")]
    public GuiSlider gammaSlider;
    public GameObject mainButtons;
    public GameObject graphicsQualityButtons;
    public GuiSelector toGraphicsQuality;
    public GuiSelector toMainButton;

    public GameObject qualityButton;
    public GuiVideoOptionsButton confineMouseCursor;

    public List<GuiVideoOptionsButton> buttons = new List<GuiVideoOptionsButton>();

    public void Awake()
    {
        Refresh();
    }

    /// <summary>
    /// Deselects the selector inside each option button and inside the mouse-confine button, so no
    /// row is still highlighted when the panel is shown again.
    /// </summary>
    private void OnDisable()
    {
        for (int i = 0; i < buttons.Count; ++i)
        {
            GuiSelector selector = buttons[i].GetComponentInChildren<GuiSelector>();
            if (selector)
            {
                selector.Deselect();
            }
        }
        if (confineMouseCursor)
        {
            GuiSelector selector = confineMouseCursor.transform.gameObject.GetComponentInChildren<GuiSelector>();
            if (selector)
            {
                selector.Deselect();
            }
        }
    }

    public void RefreshButtons()
    {
        if (buttons.Count > 0)
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].ResetButton();
            }
        }

        confineMouseCursor.ResetButton();
        
        // Quality buttons are found under their panel each time this runs instead of being kept in
        // a list. GetComponentsInChildren without arguments skips inactive ones.
        GuiVideoOptionsButton [] quality_buttons = graphicsQualityButtons.gameObject.GetComponentsInChildren<GuiVideoOptionsButton>();
        foreach(GuiVideoOptionsButton b in quality_buttons)
        {
            b.ResetButton();
        }
    }

    /// <summary>
    /// Shows exactly one of the two panels, where value true means the main one, and deselects the
    /// selector that led there. Only when the last active device is a gamepad is focus moved to the
    /// first active Button of the panel now shown; mouse users get no selection.
    /// </summary>
    public void ShowMainButtons(bool value = true)
    {
        if (mainButtons && graphicsQualityButtons)
        {
            mainButtons.SetActive(value);
            graphicsQualityButtons.SetActive(!value);

            Button selectedButton = null;

            if (!value)
            {
                selectedButton = graphicsQualityButtons.GetComponentInChildren<Button>();
                toGraphicsQuality.Deselect();
            }
            else
            {
                selectedButton = mainButtons.GetComponentInChildren<Button>();
                toMainButton.Deselect();
            }

            if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
            {
                if (selectedButton)
                {
                    selectedButton.Select();
                }
            }
        }
    }

    /// <summary>
    /// Refresh runs before activation so the panel appears with the current values.
    /// </summary>
    public void Open()
    {
        if (VideoOptions.Instance == null)
        {
            return;
        }

        Refresh();

        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// The option buttons, qualityButton and confineMouseCursor are switched on only when the
    /// buttons list has entries.
    /// </summary>
    private void Refresh()
    {
        if (gammaSlider != null)
        {
            gammaSlider.currentValue = VideoOptions.Instance.gamma;
            gammaSlider.Refresh();
        }

        if (buttons.Count > 0)
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].gameObject.SetActive(true);
            }

            if (qualityButton)
            {
                qualityButton.SetActive(true);
            }

            if (confineMouseCursor)
            {
                confineMouseCursor.gameObject.SetActive(true);
            }
        }
    }
}
