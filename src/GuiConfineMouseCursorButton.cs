/*
 * Toggle row for confining the mouse cursor. Each click flips the setting through VideoOptions and
 * relabels the row. On disable, options are saved only if the value differs from the one read at
 * enable. Example: two clicks return m_currentValue to m_oldValue, so nothing is saved.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class GuiConfineMouseCursorButton : GuiVideoOptionsButton
{
    bool m_oldValue;
    bool m_currentValue;

    // Use this for initialization
    void Start ()
    {
        m_button = GetComponent<Button>();

    }

    void OnEnable()
    {
        // With no profile or settings loaded, the snapshot and the label keep their previous
        // values.
        if(VikingSerialization.currentProfile != null &&
            VikingSerialization.currentProfile.settings != null)
        {
            m_oldValue = VikingSerialization.currentProfile.settings.confineMouseCursorEnabled;
            m_currentValue = m_oldValue;
            RefreshButton();
        }
    }

    // Called on destroy or deactivate
    protected override void OnDisable()
    {
        if(m_oldValue != m_currentValue && VideoOptions.Instance)
        {
            VideoOptions.Instance.SaveVideoOptions();
        }
    }

    private void RefreshButton()
    {
        // The label follows the profile setting, which is copied into VideoOptions, rather than
        // m_currentValue.
        VideoOptions.Instance.confineMouseCursorEnabled = VikingSerialization.currentProfile.settings.confineMouseCursorEnabled;
        if (VideoOptions.Instance.confineMouseCursorEnabled)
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

        VideoOptions.Instance.ChangeConfineMouserCursor();
        m_currentValue = !m_currentValue;
        RefreshButton();
    }

    public override void Selected(UnityEngine.UI.Button button)
    {
        base.Selected(button);
    }

    public override void Deselected()
    {
        base.Deselected();
    }
}
