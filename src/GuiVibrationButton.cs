/*
 * Row button that toggles the gameplay vibration option when clicked and shows one of two
 * localized labels to match the current setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiVibrationButton : GuiRowButton
{
    public Text visibleText;
    [HideInInspector]
    public int currentIndex;

    private Button m_button;

    private void Start()
    {
        m_button = GetComponent<Button>();
        ResetButton();
    }

    public void ResetButton()
    {
        // With no label assigned there is nothing to refresh.
        if (visibleText == null) return;
        if (GameplayOptions.Instance.vibrationsEnabled)
        {
            visibleText.text = GFLanguageManager.GetTextValue(1246);
        }
        else
        {
            visibleText.text = GFLanguageManager.GetTextValue(1247);
        }
    }

    public override void Clicked(int dir)
    {
        base.Clicked(dir);
        GameplayOptions.Instance.ChangeVibrations();
        ResetButton();
    }

    public override void Selected(Button button)
    {
        base.Selected(button);
    }

    public override void Deselected()
    {
        base.Deselected();
    }

    /// <summary>
    /// Disabling the button deselects it through the base row button.
    /// </summary>
    protected override void OnDisable()
    {
        base.Deselected();
    }
}
