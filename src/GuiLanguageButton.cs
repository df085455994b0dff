/*
 * Row that cycles the game language. Clicked passes the direction to
 * GameplayOptions.ChangeLanguage, and ResetButton turns the resulting language code into that
 * language's own name. Start labels the row once on first show.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[DisallowMultipleComponent]
public class GuiLanguageButton : GuiRowButton
{
    public Text visibleText;
    [HideInInspector]
    public int currentIndex = 0;
    Button m_button;
    bool m_langChanged;

    static Dictionary<string, int> cbg;

    // Use this for initialization
    void Start ()
    {
        m_button = GetComponent<Button> ();
        ResetButton();
    }

    public void ResetButton()
    {
        // Each name is written in its own language, so it stays readable whatever language is
        // active. A code not listed here leaves the previous label in place.
        switch(GameplayOptions.Instance.language)
        {
            case "ces":
                visibleText.text = "Čeština";
                break;
            case "slk":
                visibleText.text = "Slovenčina";
                break;
            case "eng":
                visibleText.text = "English";
                break;
            case "fra":
                visibleText.text = "Français";
                break;
            case "ita":
                visibleText.text = "Italiano";
                break;
            case "deu":
                visibleText.text = "Deutsch";
                break;
            case "spa":
                visibleText.text = "Español";
                break;
            case "rus":
                visibleText.text = "Pусский";
                break;
            case "pol":
                visibleText.text = "Polski";
                break;
            case "kor":
                visibleText.text = "한국어";
                break;
            case "zho":
                visibleText.text = "繁體字";
                break;
            case "zhs":
                visibleText.text = "简化字";
                break;
            case "jpn":
                visibleText.text = "日本語";
                break;

        }
    }

    public override void Clicked(int dir)
    {
        // The base call plays the click sound, fires the row's navigate event and flashes the
        // arrow before the language changes.
        base.Clicked(dir);

        // Every click marks the language as changed, and OnDisable clears that flag before
        // removing the highlight.
        GameplayOptions.Instance.ChangeLanguage(dir);
        m_langChanged = true;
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

    protected override void OnDisable()
    {
        if(m_langChanged)
        {
            m_langChanged = false;
        }
        base.Deselected();
    }
}
