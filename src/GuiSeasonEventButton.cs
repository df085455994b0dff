/*
 * Row for turning the seasonal event on or off; clicks change it only while
 * Game.CurrentHolidayDateAvailable reports Halloween. OnEnable snapshots halloweenEventEnabled and
 * labels the row. Clicked toggles the option and relabels. OnDisable asks switcher to refresh if
 * the value differs from the snapshot.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class GuiSeasonEventButton : GuiRowButton
{
    public Text visibleText;
    public Text buttonDescription;
    [HideInInspector]
    public int currentIndex = 0;
    Button m_button;

    [HideInInspector]
    private bool currentValue = false;
    public GuiMainMenuSceneSwitcher switcher;

    private bool m_oldValue;

    // Use this for initialization
    void Start ()
    {
        m_button = GetComponent<Button> ();
        ResetButton();
    }

    public void ResetButton()
    {
        if(visibleText == null)
        {
            return;
        }
        HolidaySwitcher.HolidayType holidayType = Game.CurrentHolidayDateAvailable();
        // Only Halloween reloads currentValue and the description. Any other result keeps the last
        // currentValue, so the label shows whatever was read last.
        switch (holidayType)
        {
            case HolidaySwitcher.HolidayType.None:
                break;
            case HolidaySwitcher.HolidayType.Halloween:
                currentValue = GameplayOptions.Instance.halloweenEventEnabled;
                buttonDescription.text = GFLanguageManager.GetTextValue(204413);
                break;
            default:
                break;
        }



        if (currentValue)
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
        HolidaySwitcher.HolidayType holidayType = Game.CurrentHolidayDateAvailable();
        switch (holidayType)
        {
            case HolidaySwitcher.HolidayType.None:
                break;
            case HolidaySwitcher.HolidayType.Halloween:
                GameplayOptions.Instance.ChangeHalloweenEvent();
		        break;
            default:
                break;
        }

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
        // Example: enabled with the event off, one click on a Halloween date turns it on,
        // currentValue becomes true, and switcher.Refresh runs on disable. Two clicks restore
        // false and skip the refresh.
        if (m_oldValue != currentValue && switcher)
        {
            switcher.Refresh();
        }
        base.Deselected();
    }

    void OnEnable()
    {
        // Reads the setting whatever the date, unlike ResetButton.
        currentValue = GameplayOptions.Instance.halloweenEventEnabled;
        buttonDescription.text = GFLanguageManager.GetTextValue(204413);

        m_oldValue = GameplayOptions.Instance.halloweenEventEnabled;

        if (currentValue)
        {
            visibleText.text = GFLanguageManager.GetTextValue(1246);
        }
        else
        {
            visibleText.text = GFLanguageManager.GetTextValue(1247);
        }
    }
}
