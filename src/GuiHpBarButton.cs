/*
 * Toggle row for HP bars. Every click flips GameplayOptions.Instance's setting whatever the
 * direction, and ResetButton relabels from that option, so the row shows the state after the
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class GuiHpBarButton : GuiRowButton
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

    /// <summary>
    /// Picks one of two localized texts by hpBarEnabled. Start calls this once for the first label.
    /// </summary>
    public void ResetButton()
    {
        if (GameplayOptions.Instance.hpBarEnabled)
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

        GameplayOptions.Instance.ChangeHpBarNumbers();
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
