/*
 * Keeps a scrollable list of talents for the talent screen and turns a chosen entry into a learned
 * passive skill. The list has two modes, held in full. The usable mode shows only talents that
 * IsValid accepts now. The full mode also appends talents that fail only their level, prerequisite
 * or attribute checks. LearnTalent works with the GuiTalents flags (waitingForSlot,
 * waitingForLearn, selectedTalent, currentlySelected) and with GuiTalentSlot to pick a slot, ask
 * for confirmation and store the talent.
 */
using System.Collections.Generic;
using Gui.Scroll;
using UnityEngine;
using UnityEngine.UI;

public class GuiTalentList : AScroller
{
	[HideInInspector]
	public static GuiTalentList Instance = null;

	/// <summary>
	/// Set when a refill produced no entries; OnDisable then calls talents.RefreshEmpty once and
	/// clears it.
	/// </summary>
	private bool m_refreshEmpty = false;

	/// <summary>
	/// False means the usable list is shown and true means the full list; the showUsable toggle
	/// mirrors it inverted.
	/// </summary>
	private bool m_full;

	public Toggle showUsable;

	public GuiTalents talents;

	public bool full
	{
		get
		{
			return m_full;
		}
		set
		{
			m_full = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		GoToTop(true);
		VInput.onInputDeviceChanged += ChangeDevice;
		// Every enable starts in usable mode, so the toggle is switched on and the usable list is
		// built below.
		full = false;
		if (showUsable)
		{
			showUsable.gameObject.SetActive(value: true);
			showUsable.isOn = !full;
		}
		RefillUsableTalentList();
		InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SetTalentVisibility, SwitchTalentVisibility);
		SetFakeModeActive(false, true);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		VInput.onInputDeviceChanged -= ChangeDevice;
		if (showUsable)
		{
			showUsable.gameObject.SetActive(value: false);
		}
		// RefreshEmpty runs only when the last refill was empty, while Refresh runs on every
		// disable.
		if (m_refreshEmpty)
		{
			talents.RefreshEmpty();
			m_refreshEmpty = false;
		}
		talents.Refresh();
	}

	protected override void OnDestroy()
	{
		Instance = null;
	}

	/// <summary>
	/// Toggle handler where on means the usable list and off means the full list; the visibility
	/// button is then redrawn to match.
	/// </summary>
	public void ShowUsable(Toggle change)
	{
		if (change.isOn)
		{
			RefillUsableTalentList();
			full = false;
		}
		else
		{
			RefillFullTalentList();
			full = true;
		}
		InventoryButtonsController.ChangeButton(GuiButton.ButtonAction.SetTalentVisibility, GuiButton.ButtonAction.SetTalentVisibility, null);
	}

