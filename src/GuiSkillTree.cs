/*
 * Drives the skill tree window. A scroller lists gift nodes, a slot selector shows the player's
 * three skill slots, and a drop target lets a slotted skill be dragged back onto the list to
 * unslot it. Assigning is a two-step state machine: the first assign press records either a skill
 * (then a slot is picked) or a slot (then a skill is picked). The second press writes the skill
 * into the slot, and ResetAssignState returns to None. OnEnable wires buttons, hints and event
 * handlers each time the window opens and OnDisable removes them, so the handlers only run while
 * the window is active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuiSkillTree : MonoBehaviour {
    public GameObject background;
    public GuiInventoryTopBar topBar;
    public GameObject character;
    public GameObject attributes;
    public Text skillpointText;
    /// <summary>
    /// The skill list. Its "fake mode" is on while focus sits on the slot selector, so
    /// IsFakeModeActive is read throughout to tell which panel the player is working in.
    /// </summary>
    [SerializeField] private Gui.Windows.SkillsScroller m_scroller = null;
    [SerializeField] private Gui.Windows.SkillSlotsSelector m_slotsSelector = null;
    /// <summary>
    /// Receives drags from the slots; see the handler registered in Awake.
    /// </summary>
    [SerializeField] private Gui.DragAndDropTarget m_dropSkillToListTarget = null;
    /// <summary>
    /// Toggling this runs OnEnable or OnDisable, which is where the window wires and unwires
    /// itself.
    /// </summary>
    public bool open {
        get { return gameObject.activeSelf; }
        set { if (gameObject.activeSelf != value) gameObject.SetActive(value); }
    }
    /// <summary>
    /// OnEnable does nothing until Awake has set this.
    /// </summary>
    private bool m_isAwake = false;
    /// <summary>
    /// None, or which half of an assignment has been picked. SkillChosen goes with m_chosenSkill
    /// and SlotChosen with m_chosenSlot; ResetAssignState clears both and returns here to None.
    /// </summary>
    private SkillAssignState m_assignState = SkillAssignState.None;
    private GiftNode m_chosenSkill = null;
    private Gui.Windows.SkillSlot m_chosenSlot = null;
    private enum SkillAssignState { None, SlotChosen, SkillChosen }
    public List<string> formatingFlags = new List<string>();

    void Awake () {
        m_isAwake = true;

        // Accepts only a GiftNode whose current skill sits in one of the player's slots. That
        // skill is skills[skillLevel - 1], clamped to index 0, so level 3 reads skills[2] and
        // level 0 reads skills[0]. Returning true reports the drop as handled; anything else is
        // refused with false.
        m_dropSkillToListTarget.OnDrop((content) => {
            if(content is GiftNode) {
                GiftNode node = content as GiftNode;
                RPGSkill skill = node.skills[Mathf.Max(node.skillLevel - 1, 0)];
                if(IsSkillInSlot(Game.player, skill)) {
                    RemoveSkillFromSlots(node);
                    m_scroller.SetSkills();
                    RefreshSlots();
                    return true;
                }
            }
            return false;
        });
    }

    void Update() {
        // While the assignment popup is hidden, the left and right switch inputs jump to the
        // inventory or talents window. Each jump rumbles the motor on its own side (the left press
        // puts level 0 first, the right press second) and flashes the matching top bar flasher.
        if(!GuiSkillAssignment.isVisible) {
            if(VInput.InventorySwitchLeft.WasPressed) {
                float[] deviceMotorLevel = GuiAudio.GetVibrationValues();
                VInput.Vibrate(deviceMotorLevel[0], 0f, deviceMotorLevel[1]);
                GuiMain.Instance.SetInventoryWindowEnable(true);
                GuiMain.Instance.inventory.topBar.flasherLT.Flash();
                return;
            } else if(VInput.InventorySwitchRight.WasPressed) {
                float[] deviceMotorLevel = GuiAudio.GetVibrationValues();
                VInput.Vibrate(0f, deviceMotorLevel[0], deviceMotorLevel[1]);
                GuiMain.Instance.SetTalentsEnable(true);
                GuiMain.Instance.inventory.topBar.flasherRT.Flash();
                return;
            }
        }

        // Once a slot gets selected, the list is forced into fake mode, so the rest of the code
        // reads focus as being on the slots.
        if(!m_scroller.IsFakeModeActive() && m_slotsSelector.IsSlotSelected) m_scroller.SetFakeModeActive(true, true);
    }

    void OnEnable() {
        // Needs both a game instance and a player, because the refreshes below read Game.player.
        if(!m_isAwake || !(Game.Instance && Game.player)) return;

        background.SetActive(true);
        topBar.gameObject.SetActive(true);
        attributes.SetActive(true);
        topBar.Selected(GuiInventoryTopBar.SelectedType.SkillTree);

        InventoryButtonsController.RegisterButton(
            GuiButton.ButtonAction.LearnSkill, new UnityEngine.Events.UnityAction(AssignPointButton));
        InventoryButtonsController.RegisterButton(
            GuiButton.ButtonAction.AssignSkill, new UnityEngine.Events.UnityAction(ChooseButton));
        InventoryButtonsController.RegisterButton(
            GuiButton.ButtonAction.Close, new UnityEngine.Events.UnityAction(CloseButton));
        // Clears hints first so hints registered by another window do not stay on screen.
        InventoryHintsController.UnregisterAllHints();
        InventoryHintsController.RegisterHint(
            InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.AssignSkill);
        InventoryHintsController.RegisterHint(
            InventoryHintsController.Hint.Plus, GuiButton.ButtonAction.LearnSkill);
        InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Close);
        // Removing before adding keeps each handler subscribed at most once, even if OnEnable runs
        // again without an OnDisable in between.
        Game.playerChanged -= PlayerChanged;
        Game.playerChanged += PlayerChanged;
        GameStats.playerAttributeChanged -= RefreshSkillPoints;
        GameStats.playerAttributeChanged += RefreshSkillPoints;
        VInput.onInputDeviceChanged -= DeviceChanged;
        VInput.onInputDeviceChanged += DeviceChanged;

        m_scroller.SetSkills();
        m_scroller.OnElementSelectedDelegate -= OnElementSelected;
        m_scroller.OnElementSelectedDelegate += OnElementSelected;
        m_scroller.OnElementDeselectedDelegate -= OnElementDeselected;
        m_scroller.OnElementDeselectedDelegate += OnElementDeselected;
        m_slotsSelector.OnSlotSelected -= OnSlotSelected;
        m_slotsSelector.OnSlotSelected += OnSlotSelected;
        m_slotsSelector.OnSlotDeselected -= OnSlotDeselected;
        m_slotsSelector.OnSlotDeselected += OnSlotDeselected;

        // Starts every opening from the same state: no assignment in progress, focus on the list,
        // scrolled to the top, slot selector unselected.
        RefreshSkillPoints();
        RefreshSlots();
        ResetAssignState();
        m_scroller.SetFakeModeActive(false, true);
        m_scroller.GoToTop(true);
        m_slotsSelector.SetIsSelected(false);

        Cursor.visible = Game.mouseEnabled;
        Game.Instance.ChangeCursor(Game.CursorType.CursorNormal);
    }

    /// <summary>
    /// Mirrors OnEnable: drops every button and hint, hides the shared panels and unsubscribes
    /// every handler added there.
    /// </summary>
    void OnDisable() {
        InventoryButtonsController.UnregisterAllButon();
        InventoryHintsController.UnregisterAllHints();

        background.SetActive(false);
        topBar.gameObject.SetActive(false);
        attributes.SetActive(false);

        Game.playerChanged -= PlayerChanged;
        GameStats.playerAttributeChanged -= RefreshSkillPoints;
        VInput.onInputDeviceChanged -= DeviceChanged;

        m_scroller.OnElementSelectedDelegate -= OnElementSelected;
        m_scroller.OnElementDeselectedDelegate -= OnElementDeselected;
        m_slotsSelector.OnSlotSelected -= OnSlotSelected;
        m_slotsSelector.OnSlotDeselected -= OnSlotDeselected;

        GuiPopUpManager.HidePopUp();
    }


    /// <summary>
    /// The first press (state None) picks whichever side has focus. With focus on the list, the
    /// selected node becomes m_chosenSkill and focus moves to the slots, with slot swapping off.
    /// With focus on the slots, the selected slot becomes m_chosenSlot, is highlighted, and focus
    /// moves to the list. In both cases Learn is removed and Close becomes Back, which still calls
    /// CloseButton and so cancels instead of closing. The second press assigns if the other side
    /// has a valid selection, then always resets.
    /// </summary>
    void ChooseButton() {
        switch(m_assignState) {
        case SkillAssignState.None:
            if(!m_scroller.IsFakeModeActive()) {
                if(!(m_scroller.SelectedElementContent is GiftNode)) return;
                m_chosenSkill = m_scroller.SelectedElementContent as GiftNode;
                m_assignState = SkillAssignState.SkillChosen;
                m_scroller.SetFakeModeActive(true, true);
                m_slotsSelector.SetIsSelected(true);
                m_slotsSelector.SetSwapSlotsEnabled(false);
                InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.LearnSkill);
                InventoryButtonsController.ChangeButton(
                    GuiButton.ButtonAction.Close, GuiButton.ButtonAction.Back, CloseButton);
                InventoryHintsController.UnregisterHint(InventoryHintsController.Hint.Esc);
                InventoryHintsController.RegisterHint(
                    InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Back);
            } else {
                if(!m_slotsSelector.IsSlotSelected || !m_slotsSelector.SelectedSlot) return;
                m_chosenSlot = m_slotsSelector.SelectedSlot;
                m_assignState = SkillAssignState.SlotChosen;
                m_slotsSelector.SetIsSelected(false);
                m_scroller.SetFakeModeActive(false, true);
                m_chosenSlot.SetSelectedGraphics(true);
                InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.LearnSkill);
                InventoryButtonsController.ChangeButton(
                    GuiButton.ButtonAction.Close, GuiButton.ButtonAction.Back, CloseButton);
                InventoryHintsController.UnregisterHint(InventoryHintsController.Hint.Esc);
                InventoryHintsController.RegisterHint(
                    InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Back);
            }
            break;
        case SkillAssignState.SkillChosen:
            if(m_slotsSelector.IsSlotSelected && m_slotsSelector.SelectedSlot && m_chosenSkill) {
                AssignSkillToSlot(m_chosenSkill, m_slotsSelector.SelectedSlot.SlotPosition);
            }
            // Resets even when no slot was selected, so a second press never leaves the state
            // half-set.
            ResetAssignState();
            break;
        case SkillAssignState.SlotChosen:
            // Assigns only if focus is back on the list and the selected entry is a GiftNode.
            if(!m_scroller.IsFakeModeActive() && m_scroller.SelectedElementContent is GiftNode) {
                AssignSkillToSlot(m_scroller.SelectedElementContent as GiftNode, m_chosenSlot.SlotPosition);
            }
            ResetAssignState();
            break;
        }
    }

    void AssignPointButton() {
        AssignSkillPoint();
    }

    void CloseButton() {
        // In None this closes the window and returns to the main panel. During an assignment the
        // same button acts as Back and only cancels the assignment.
        if(m_assignState == SkillAssignState.None) {
            Gui.DragAndDrop.Reset();
            GuiMain.Instance.SetSkillTreeEnabled(false);
            GuiMain.Instance.SetVisibleMainPanel(true);
            GuiMain.Instance.NotifyFullscreenMenu(false);
            GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_CLOSE);
        } else {
            ResetAssignState();
            RefreshSlots();
        }
    }

    /// <summary>
    /// Only learned nodes change a slot, using skills[skillLevel - 1], so level 2 slots skills[1].
    /// The sound and the three refreshes run even for an unlearned node.
    /// </summary>
    public void AssignSkillToSlot(GiftNode giftNode, RPGSkillHelper.SlotPosition slotPosition) {
        if(giftNode.skillLevel > 0) {
            Game.player.ChangeCharacterSlot(
                giftNode.skills[giftNode.skillLevel - 1], giftNode.id, slotPosition);
        }
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_ASSIGN_SKILL_TO_SLOT);
        GuiMain.Instance.panel.skills.UpdateSkills();
        RefreshSlots();
        m_scroller.SetSkills();
    }

    /// <summary>
    /// Picks the node in this order: the argument; otherwise the list selection when focus is on
    /// the list; otherwise the gift node of the selected slot. It then checks the level requirement
    /// and point cost. The node is only learned after the player confirms with Yes in a message
    /// box.
    /// </summary>
    public void AssignSkillPoint(GiftNode node = null) {
        if(!Game.player) return;
        if(!node) {
            if(!m_scroller.IsFakeModeActive()) {
                if(!(m_scroller.SelectedElementContent is GiftNode)) return;
                node = m_scroller.SelectedElementContent as GiftNode;
            } else if(m_slotsSelector.IsSlotSelected) {
                node = m_slotsSelector.SelectedSlot.GiftNode;
            }
        }
        // Covers both a null argument with nothing selected and a slot with no gift node.
        if(!node) return;
        // Returns once every level is learned. For example, a node with 3 skills at level 3
        // returns here.
        if(node.skills.Count <= node.skillLevel) return;
        // skillRequiredLevel is indexed by the current level, so a node at level 1 checks the
        // player level against skillRequiredLevel[1], the requirement for its second skill.
        bool requirementLevelFulfilled =
            (node.skillLevel < node.skills.Count &&
            node.skillRequiredLevel[node.skillLevel] <= Game.player.level);
        // The cost grows with level: a node at level 2 needs at least 3 skill points.
        bool availableSkillPoints =
            (node.skillLevel + 1 <= Game.player.skillPoints);

        // The level requirement is reported before a shortage of points, so only one message is
        // shown.
        if(!requirementLevelFulfilled) {
            MessageBox.Show(
                string.Format(
                    GFLanguageManager.GetTextValue(200823),
                    node.skillRequiredLevel[node.skillLevel]), MessageBox.Style.Ok);
        } else if(!availableSkillPoints) {
            MessageBox.Show(200039, MessageBox.Style.Ok);
        } else if(node.skillLevel < node.skills.Count) {
            string message = string.Format(GFLanguageManager.GetText(203906), node.displayName.text);
            // Everything below runs inside the callback, only when Yes is chosen; choosing No
            // changes nothing.
            MessageBox.Show(message, MessageBox.Style.YesNo, (result) => {
                if(result.button == MessageBox.ResultButton.Yes) {
                    node.learned = true;
                    if(node.skills.Count < 1) return;
                    // Learns into the slot position the player currently has assigned for this
                    // node's id.
                    Game.player.LearnGift(node, Game.player.GetAssigneSkillPosition(node.id));
                    GameStats.SpendSkillPoint(node.skillLevel);
                    GuiAudio.PlaySFX(GuiAudio.SFX.SFX_ADD_SKILL_ATTRIBUTE_TALENT);
                    RefreshSkillPoints();
                    CheckGiftAchievement();
                    // Each link is checked because the inventory and its top bar may not exist.
                    if(GuiMain.Instance && GuiMain.Instance.inventory && GuiMain.Instance.inventory.topBar) {
                        GuiMain.Instance.inventory.topBar.RefreshNotificators();
                    }
                    if(Game.Instance.mapScript) {
                        Game.Instance.mapScript.OnGiftLearned(node.displayName.text);
                    }
                    GameAnalytics.OnSkillPointAssigned(node.id, node.skillLevel);
                    // Refreshes both panels so levels, icons and slot contents show the newly
                    // learned level.
                    m_scroller.RefreshAllElements();
                    m_slotsSelector.RefreshAll();
                }
            });
        }
    }

    /// <summary>
    /// Looks up the node's current skill (index clamped as in the drop handler) by reference
    /// against slots 1, 2 and 3, and takes the first match. If no slot holds it, nothing is removed
    /// and no sound plays.
    /// </summary>
    public void RemoveSkillFromSlots(GiftNode node) {
        if(!Game.player || !node) return;

        RPGSkill gs = node.skills[Mathf.Max(node.skillLevel-1, 0)];
        RPGSkill slotSkill1 = Game.player.GetSkill(Game.player.skillSet, RPGSkillHelper.SlotPosition.Slot1);
        RPGSkill slotSkill2 = Game.player.GetSkill(Game.player.skillSet, RPGSkillHelper.SlotPosition.Slot2);
        RPGSkill slotSkill3 = Game.player.GetSkill(Game.player.skillSet, RPGSkillHelper.SlotPosition.Slot3);

        RPGSkillHelper.SlotPosition sp = RPGSkillHelper.SlotPosition.None;
        if(gs == slotSkill1) sp = RPGSkillHelper.SlotPosition.Slot1;
        else if(gs == slotSkill2) sp = RPGSkillHelper.SlotPosition.Slot2;
        else if(gs == slotSkill3) sp = RPGSkillHelper.SlotPosition.Slot3;

        if(sp != RPGSkillHelper.SlotPosition.None) {
            Game.player.RemoveSkillFromSlot(sp);
            GuiAudio.PlaySFX(GuiAudio.SFX.SFX_REMOVE_SKILL_FROM_SLOT);
        }
    }

    /// <summary>
    /// A node below level 1 cannot be slotted, so the assign button is removed while it is
    /// selected; OnElementDeselected puts it back. During SlotChosen the chosen slot previews the
    /// hovered node's first skill icon, or is restored if that node is unlearned or has no skills.
    /// Learn is registered again here because slot focus removes it.
    /// </summary>
    void OnElementSelected(Gui.Scroll.ElementInfo selectedElementInfo) {
        if(!Game.player ||
            !(m_scroller.SelectedElementContent is GiftNode)) {
            return;
        }
        GiftNode node = m_scroller.SelectedElementContent as GiftNode;

        if(node.skillLevel < 1) {
            InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.AssignSkill);
        }

        if(m_assignState == SkillAssignState.SlotChosen && m_chosenSlot) {
            if(node.skillLevel > 0 && node.skills.Count > 0) {
                m_chosenSlot.SetIcon(node.skills[0].icon);
            } else m_chosenSlot.RefreshThisSlot();
        }

        InventoryButtonsController.RegisterButton(
            GuiButton.ButtonAction.LearnSkill, new UnityEngine.Events.UnityAction(AssignPointButton));

        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);
    }

    /// <summary>
    /// Restores the assign button that OnElementSelected may have removed, and clears any icon
    /// preview left on the chosen slot.
    /// </summary>
    void OnElementDeselected(Gui.Scroll.ElementInfo deselectedElementInfo) {
        InventoryButtonsController.RegisterButton(
            GuiButton.ButtonAction.AssignSkill, new UnityEngine.Events.UnityAction(ChooseButton));
        if(m_assignState == SkillAssignState.SlotChosen && m_chosenSlot) {
            m_chosenSlot.RefreshThisSlot();
        }
    }

    /// <summary>
    /// Acts only for gamepad input. During SkillChosen it previews the chosen skill's first icon on
    /// the highlighted slot. Learn is removed while a slot has focus.
    /// </summary>
    void OnSlotSelected(Gui.Windows.SkillSlot slot) {
        if(!slot) return;
        if(VInput.lastActiveDevice != VInput.InputDevice.Gamepad) return;
        if(m_assignState == SkillAssignState.SkillChosen && m_chosenSkill && m_chosenSkill.skills.Count > 0) {
            slot.SetIcon(m_chosenSkill.skills[0].icon);
        }
        InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.LearnSkill);
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);
    }

    /// <summary>
    /// Gamepad only: puts back the slot's real contents after a preview from OnSlotSelected.
    /// </summary>
    void OnSlotDeselected(Gui.Windows.SkillSlot slot) {
        if(!slot) return;
        if(VInput.lastActiveDevice != VInput.InputDevice.Gamepad) return;
        slot.RefreshThisSlot();
    }

    public void RefreshSlots() {
        m_slotsSelector.RefreshAll();
    }

    /// <summary>
    /// Builds the label and the player's point count in two colours. It is also the handler for
    /// player attribute changes, so the count updates while the window is open.
    /// </summary>
    void RefreshSkillPoints() {

        skillpointText.text = Utils.Color(GFLanguageManager.GetText(90050),
            ColorsConfig.GuiColors.PRIMARY) + " "
            + Utils.Color(Game.player.skillPoints.ToString(),
            ColorsConfig.GuiColors.PRIMARY_ACCENT);
    }

    private void CheckGiftAchievement() {
        // Returns at once while save data is being deserialized. Otherwise, for each character
        // slot key in the gift collection, it walks that slot's gifts and stops at the first one
        // not learned.
        if(VikingSerialization.isDeserializing) return;

        foreach(GuiGift.characterSlot key in Game.Instance.gifts.Keys) {
            bool perkArchievment = true;
            foreach(var item in Game.Instance.gifts.GetValues(key, true)) {
                if(!item.learned) {
                    perkArchievment = false;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Clears the chosen skill and slot, removing the slot highlight first.
    /// </summary>
    private void ResetAssignState() {
        m_chosenSkill = null;
        if(m_chosenSlot) {
            m_chosenSlot.SetSelectedGraphics(false);
        }
        m_chosenSlot = null;

        // Focus is set from the state before it changes to None. On gamepad, a reset from None or
        // SlotChosen puts focus on the slots (selector selected, list in fake mode), while a reset
        // from SkillChosen puts it on the list. On mouse and keyboard both are off.
        bool vinputGamepad = (VInput.lastActiveDevice == VInput.InputDevice.Gamepad);
        m_slotsSelector.SetIsSelected(vinputGamepad && m_assignState != SkillAssignState.SkillChosen);
        m_scroller.SetFakeModeActive(vinputGamepad && m_assignState != SkillAssignState.SkillChosen, true);

        m_assignState = SkillAssignState.None;
        // Swaps Back for Close again and points the Esc hint at Close, undoing what ChooseButton
        // set.
        InventoryButtonsController.ChangeButton(
            GuiButton.ButtonAction.Back, GuiButton.ButtonAction.Close, CloseButton);
        InventoryHintsController.UnregisterHint(InventoryHintsController.Hint.Esc);
        InventoryHintsController.RegisterHint(
            InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Close);
    }

    /// <summary>
    /// Shows the cursor unless the new device is a gamepad. It then cancels any assignment and
    /// forces focus to the top of the list, which overrides the focus ResetAssignState chose, and
    /// cancels any drag.
    /// </summary>
    void DeviceChanged(VInput.InputDevice newDevice) {
        Cursor.visible = !(newDevice == VInput.InputDevice.Gamepad);
        ResetAssignState();
        RefreshSlots();
        m_scroller.SetFakeModeActive(false, true);
        m_scroller.GoToTop(true);
        m_slotsSelector.SetIsSelected(false);
        Gui.DragAndDrop.Reset();
    }

    /// <summary>
    /// Same reset as DeviceChanged, but it also reloads the list for the new player and leaves the
    /// cursor alone.
    /// </summary>
    private void PlayerChanged(PlayerController oldP, PlayerController newP) {
        RefreshSlots();
        m_scroller.SetSkills();
        ResetAssignState();
        m_scroller.SetFakeModeActive(false, true);
        m_scroller.GoToTop(true);
        m_slotsSelector.SetIsSelected(false);
        Gui.DragAndDrop.Reset();
    }

    /// <summary>
    /// Compares by reference against the three slots of the player's current skill set. A null
    /// player or skill gives false.
    /// </summary>
    static public bool IsSkillInSlot(PlayerController player, RPGSkill skill) {
        if(!player || !skill) return false;
        RPGSkill slotSkill1 = player.GetSkill(player.skillSet, RPGSkillHelper.SlotPosition.Slot1);
        RPGSkill slotSkill2 = player.GetSkill(player.skillSet, RPGSkillHelper.SlotPosition.Slot2);
        RPGSkill slotSkill3 = player.GetSkill(player.skillSet, RPGSkillHelper.SlotPosition.Slot3);

        return skill == slotSkill1 || skill == slotSkill2 || skill == slotSkill3;
    }
}
