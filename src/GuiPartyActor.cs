/*
 * Represents one actor slot on the party screen. It routes select, deselect, click and submit
 * events from its selectable into delegates the party screen subscribes to. It also supplies drag
 * and drop callbacks that move actors between slots through GuiMain.Instance.party. A set of state
 * methods switches the portrait sprite, the grayscale material and the overlay graphics for each
 * state the party screen applies, and Info holds the actor's data and converts to bool for null
 * tests.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

using Gui;

public class GuiPartyActor : MonoBehaviour
{
    [System.Serializable]
    public class Info
    {
        public string actorUniqueName;
        public Sprite actorSprite;
        public Sprite actorArt;
        public Sprite actorArtHidden;
        public TranslatableText actorNameText;
        public TranslatableText actorDescriptionText;

        /// <summary>
        /// Allows "if (info)" checks; true for any non-null Info.
        /// </summary>
        public static implicit operator bool(Info info)
        {
            return (info != null);
        }
    }

    [HideInInspector]
    public Info info;

    [Header("Components")]
    public DragAndDropObject dragObject;
    public DragAndDropTarget dropObject;
    /// <summary>
    /// Slot position. Only slot 0 has its interactability changed by SetInteractable. A drop from
    /// slot 0 selects that actor into this slot, and a drop from any slot above 1 swaps slots 2 and
    /// 3.
    /// </summary>
    public int index;
    public Selectable selectable;
    public Image actorImage;
    public GameObject selectionGraphic;
    public GameObject inpartyGraphic;
    public GameObject deadGraphic;
    public GameObject bannedGraphic;

    [Header("Resources")]
    public Material materialGrayScale;
    public Sprite notLearnedSprite;

    private Image m_raycastImage;

    public delegate void PartyActorSelected(GuiPartyActor guiPartyActor);
    public PartyActorSelected partyActorSelected;
    public PartyActorSelected partyActorDeselected;

    public delegate void PartyActorSubmitted();
    public PartyActorSubmitted partyActorSubmitted;
    public PartyActorSubmitted partyActorClicked;

    void Awake()
    {
        if (selectable)
        {
            // Reuses or adds an EventTrigger on the selectable and routes its four events to the
            // handlers below.
            EventTrigger eventTrigger = selectable.gameObject.GetComponent<EventTrigger>();
            if (!eventTrigger)
            {
                eventTrigger = selectable.gameObject.AddComponent<EventTrigger>();
            }

            if (eventTrigger)
            {
                UtilsGui.AddEntry(eventTrigger, EventTriggerType.Select, delegate (BaseEventData eventData) { OnSelect(); });
                UtilsGui.AddEntry(eventTrigger, EventTriggerType.Deselect, delegate (BaseEventData eventData) { OnDeselect(); });
                UtilsGui.AddEntry(eventTrigger, EventTriggerType.PointerClick, delegate (BaseEventData eventData) { OnClick(); });
                UtilsGui.AddEntry(eventTrigger, EventTriggerType.Submit, delegate (BaseEventData eventData) { OnSubmit(); });
            }

            // A transparent Image is added when missing so the object can receive raycasts;
            // SetInteractable toggles its raycastTarget.
            m_raycastImage = selectable.gameObject.GetComponent<Image>();
            if (!m_raycastImage)
            {
                m_raycastImage = selectable.gameObject.AddComponent<Image>();
                m_raycastImage.color = new Color(0f, 0f, 0f, 0f);
            }

            if (!selectable.gameObject.GetComponent<GraphicRaycaster>())
            {
                selectable.gameObject.AddComponent<GraphicRaycaster>();
            }
        }

        if (dragObject)
        {
            // The drag payload is this slot, or null (no drag) when there is no info, the actor is
            // banned, or the party reports this as its main slot.
            dragObject.OnDrag(() => { 
                if (info == null) { return null; }
                if (PlayerManager.IsPlayerBanned(info.actorUniqueName) || (GuiMain.Instance && GuiMain.Instance.party && GuiMain.Instance.party.IsMain(this))) { return null; }
                return this; 
            });
            dragObject.OnEndDrag(() => {});
        }
            
        if (dropObject)
        {
            // Accepts only GuiPartyActor payloads while the party exists, and then returns true
            // even if nothing changed. From slot 0, if the actor is already active in the other of
            // slots 2 and 3, those slots are swapped first and then the actor is set into this
            // slot. Example: dropping onto slot 2 an actor already active in slot 3 swaps 2 and 3,
            // then selects it for slot 2. A drag from slot 2 or higher always swaps 2 and 3.
            dropObject.OnDrop((object content) => {
                if (content != null && content is GuiPartyActor)
                {
                    GuiPartyActor guiPartyActor = (content as GuiPartyActor);
                    if (GuiMain.Instance && GuiMain.Instance.party)
                    {
                        if (guiPartyActor.index == 0)
                        {
                            if (index == 2 && guiPartyActor.info.actorUniqueName == GuiMain.Instance.party.GetActivePlayerUniqueName(3))
                            {
                                GuiMain.Instance.party.SwapSlots(2, 3);
                            }
                            if (index == 3 && guiPartyActor.info.actorUniqueName == GuiMain.Instance.party.GetActivePlayerUniqueName(2))
                            {
                                GuiMain.Instance.party.SwapSlots(2, 3);
                            }

                            GuiMain.Instance.party.SetSelectedActor(guiPartyActor, index);
                        }
                        if (guiPartyActor.index > 1)
                        {
                            GuiMain.Instance.party.SwapSlots(2, 3);
                        }
                        return true;
                    }
                }
                return false;
            });
        }
    }
    public void OnSelect()
    {
        if (selectionGraphic)
        {
            selectionGraphic.SetActive(true);
        }

        if (partyActorSelected != null)
        {
            partyActorSelected(this);
        }
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);
    }

    public void OnDeselect()
    {
        if (selectionGraphic)
        {
            selectionGraphic.SetActive(false);
        }
        if (partyActorDeselected != null)
        {
            partyActorDeselected(this);
        }
    }

    public void OnSubmit()
    {
        if (partyActorSubmitted != null)
        {
            partyActorSubmitted();
        }
    }

    public void OnClick()
    {
        // With keyboard/mouse, a click is ignored when there is no info or the actor is not active
        // in the party; a gamepad click always goes through. Because a click runs OnSubmit,
        // partyActorSubmitted fires before partyActorClicked.
        if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse &&
            GuiMain.Instance && GuiMain.Instance.party && (!info || GuiMain.Instance.party.GetActiveState(info.actorUniqueName) == false))
        {
            return;
        }

        OnSubmit();

        if (partyActorClicked != null)
        {
            partyActorClicked();
        }
    }
		
	/// <summary>
	/// Slots other than 0 return at once. Needs m_raycastImage, which Awake creates whenever
	/// selectable is set.
	/// </summary>
	private void SetInteractable(bool interactable)
	{
		if (index != 0)
		{
			return;
		}

		if (selectable)
		{
			selectable.interactable = interactable;
			m_raycastImage.raycastTarget = interactable;
		}
	}

    /// <summary>
    /// Returns the slot to its not-learned look: it fires deselect, makes slot 0 non-interactable,
    /// shows notLearnedSprite with no material and hides all three overlays.
    /// </summary>
    public void Reset()
    {
        OnDeselect();

        SetInteractable(false);

        if (actorImage)
        {
            actorImage.sprite = notLearnedSprite;
            actorImage.material = null;
        }

        if (inpartyGraphic)
        {
            inpartyGraphic.SetActive(false);
        }

        if (bannedGraphic)
        {
            bannedGraphic.SetActive(false);
        }

        if (deadGraphic)
        {
            deadGraphic.SetActive(false);
        }
    }

    /// <summary>
    /// The in-party overlay is only ever turned on here, never off, so clearing it needs a prior
    /// Reset. A dead actor gets the dead overlay and the grayscale material; otherwise the material
    /// is cleared.
    /// </summary>
    public void SetLearned(bool equipped = false, bool dead = false)
    {
        SetInteractable(true);

        if (actorImage && info)
        {
            actorImage.sprite = info.actorSprite;
        }

        if (equipped && inpartyGraphic)
        {
            inpartyGraphic.SetActive(true);
        }

        if (dead)
        {
            if (deadGraphic)
            {
                deadGraphic.SetActive(true);
            }

            if (actorImage)
            {
                actorImage.material = materialGrayScale;
            }
        }
        else
        {
            if (actorImage)
            {
                actorImage.material = null;
            }
        }
    }

    /// <summary>
    /// Greys the sprite only when info is set, then shows the banned overlay; the other overlays
    /// keep their current state.
    /// </summary>
    public void SetBanned()
    {
        SetInteractable(true);

        if (actorImage && info)
        {
            actorImage.sprite = info.actorSprite;
            actorImage.material = materialGrayScale;
        }

        if (bannedGraphic)
        {
            bannedGraphic.SetActive(true);
        }
    }

    /// <summary>
    /// Sets the selection graphic directly, without firing partyActorSelected.
    /// </summary>
    public void SetAssignment(bool selected = false)
    {
        SetInteractable(true);

        if (actorImage)
        {
            if (info)
            {
                actorImage.sprite = info.actorSprite;
            }

            actorImage.material = null;
        }

        if (selectionGraphic)
        {
            selectionGraphic.SetActive(selected);
        }
    }

    /// <summary>
    /// Like Reset, but leaves slot 0 interactable and does not call OnDeselect.
    /// </summary>
    public void ResetAssignment()
    {
        SetInteractable(true);

        if (actorImage)
        {
            actorImage.sprite = notLearnedSprite;
            actorImage.material = null;
        }

        if (inpartyGraphic)
        {
            inpartyGraphic.SetActive(false);
        }

        if (bannedGraphic)
        {
            bannedGraphic.SetActive(false);
        }

        if (deadGraphic)
        {
            deadGraphic.SetActive(false);
        }
    }
}
