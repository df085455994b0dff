/*
 * Picks which main-menu scene root to show each time the component is enabled. The Halloween root
 * is shown when the current holiday is Halloween and the Halloween event option is on; otherwise
 * the normal root is shown. The matching noise switcher is then told to jump instantly to its
 * real-world state.
 */
using UnityEngine;

public class GuiMainMenuSceneSwitcher : MonoBehaviour
{
    [Header("Scenes")]
    public Transform normal;
    public Transform halloween;

    public main_menu_dream_noise normalSwitcher;
    public main_menu_dream_noise halloweenSwitcher;

    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        // Does nothing unless both roots are assigned; a holiday type other than None or Halloween
        // leaves both roots as they were.
        if (normal && halloween)
        {
            switch (Game.CurrentHolidayType())
            {
                case HolidaySwitcher.HolidayType.None:
                    SetDefaultMainMenu();
                    break;
                case HolidaySwitcher.HolidayType.Halloween:
                    if (GameplayOptions.Instance.halloweenEventEnabled)
                    {
                        normal.gameObject.SetActive(false);
                        halloween.gameObject.SetActive(true);
                        halloweenSwitcher.ForceInstantRealWorld(1);
                    }
                    else
                    {
                        SetDefaultMainMenu();
                    }
                    break;
            }
        }
    }

    private void SetDefaultMainMenu()
    {
        halloween.gameObject.SetActive(false);
        normal.gameObject.SetActive(true);
        normalSwitcher.ForceInstantRealWorld(0);
    }
}
