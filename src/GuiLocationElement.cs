/*
 * A row in the raid location scroller that shows one GuiRaidMenu.Location. Each OnSet first resets
 * the row, then sets it up either as a region header (60 tall, divider line, main title) or as a
 * sublocation (subtitle colored by its grayed-out state, optional quest tracker). Selecting a
 * sublocation highlights the row and tells the raid menu to select the matching map item and show
 * its sprite and text. Content that is not a Location is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiLocationElement : Gui.Scroll.AScrollerElement
{
    protected override void OnSet()
    {
        // Reset runs first so nothing from earlier content, such as height, line, color or
        // tracker, carries over when OnSet runs again.
        this.Reset();
        if (!(base.HolderContent is GuiRaidMenu.Location))
        {
            return;
        }
        GuiRaidMenu.Location location = base.HolderContent as GuiRaidMenu.Location;
        if (location.isSubLocation)
        {
            this.subLocation.text = GFLanguageManager.GetTextValue(location.name);
            // The grayed-out entry is the one RefillLocations treats as current, and it uses a
            // different color.
            if (location.isGrayedOut)
            {
                this.subLocation.color = ColorsConfig.GuiColors.ITEM_EQUIPPED;
            }
            else
            {
                this.subLocation.color = ColorsConfig.GuiColors.PRIMARY_ACCENT_B;
            }
            this.subLocation.gameObject.SetActive(true);
            if (location.isQuestMarker && this.questTracker)
            {
                this.questTracker.gameObject.SetActive(true);
            }
        }
        else
        {
            if (this.rect)
            {
                this.rect.sizeDelta = new Vector2(this.rect.sizeDelta.x, 60f);
            }
            if (this.line)
            {
                this.line.SetActive(true);
            }
            this.mainLocation.text = GFLanguageManager.GetTextValue(location.name);
            this.mainLocation.gameObject.SetActive(true);
        }
        // Only in this scene, and only for this one map path, does the row subscribe to tutorial
        // closing.
        if (Scenes.GetCurrentSceneName() == "ch1_sacred_tombs" && location.mapPath == "ch1_house_cellar")
        {
            // Removing the handler before adding it keeps repeated OnSet calls from registering it
            // twice.
            TutorialMessage.tutorialCloseDelegate -= this.OnTutorialClosed;
            TutorialMessage.tutorialCloseDelegate += this.OnTutorialClosed;
        }
    }

    /// <summary>
    /// When the tutorial closes and a gamepad is in use, this row is selected again in the list.
    /// </summary>
    private void OnTutorialClosed()
    {
        if (GuiMain.Instance && GuiMain.Instance.raids && VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
        {
            GuiMain.Instance.raids.locationList.SelectElement(base.HolderContent);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        this.Reset();
    }

    /// <summary>
    /// Returns the row to its sublocation defaults: 25 tall, no line, both texts hidden, the
    /// tracker hidden, and the normal subtitle color.
    /// </summary>
    private void Reset()
    {
        if (this.selectorBg)
        {
            this.selectorBg.SetActive(false);
        }
        if (this.mainLocation)
        {
            this.mainLocation.gameObject.SetActive(false);
        }
        if (this.subLocation)
        {
            this.subLocation.gameObject.SetActive(false);
            this.subLocation.color = ColorsConfig.GuiColors.PRIMARY_ACCENT_B;
        }
        if (this.questTracker)
        {
            this.questTracker.gameObject.SetActive(false);
        }
        if (this.rect)
        {
            this.rect.sizeDelta = new Vector2(this.rect.sizeDelta.x, 25f);
        }
        if (this.line)
        {
            this.line.SetActive(false);
        }
    }

    protected override void OnSelect()
    {
        if (!(base.HolderContent is GuiRaidMenu.Location))
        {
            return;
        }
        // Selection changes are ignored while a tutorial message is showing.
        if (TutorialMessage.visible)
        {
            return;
        }
        GuiRaidMenu.Location location = base.HolderContent as GuiRaidMenu.Location;
        // Selecting a header row does nothing beyond the checks above.
        if (location.isSubLocation)
        {
            GuiMain.Instance.raids.SelectMapLocation(location);
            this.selectorBg.SetActive(true);
            GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);
            if (this.subLocation)
            {
                this.subLocation.color = ColorsConfig.GuiColors.TEXT_SELECTOR_DEFAULT;
            }
            if (GuiMain.Instance && GuiMain.Instance.raids)
            {
                GuiRaidItem guiSublocationElement = GuiMain.Instance.raids.GetGuiSublocationElement(location.name);
                if (guiSublocationElement)
                {
                    guiSublocationElement.Select();
                }
                GuiMain.Instance.raids.SetSublocationSpriteAndText(location.name);
            }
        }
    }

    protected override void OnDeselect()
    {
        if (!(base.HolderContent is GuiRaidMenu.Location))
        {
            return;
        }
        if (TutorialMessage.visible)
        {
            return;
        }
        this.selectorBg.SetActive(false);
        if (GuiMain.Instance && GuiMain.Instance.raids)
        {
            GuiLocationList locationList = GuiMain.Instance.raids.locationList;
            // When the list is missing, the method returns here and the subtitle color stays as it
            // was.
            if (!locationList)
            {
                return;
            }
            this.m_lastSelectedElementIndex = locationList.SelectedElementIndex;
        }
        GuiRaidMenu.Location location = base.HolderContent as GuiRaidMenu.Location;
        // Restores the same color rule that OnSet applies.
        if (location.isSubLocation && this.subLocation)
        {
            if (location.isGrayedOut)
            {
                this.subLocation.color = ColorsConfig.GuiColors.ITEM_EQUIPPED;
            }
            else
            {
                this.subLocation.color = ColorsConfig.GuiColors.PRIMARY_ACCENT_B;
            }
        }
    }

    public GameObject selectorBg;

    public GuiColoredText mainLocation;

    public Text subLocation;

    public GameObject questTracker;

    public RectTransform rect;

    public GameObject line;

    private int m_lastSelectedElementIndex = -1;
}
