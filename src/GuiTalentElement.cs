/*
 * Shows one talent in a scroller. OnSet draws its name and icon, graying it and showing a lock
 * when GuiTalentList.Instance.IsValid rejects it. Selecting the element highlights it, opens the
 * talent popup and registers the LearnTalent action. A double left click learns the talent
 * directly, and dragging hands its skill to the drag-and-drop object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Gui.Scroll;

public class GuiTalentElement : AScrollerElement
{
    #region Variables
    
    public Image background;
    public Image foreground;
    public GameObject selectorBg;
    public Text text;

    public Sprite highlighted;
    public Sprite disabled;

	public Material grayscaleMaterial;

	public GameObject lockIcon;

    public Gui.DragAndDropObject dragObject;

    private float m_lastClickTime;
    /// <summary>
    /// Seconds allowed between two left clicks for them to count as a double click.
    /// </summary>
    private const float DoubleClickLimit = 0.4f;

    #endregion

    protected override void Awake()
    {
        base.Awake();
        // The drag supplies content only when it is an RPGSkill, recording the player's uniqueName
        // (or an empty string with no player) on the talents window; otherwise it supplies null.
        dragObject.OnDrag(() =>
        {
            if (HolderContent is RPGSkill)
            {
                if (GuiMain.Instance && GuiMain.Instance.talents) GuiMain.Instance.talents.currentCharacter = Game.player ? Game.player.uniqueName : string.Empty;
                return HolderContent as RPGSkill;
            }
            return null;
        });

        dragObject.OnEndDrag(() =>
        {
        });
    }

    private void OnEnable()
	{
		text.gameObject.SetActive(true);
		selectorBg.SetActive(false);
	}

	protected override void OnSet()
    {
        // Only talent content is drawn; other content leaves the element as it was.
        if (!(HolderContent is TalentRPGSkill)) return;
        var talent = HolderContent as TalentRPGSkill;

        background.sprite = disabled;
        background.material = null;
        background.SetNativeSize();

        text.text = GFLanguageManager.GetTextValue(talent.skillName._key);
        foreground.sprite = talent.icon;
        foreground.SetNativeSize();

        if (GuiTalentList.Instance.IsValid(talent, false))
        {
            foreground.material = null;
			lockIcon.SetActive(false);
		}
        else
        {
			// The grayscale material also serves as the locked marker that OnSelect checks.
			foreground.material = grayscaleMaterial;
			lockIcon.SetActive(true);
		}

        gameObject.SetActive(true);
		selectorBg.SetActive(false);
    }

    protected override void OnSelect()
    {
        if(GuiTalentList.Instance && GuiTalentList.Instance.SelectedElementIndex == 0 && VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
        {
            VInput.ResetInput();
        }

        background.sprite = highlighted;
        background.material = GuiResources.Instance.material_AlphaPremultiply;
        background.SetNativeSize();

		selectorBg.SetActive(true);
        GuiPopUpManager.ShowPopUpTalent(HolderContent as TalentRPGSkill);
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);

        // A locked talent removes the LearnTalent action; an unlocked one registers it only while
        // the talents window waits for learning or has a free slot, and otherwise the registration
        // is left as it was.
        if (foreground.material == grayscaleMaterial)
        {
            InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.LearnTalent);
        }
        else if(GuiMain.Instance.talents.waitingForLearn || GuiMain.Instance.talents.GetFreeSlot())
        {
            InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.LearnTalent, GuiTalentList.Instance.LearnTalent);
        }

        if (GuiMain.Instance && GuiMain.Instance.talents) GuiMain.Instance.talents.currentCharacter = Game.player ? Game.player.uniqueName : string.Empty;
    }

    protected override void OnClick(PointerEventData.InputButton buttonPressed)
    {
        base.OnClick(buttonPressed);
        if (buttonPressed == PointerEventData.InputButton.Left)
        {
            // Time.realtimeSinceStartup ignores time scale, so double clicks still work when it is
            // zero. Example: clicks at 10.0 and 10.3 learn the talent; clicks at 10.0 and 10.5
            // don't.
            if (Time.realtimeSinceStartup <= m_lastClickTime + DoubleClickLimit)
            {
                GuiTalentList.Instance.LearnTalent();
            }
            m_lastClickTime = Time.realtimeSinceStartup;
        }
    }

    protected override void OnDeselect()
    {
        // Restores the unselected look from OnSet, without touching the popup or the LearnTalent
        // registration.
        background.sprite = disabled;
        background.material = null;
        background.SetNativeSize();

        selectorBg.SetActive(false);
    }
}