	/// <summary>
	/// Runs in two phases keyed by GuiTalents flags. With neither flag set, it stores the list's
	/// selected talent as selectedTalent, arms waitingForSlot, selects the first free slot and
	/// calls itself. That inner call takes the second phase: it uses selectedTalent, or the list
	/// selection if none is stored, and asks for confirmation when currentCharacter is the player.
	/// </summary>
	public void LearnTalent()
	{
		RPGSkill rPGSkill;
		if (!talents.waitingForLearn && !talents.waitingForSlot)
		{
			GuiTalentSlot freeSlot = talents.GetFreeSlot();
			if (freeSlot)
			{
				if (!(SelectedElementContent is RPGSkill))
				{
					return;
				}
				talents.selectedTalent = SelectedElementContent as RPGSkill;
				// A talent that fails IsValid is cleared from selectedTalent, so no slot waits for
				// it.
				if (!IsValid(talents.selectedTalent as TalentRPGSkill))
				{
					talents.selectedTalent = null;
					return;
				}
				talents.waitingForSlot = true;
				talents.EnableSlotInteraction(true, true);
				freeSlot.selectable.Select();
				// waitingForSlot is now true, so this call skips the first phase and reaches the
				// confirmation.
				LearnTalent();
				if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
				{
					VInput.ResetInput();
				}
				return;
			}
			return;
		}
		if (!talents.selectedTalent)
		{
			if (!(SelectedElementContent is RPGSkill))
			{
				return;
			}
			rPGSkill = (SelectedElementContent as RPGSkill);
			if (!IsValid(rPGSkill as TalentRPGSkill))
			{
				return;
			}
		}
		else
		{
			rPGSkill = talents.selectedTalent;
		}
		// When the screen shows a character other than the player, the pending choice is cancelled
		// and the slot redrawn instead of learning.
		if (talents.currentCharacter != Game.player.uniqueName)
		{
			talents.ResetChecks();
			talents.talentSlots[talents.currentlySelected].DisableDrag();
			talents.talentSlots[talents.currentlySelected].UpdateIconState();
		}
		else
		{
			GuiAudio.PlaySFX(GuiAudio.SFX.SFX_ADD_SKILL_ATTRIBUTE_TALENT_DIALOGUE);
			MessageBox.Show(string.Format(GFLanguageManager.GetTextValue(200866), GFLanguageManager.GetTextValue(rPGSkill.skillName._key)), MessageBox.Style.YesNo, delegate(MessageBox.DialogResult result)
			{
				// On yes the skill is added as passive and stored in the selected slot. The list
				// is then rebuilt in the current mode, so the learned talent drops out because
				// IsValid rejects skills already in skillsPassive.
				if (result)
				{
					Game.player.AddSkill(rPGSkill, RPGSkillHelper.SlotPosition.SlotPassive);
					talents.talentSlots[talents.currentlySelected].StoreTalentToSlot(rPGSkill as TalentRPGSkill, talents.currentlySelected);
					talents.topBar.RefreshNotificators();
					GuiAudio.PlaySFX(GuiAudio.SFX.SFX_ADD_SKILL_ATTRIBUTE_TALENT);
					GameAnalytics.OnAddTalent(rPGSkill);
					talents.ResetChecks();
					if (!full)
					{
						RefillUsableTalentList();
					}
					else
					{
						RefillFullTalentList();
					}
					talents.talentSlots[talents.currentlySelected].DisableDrag();
					talents.ShowTalentSlots(true);
					if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
					{
						talents.talentSlots[talents.currentlySelected].background.sprite = talents.talentSlots[talents.currentlySelected].lockedBackground;
					}
				}
				else
				{
					talents.ResetChecks();
					talents.talentSlots[talents.currentlySelected].DisableDrag();
					talents.talentSlots[talents.currentlySelected].UpdateIconState();
					if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
					{
						talents.EnableSlotInteraction(false);
					}
				}
			});
		}
	}

	public void ChangeDevice(VInput.InputDevice newDevice)
	{
		if (!MessageBox.visible && newDevice == VInput.InputDevice.KeyboardMouse && showUsable)
		{
			showUsable.isOn = !full;
		}
	}

	public void SwitchTalentVisibility()
	{
		// Skipped only when a player exists whose uniqueName is "rat_meta". Otherwise it flips the
		// mode, rebuilds the list, mirrors the mode on the toggle and button, and turns off slot
		// interaction.
		if (!Game.player || !(Game.player.uniqueName == "rat_meta"))
		{
			full = !full;
			if (full)
			{
				RefillFullTalentList();
			}
			else
			{
				RefillUsableTalentList();
			}
			showUsable.isOn = !full;
			InventoryButtonsController.ChangeButton(GuiButton.ButtonAction.SetTalentVisibility, GuiButton.ButtonAction.SetTalentVisibility, null);
			if (talents)
			{
				talents.EnableSlotInteraction(false);
			}
		}
	}

