/*
 * Drives one talent slot button: its Locked, Unlocked or Used state, its selected and unselected
 * sprites, drag-and-drop of a talent onto it, and gamepad submit and select. Drop and submit set
 * GuiTalents flags and call GuiTalentList.LearnTalent, which asks for confirmation and then calls
 * StoreTalentToSlot. The slot finds its own index by searching talents.talentSlots, so the
 * index-based calls rely on it being in that list.
 */
using Gui;
using UnityEngine;
using UnityEngine.UI;

public class GuiTalentSlot : MonoBehaviour
{
	public enum TalentStates
	{
		Locked,
		Unlocked,
		Used
	}

	[Header("Talent Slot Config")]
	public Selectable selectable;

	public Image background;

	public Image foreground;

	public int requiredLevel;

	public Text requiredLevelText;

	public Sprite locked;

	public Sprite lockedBackground;

	public Sprite lockedBackgroundSelected;

	public Sprite unlocked;

	public Sprite unlockedBackground;

	public Sprite unlockedBackgroundSelected;

	public GameObject plus;

	public DragAndDropTarget dropTarget;

	public GuiTalents talents;

	private TalentStates m_talentState;

	/// <summary>
	/// True while a dragged talent's icon is previewed here, so UpdateIconState leaves the
	/// foreground alone.
	/// </summary>
	private bool m_drag = false;

	private void Awake()
	{
		// Only an Unlocked slot accepts a drag, and only of an RPGSkill.
		dropTarget.OnEnter(delegate(object content)
		{
			if (m_talentState == TalentStates.Unlocked && content is RPGSkill)
			{
				return true;
			}
			return false;
		});
		dropTarget.OnImageArrive(delegate(object content)
		{
			if (m_talentState == TalentStates.Unlocked && content is RPGSkill)
			{
				foreground.sprite = (content as RPGSkill).icon;
				foreground.SetNativeSize();
				background.sprite = unlockedBackgroundSelected;
				background.material = GuiResources.Instance.material_AlphaPremultiply;
				m_drag = true;
			}
		});
		// Leaving the slot restores the empty Unlocked look and ends the preview.
		dropTarget.OnExit(delegate
		{
			if (m_talentState == TalentStates.Unlocked)
			{
				foreground.sprite = unlocked;
				plus.SetActive(value: true);
				background.sprite = unlockedBackground;
				m_drag = false;
				GuiAudio.PlaySFX(GuiAudio.SFX.SFX_REMOVE_SKILL_FROM_SLOT);
			}
		});
		// A drop records the talent and this slot's index and arms waitingForSlot, so LearnTalent
		// goes straight to its confirmation step.
		dropTarget.OnDrop(delegate(object content)
		{
			if (m_talentState == TalentStates.Unlocked && content is RPGSkill)
			{
				foreground.sprite = (content as RPGSkill).icon;
				foreground.SetNativeSize();
				talents.selectedTalent = (content as RPGSkill);
				talents.currentlySelected = GetCurrentTalentSlotIndex();
				talents.waitingForSlot = true;
				talents.talentList.LearnTalent();
				return true;
			}
			return false;
		});
	}

	public void DisableDrag()
	{
		m_drag = false;
	}

	public void UnlockTalentSlot()
	{
		SetTalentSlotState(TalentStates.Unlocked);
		requiredLevelText.gameObject.SetActive(value: false);
	}

	public void LockTalentSlot()
	{
		SetTalentSlotState(TalentStates.Locked);
		// Example: requiredLevel 5 shows " 5".
		requiredLevelText.text = " " + requiredLevel;
		requiredLevelText.gameObject.SetActive(value: true);
	}

	public void SetTalentSlotState(TalentStates state)
	{
		m_talentState = state;
	}

	public TalentStates GetTalentSlotState()
	{
		return m_talentState;
	}

	/// <summary>
	/// Registers the talent under the slot index in the player's storedTalents and marks the slot
	/// Used; with no player nothing changes.
	/// </summary>
	public void StoreTalentToSlot(TalentRPGSkill talent, int slot)
	{
		if (Game.player)
		{
			Game.player.storedTalents.Add(slot, talent);
			SetTalentSlotState(TalentStates.Used);
		}
	}

