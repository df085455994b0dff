/*
 * Toggle row for subtitles. Every click flips GameplayOptions.Instance.subtitles whatever the
 * direction, and ResetButton relabels from that option, so the row shows the state after the
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class GuiSubtitlesButton : GuiRowButton
{
    public Text visibleText;
    [HideInInspector]
    public int currentIndex = 0;
    Button m_button;

    // Use this for initialization
    void Start ()
    {
        m_button = GetComponent<Button> ();
        ResetButton();
    }

    public void ResetButton()
    {
        // Returns early when no label is assigned, so the toggle still works without text.
        if(visibleText == null)
        {
            return;
        }
        if (GameplayOptions.Instance.subtitles)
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

        GameplayOptions.Instance.ChangeSubtitles();
        ResetButton();
    }

    public override void Selected(UnityEngine.UI.Button button)
    {
        base.Selected(button);
    }

    public override void Deselected()
    {
        base.Deselected();
    }

    /// <summary>
    /// Only removes the row highlight when the row is disabled.
    /// </summary>
    protected override void OnDisable()
    {
        base.Deselected();
    }
}