	private void CloseTalents()
	{
		if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
		{
			VInput.ResetInput();
		}
		GuiMain.Instance.talents.ShowTalentSlots(false);
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_CLOSE);
	}

	/// <summary>
	/// Returns false with no player, for a talent already in skillsPassive, or for one barred for
	/// the player's characterClass. Unless showAll is set, it also requires the level, the
	/// talentConditions skill and each attribute condition. Example: levelConditions 10 with player
	/// level 8 gives false, but true with showAll if the first checks pass.
	/// </summary>
	public bool IsValid(TalentRPGSkill talent, bool showAll = false)
	{
		if (!Game.player)
		{
			return false;
		}
		RPGSkill talentSkill = talent;
		for (int i = 0; i < Game.player.skillsPassive.Count; i++)
		{
			if (Game.player.skillsPassive[i].skill == talentSkill)
			{
				return false;
			}
		}
		for (int j = 0; j < talent.invalidClassList.Length; j++)
		{
			if (talent.invalidClassList[j] == Game.player.characterClass)
			{
				return false;
			}
		}
		if (!showAll)
		{
			if (talent.levelConditions > Game.player.level)
			{
				return false;
			}
			if (talent.talentConditions != null)
			{
				RPGSkill talentConditions = talent.talentConditions;
				bool hasRequiredSkill = false;
				for (int k = 0; k < Game.player.skillsPassive.Count; k++)
				{
					if (Game.player.skillsPassive[k].skill == talentConditions)
					{
						hasRequiredSkill = true;
					}
				}
				if (!hasRequiredSkill)
				{
					return false;
				}
			}
			// Willpower conditions are compared with the player's intelligence value; other
			// attribute types are not checked here.
			for (int l = 0; l < talent.attributeConditions.Count; l++)
			{
				if (talent.attributeConditions[l].attributeType == RPGAttribute.RPGAttributeType.Agility && talent.attributeConditions[l].value > Game.player.agility)
				{
					return false;
				}
				if (talent.attributeConditions[l].attributeType == RPGAttribute.RPGAttributeType.Endurance && talent.attributeConditions[l].value > Game.player.endurance)
				{
					return false;
				}
				if (talent.attributeConditions[l].attributeType == RPGAttribute.RPGAttributeType.Strength && talent.attributeConditions[l].value > Game.player.strength)
				{
					return false;
				}
				if (talent.attributeConditions[l].attributeType == RPGAttribute.RPGAttributeType.Willpower && talent.attributeConditions[l].value > Game.player.intelligence)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Lists only talents that IsValid accepts now; a missing player or one named "rat_meta" yields
	/// an empty list.
	/// </summary>
	public void RefillUsableTalentList()
	{
		m_refreshEmpty = false;
		var talents = Talents.GetTalents();
		List<ElementHolder> holders = new List<ElementHolder>();
		for (int i = 0; i < talents.Count; i++)
		{
			if (IsValid(talents[i]) && Game.player && !(Game.player.uniqueName == "rat_meta"))
			{
				holders.Add(new ElementHolder(talents[i]));
			}
		}
		SetElementHolders(holders);
		if (holders.Count == 0)
		{
			m_refreshEmpty = true;
		}
	}

	/// <summary>
	/// Usable talents come first, then talents that pass IsValid with showAll and whose skillName
	/// key is not yet listed. Example: with A usable and B needing a higher level, the first pass
	/// gives [A]. The second pass skips A as already listed and appends B, giving [A, B].
	/// </summary>
	public void RefillFullTalentList()
	{
		m_refreshEmpty = false;
		var talents = Talents.GetTalents();
		List<ElementHolder> holders = new List<ElementHolder>();
		if (Game.player && !(Game.player.uniqueName == "rat_meta"))
		{
			for (int i = 0; i < talents.Count; i++)
			{
				if (IsValid(talents[i]))
				{
					holders.Add(new ElementHolder(talents[i]));
				}
			}
			for (int j = 0; j < talents.Count; j++)
			{
				if (!IsValid(talents[j], showAll: true))
				{
					continue;
				}
				bool alreadyListed = false;
				for (int k = 0; k < holders.Count; k++)
				{
					if (talents[j].skillName._key == (holders[k].Content as TalentRPGSkill).skillName._key)
					{
						alreadyListed = true;
					}
				}
				if (!alreadyListed)
				{
					holders.Add(new ElementHolder(talents[j]));
				}
			}
		}
		SetElementHolders(holders);
		if (holders.Count == 0)
		{
			m_refreshEmpty = true;
		}
	}
}