	/// <summary>
	/// The selected and unselected looks differ in background sprite and material. A selected
	/// Unlocked slot shows the pending talent's icon while waitingForSlot is set. Afterwards the
	/// foreground is forced to 64 by 64 and the background takes its sprite's native size.
	/// </summary>
	public void UpdateIconState(bool selected = false)
	{
		if (!selected)
		{
			switch (m_talentState)
			{
			case TalentStates.Locked:
				background.sprite = lockedBackground;
				background.material = null;
				foreground.sprite = locked;
				plus.SetActive(value: false);
				break;
			case TalentStates.Unlocked:
				background.sprite = unlockedBackground;
				if (!m_drag)
				{
					foreground.sprite = unlocked;
					plus.SetActive(value: true);
				}
				break;
			case TalentStates.Used:
				background.sprite = lockedBackground;
				requiredLevelText.gameObject.SetActive(value: false);
				background.material = null;
				plus.SetActive(value: false);
				break;
			}
		}
		else
		{
			switch (m_talentState)
			{
			case TalentStates.Locked:
				background.sprite = lockedBackgroundSelected;
				background.material = GuiResources.Instance.material_AlphaPremultiply;
				foreground.sprite = locked;
				plus.SetActive(value: false);
				break;
			case TalentStates.Unlocked:
				background.sprite = unlockedBackgroundSelected;
				background.material = GuiResources.Instance.material_AlphaPremultiply;
				if (!m_drag)
				{
					if (!GuiMain.Instance.talents.waitingForSlot)
					{
						foreground.sprite = unlocked;
						plus.SetActive(value: true);
					}
					else
					{
						foreground.sprite = GuiMain.Instance.talents.selectedTalent.icon;
						plus.SetActive(value: false);
					}
				}
				break;
			case TalentStates.Used:
				background.sprite = lockedBackgroundSelected;
				background.material = GuiResources.Instance.material_AlphaPremultiply;
				requiredLevelText.gameObject.SetActive(value: false);
				plus.SetActive(value: false);
				break;
			}
		}
		if (foreground)
		{
			foreground.GetComponent<RectTransform>().sizeDelta = new Vector2(64f, 64f);
		}
		if (background)
		{
			background.SetNativeSize();
		}
	}

	/// <summary>
	/// Writes to lastSelected, not currentlySelected.
	/// </summary>
	private void SetCurrentTalentSlot()
	{
		for (int i = 0; i < talents.talentSlots.Count; i++)
		{
			if (talents.talentSlots[i] == this)
			{
				talents.lastSelected = i;
			}
		}
	}

	private int GetCurrentTalentSlotIndex()
	{
		for (int i = 0; i < talents.talentSlots.Count; i++)
		{
			if (talents.talentSlots[i] == this)
			{
				return i;
			}
		}
		// -1 when this slot is not in talentSlots.
		return -1;
	}

	/// <summary>
	/// Handles gamepad input only: keyboard and mouse, the "rat_meta" player and Used slots return
	/// early. With enough level, a pending waitingForSlot is completed through LearnTalent.
	/// Otherwise waitingForLearn is set, so a later LearnTalent call skips its first phase. Below
	/// requiredLevel, a message box shows the level.
	/// </summary>
	public void SubmitSlot()
	{
		if (!Game.player)
		{
			return;
		}
		if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse || Game.player.uniqueName == "rat_meta" || GetTalentSlotState() == TalentStates.Used)
		{
			return;
		}
		if (Game.player.level >= requiredLevel)
		{
			SetCurrentTalentSlot();
			if (talents.waitingForSlot)
			{
				talents.talentList.LearnTalent();
				return;
			}
			talents.EnableSlotInteraction(false, false);
			talents.waitingForLearn = true;
			talents.talentSlots[talents.currentlySelected].background.sprite = talents.talentSlots[talents.currentlySelected].lockedBackgroundSelected;
		}
		else
		{
			MessageBox.Show(string.Format(GFLanguageManager.GetTextValue(90048), requiredLevel));
		}
	}

	public void SelectSlot()
	{
		if (Game.player)
		{
			// Reachable slots that are not Used refresh the talents view; locked or filled slots
			// refresh it as empty.
			if (Game.player.level >= requiredLevel && GetTalentSlotState() != TalentStates.Used)
			{
				talents.Refresh();
			}
			else
			{
				talents.RefreshEmpty();
			}
			UpdateIconState(selected: true);
			switch (GetTalentSlotState())
			{
			case TalentStates.Locked:
				GuiPopUpManager.ShowPopUpTalentDefault(TalentStates.Locked, requiredLevel);
				break;
			case TalentStates.Unlocked:
				GuiPopUpManager.ShowPopUpTalentDefault(TalentStates.Unlocked, requiredLevel);
				break;
			case TalentStates.Used:
				// Used slots show the talent stored under this slot's index.
				GuiPopUpManager.ShowPopUpTalent(Game.player.storedTalents[GetCurrentTalentSlotIndex()]);
				break;
			}
			talents.currentlySelected = GetCurrentTalentSlotIndex();
			GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);
			if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
			{
				VInput.ResetInput();
			}
		}
	}

	public void DeselectSlot()
	{
		// While a message box is open, such as the learn confirmation, the selected look is kept.
		if (!MessageBox.visible)
		{
			UpdateIconState();
		}
	}
}
