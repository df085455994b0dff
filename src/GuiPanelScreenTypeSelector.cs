/*
 * Mirrors GuiMain's inventory, map and journal enabled flags onto three highlight images, first in
 * Start and then each frame in Update, writing an image only when its flag differs. The skills
 * image is turned off in Start and not touched again. Without GuiMain.Instance all four images
 * stay off.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiPanelScreenTypeSelector : MonoBehaviour
{
    public Image inventoryImgActive;
    public Image skillsImgActive;
    public Image mapImgActive;
    public Image journalImgActive;

    void Start()
    {
        inventoryImgActive.enabled = false;
        skillsImgActive.enabled = false;
        mapImgActive.enabled = false;
        journalImgActive.enabled = false;

        if (GuiMain.Instance)
        {
            inventoryImgActive.enabled = GuiMain.Instance.inventoryEnabled;
            mapImgActive.enabled = GuiMain.Instance.mapEnabled;
            journalImgActive.enabled = GuiMain.Instance.journalEnabled;
        }
    }

    void Update()
    {
        if (GuiMain.Instance)
        {
            if (inventoryImgActive.enabled != GuiMain.Instance.inventoryEnabled)
            {
                inventoryImgActive.enabled = GuiMain.Instance.inventoryEnabled;
            }

            if (mapImgActive.enabled != GuiMain.Instance.mapEnabled)
            {
                mapImgActive.enabled = GuiMain.Instance.mapEnabled;
            }

            if (journalImgActive.enabled != GuiMain.Instance.journalEnabled)
            {
                journalImgActive.enabled = GuiMain.Instance.journalEnabled;
            }
        }
    }

    public void ActivateInventory()
    {
    }

    public void ActivateSkills()
    {
    }

    public void ActivateJournal()
    {
    }

    public void ActivateMap()
    {
    }
}
