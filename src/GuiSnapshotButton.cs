/*
 * Sends a snapshot slot's click, select and deselect to the in-game menu or to the main menu,
 * depending on two inspector flags, and uses index to identify the slot. If both flags are set,
 * the save path wins; if neither is set, the main menu's load path is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiSnapshotButton : MonoBehaviour
{
    /// <summary>
    /// Slot number passed to the menus. It is hidden from the inspector, so it is assigned from
    /// code.
    /// </summary>
    [HideInInspector]
    public int index;

    public Text mapName;
    public Text mapInfo;
    public bool inGameSaveSnapshot;
    public bool inGameLoadSnapshot;

    /// <summary>
    /// Ignored while a message box is showing, so a click behind an open dialog starts no save or
    /// load.
    /// </summary>
    public void OnClick()
    {
        if (!MessageBox.IsShown())
        {
            if (inGameSaveSnapshot)
            {
                GuiIngameMenu.Instance.SaveSnapshot(index, null);
            }
            else if (inGameLoadSnapshot)
            {
                GuiIngameMenu.Instance.LoadSnapshot(index);
            }
            else
            {
                GuiMainMenu.Instance.LoadSnapshot(index);
            }
        }
    }

    /// <summary>
    /// Records this button for the menu's scroll tracking before selecting it. The save and load
    /// cases use separate counters on the in-game menu.
    /// </summary>
    public void OnSelect(GuiSelector selector)
    {
        if (inGameSaveSnapshot)
        {
            GuiIngameMenu.Instance.SaveScrollCounter(this);
            GuiIngameMenu.Instance.SelectButton(selector);
        }
        else if (inGameLoadSnapshot)
        {
            GuiIngameMenu.Instance.LoadScrollCounter(this);
            GuiIngameMenu.Instance.SelectButton(selector);
        }
        else
        {
            GuiMainMenu.Instance.LoadScrollCounter(this);
            GuiMainMenu.Instance.SelectButton(selector);
        }
    }

    public void OnDeselect(GuiSelector selector)
    {
        if (inGameSaveSnapshot)
        {
            GuiIngameMenu.Instance.DeselectButton(selector);
        }
        else if (inGameLoadSnapshot)
        {
            GuiIngameMenu.Instance.DeselectButton(selector);
        }
        else
        {
            GuiMainMenu.Instance.DeselectButton(selector);
        }
    }
}
