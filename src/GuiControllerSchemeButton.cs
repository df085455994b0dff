/*
 * Row that steps a controller-layout index between 0 and 3 and shows its name. OnEnable reads the
 * index from the profile settings, Clicked moves it by one and relabels, and OnDisable writes it
 * back to the profile only if it changed. Unity runs OnEnable before Start, so the first
 * ResetButton already sees the loaded index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class GuiControllerSchemeButton : GuiRowButton
{
    public Text visibleText;

    Button m_button;

    int m_oldIndex;
    int m_currentIndex;

    // Use this for initialization
    void Start ()
    {
        m_button = GetComponent<Button>();

        ResetButton();
    }

    void OnEnable()
    {
        if (VikingSerialization.currentProfile != null &&
            VikingSerialization.currentProfile.settings != null)
        {
            m_oldIndex = VikingSerialization.currentProfile.settings.controllerLayout;
            m_currentIndex = m_oldIndex;
        }
    }

    string GetCurrentControllerString()
    {
        // Indices 1 to 3 show fixed names; 0 or any other value shows localized text.
        switch(m_currentIndex)
        {
            case 1:
                return "Xbox";
            case 2:
                return "PS4";
            case 3:
                return "Switch";
            default:
                return GFLanguageManager.GetTextValue(1241);
        }
    }

    public void ResetButton()
    {
        if (visibleText)
        {
            visibleText.text = GetCurrentControllerString();
        }
    }

    public override void Clicked(int dir)
    {
        base.Clicked(dir);
        // dir 0 steps down and any other dir steps up, clamped at both ends: at 0 a left press
        // leaves the index unchanged, and at 3 a right press does.
        if (dir == 0)
        {
            if (m_currentIndex > 0)
                m_currentIndex--;
        }
        else
        {
            if (m_currentIndex < 3)
                m_currentIndex++;
        }
        ResetButton();
    }

    public override void Selected (UnityEngine.UI.Button button)
    {
        base.Selected(button);
    }

    public override void Deselected()
    {
        base.Deselected();
    }

    protected override void OnDisable()
    {
        if(m_currentIndex != m_oldIndex && VikingSerialization.currentProfile != null && VikingSerialization.currentProfile.settings != null)
        {
            VikingSerialization.currentProfile.settings.controllerLayout = m_currentIndex;
        }

        base.Deselected();
    }
}
