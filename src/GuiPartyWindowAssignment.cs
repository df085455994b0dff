/*
 * A two-slot party assignment panel: it shows two portrait images and two selectable actor slots,
 * lets the player place a pending actor into either slot, and reports the chosen slot through
 * partyActorChosen. Set stores the existing slot infos and the pending actor, then redraws.
 * Selecting a slot through the GuiPartyActor callbacks updates m_selectedIndex and redraws with
 * the pending actor in that slot. Submitting passes the index to the callback, while Back passes 0
 * and refreshes the active party. OnEnable wires the slot callbacks and input buttons, and
 * OnDisable clears them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GuiPartyWindowAssignment : MonoBehaviour
{
    /// <summary>
    /// The argument is 1 for actor3, 2 for actor4, or 0 when no slot is chosen (Back, or submit
    /// after deselection).
    /// </summary>
    public delegate void PartyActorSelected(int i);

    public Sprite   emptySprite;

    public Image    image1;
    public Image    image2;
    public GuiPartyActor actor3;
    public GuiPartyActor actor4;

    [HideInInspector]
    public PartyActorSelected partyActorChosen;

    private GuiPartyActor.Info m_actorInfo3;
    private GuiPartyActor.Info m_actorInfo4;
    private GuiPartyActor.Info m_actorInfoToAdd;

    /// <summary>
    /// The value is 0 when no slot is selected, 1 for actor3 and 2 for actor4. It picks the branch
    /// in RefreshGrpahics, and Reset does not clear it.
    /// </summary>
    private int                     m_selectedIndex;
    /// <summary>
    /// The flag is raised on enable for any non-keyboard/mouse device and is consumed once by the
    /// next Update.
    /// </summary>
    private bool                    m_needSelectSecond;

    // -------------------------------------------------------------------

    void OnEnable()
    {
        // With a controller, a slot must hold focus for navigation to work, so focus is handed to
        // actor4 on the following frame.
        m_needSelectSecond = VInput.lastActiveDevice != VInput.InputDevice.KeyboardMouse;

        if (actor3)
        {
            actor3.partyActorSelected    = OnActorSelected;
            actor3.partyActorDeselected  = OnActorDeselected;
            actor3.partyActorSubmitted   = OnActorSubmitted;
        }
        if (actor4)
        {
            actor4.partyActorSelected   = OnActorSelected;
            actor4.partyActorDeselected = OnActorDeselected;
            actor4.partyActorSubmitted  = OnActorSubmitted;
        }

        SetInteractable(true);
        InventoryButtonsController.UnregisterAllButon();
        // Confirm gets no handler here; submission arrives through each slot's partyActorSubmitted
        // instead.
        InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Confirm, null);
        InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Back, BackButton);
        InventoryHintsController.UnregisterAllHints();
        InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Back);
    }

    // -------------------------------------------------------------------

    void OnDisable()
    {
        if (actor3)
        {
            actor3.partyActorSelected = null;
            actor3.partyActorDeselected = null;
            actor3.partyActorSubmitted = null;
        }
        if (actor4)
        {
            actor4.partyActorSelected = null;
            actor4.partyActorDeselected = null;
            actor4.partyActorSubmitted = null;
        }

        SetInteractable(false);
        InventoryButtonsController.UnregisterAllButon();
    }

    // -------------------------------------------------------------------

    void Update()
    {
        if (m_needSelectSecond)
        {
            // The flag is cleared before the focus call, so focus is only forced once per enable.
            m_needSelectSecond = false;
            if (EventSystem.current)
            {
                EventSystem.current.SetSelectedGameObject(actor4.selectable.gameObject);
            }
        }
    }

    // -------------------------------------------------------------------

    public void Reset()
    {
        if (image1)
        {
            image1.sprite = emptySprite;
        }

        if (image2)
        {
            image2.sprite = emptySprite;
        }

        if (actor3)
        {
            actor3.info = null;
            actor3.Reset();
        }

        if (actor4)
        {
            actor4.info = null;
            actor4.Reset();
        }

        m_actorInfoToAdd = null;
    }

    // -------------------------------------------------------------------

    public void SetInteractable(bool value)
    {
        if (actor3 && actor3.selectable)
        {
            actor3.selectable.interactable = value;
        }
        if (actor4 && actor4.selectable)
        {
            actor4.selectable.interactable = value;
        }
    }

    // -------------------------------------------------------------------

    public void Set(Sprite sprite1, Sprite sprite2, GuiPartyActor.Info actorInfo3, GuiPartyActor.Info actorInfo4, GuiPartyActor.Info actorInfoToAdd, bool refreshOnly = false)
    {
        // Reset clears both slots and the pending actor before the new values are stored, so
        // nothing from a previous Set remains on screen.
        Reset();

        if (image1)
        {
            image1.sprite = sprite1 ?? emptySprite;
        }
        if (image2)
        {
            image2.sprite = sprite2 ?? emptySprite;
        }

        m_actorInfo3 = actorInfo3;
        m_actorInfo4 = actorInfo4;
        m_actorInfoToAdd = actorInfoToAdd;

        RefreshGrpahics(refreshOnly);
    }

    // -------------------------------------------------------------------

    private void RefreshGrpahics(bool refreshOnly = false)
    {
        if (!actor3 || !actor4) return;
        // Without a pending actor, only a refreshOnly call draws anything. A refreshOnly call
        // forces index 0, so the slots simply show the existing members unmarked.
        if (!m_actorInfoToAdd && !refreshOnly) return;
        if (refreshOnly) m_selectedIndex = 0;

        switch (m_selectedIndex)
        {
            case 0:
                if (m_actorInfo3)
                {
                    actor3.info = m_actorInfo3;
                    actor3.SetAssignment(false);
                }
                else
                {
                    actor3.ResetAssignment();
                }

                if (m_actorInfo4)
                {
                    actor4.info = m_actorInfo4;
                    actor4.SetAssignment(false);
                }
                else
                {
                    actor4.ResetAssignment();
                }
                break;
            case 1:
                // In case 1 the pending actor takes slot 3. Slot 4 shows m_actorInfo4, or
                // m_actorInfo3 if slot 4 was empty. For example, with one member in slot 3 and
                // none in slot 4, that member is shown moved into slot 4.
                actor3.info = m_actorInfoToAdd;
                actor3.SetAssignment(!refreshOnly);
                actor4.info = m_actorInfo4 ?? m_actorInfo3;
                if (actor4.info)
                {
                    actor4.SetAssignment(false);
                }
                else
                {
                    actor4.ResetAssignment();
                }
                break;
            case 2:
                // Case 2 mirrors case 1: the pending actor takes slot 4, and slot 3 falls back to
                // m_actorInfo4 when it was empty.
                actor4.info = m_actorInfoToAdd;
                actor4.SetAssignment(!refreshOnly);
                actor3.info = m_actorInfo3 ?? m_actorInfo4;
                if (actor3.info)
                {
                    actor3.SetAssignment(false);
                }
                else
                {
                    actor3.ResetAssignment();
                }
                break;
        }
    }

    // -------------------------------------------------------------------

    private void OnActorSelected(GuiPartyActor partyActor)
    {
        // Any actor that is not actor4 maps to index 1.
        m_selectedIndex = (partyActor == actor4) ? 2 : 1;
        RefreshGrpahics();
    }

    // -------------------------------------------------------------------

    private void OnActorDeselected(GuiPartyActor partyActor)
    {
        // Deselection restores the plain view of the existing members until another slot is
        // selected.
        m_selectedIndex = 0;
        RefreshGrpahics();
    }

    private void OnActorSubmitted()
    {
        partyActorChosen?.Invoke(m_selectedIndex);
    }

    // -------------------------------------------------------------------

    private void BackButton()
    {
        // Passing 0 tells the listener that no slot was chosen.
        partyActorChosen?.Invoke(0);

        GuiMain.Instance.party.RefreshActiveParty();
    }

    // -------------------------------------------------------------------
}
