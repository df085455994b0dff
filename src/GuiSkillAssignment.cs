/*
 * A singleton panel that lets the player put the skill of a chosen GuiGift into one of three
 * slots. Show stores the gift, activates the panel and fills the slot icons from the player's
 * active skill set. Hovering a slot previews the icon there, and picking a slot assigns the skill,
 * refreshes and hides. Cancel or inventory input also closes the panel. While it is enabled it
 * follows the input device: with a gamepad, firstItem is selected at the end of the frame and
 * again whenever input switches to gamepad.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class GuiSkillAssignment : MonoBehaviour {
  /// <summary>
  /// Set in Awake and cleared in OnDestroy. While it is null, Show and Hide do nothing and
  /// isVisible reports false.
  /// </summary>
  private static GuiSkillAssignment m_instance = null;

  private GuiGift m_currentSelectedGuiSkill;
  public Sprite defaultIco;
  public List<Image> skillsIco = new List<Image>();

  public UnityEngine.UI.Selectable firstItem;
  private IEnumerator m_selectFirst_coroutine;

  private void Awake() {
    m_instance = this;
    // The panel starts hidden, with every slot icon reset to defaultIco.
    gameObject.SetActive(false);
    foreach (var skill in skillsIco) {
      skill.sprite = defaultIco;
    }
  }

  private void OnDestroy() {
    m_instance = null;
  }

  void Update() {
    if (VInput.Cancel.WasPressed || VInput.Inventory.WasPressed) {
      _Hide();
      return;
    }
  }

  void OnEnable() {
    VInput.ResetInput();
    if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad) {
      // The reference is kept so that OnDisable can stop a selection that is still pending.
      m_selectFirst_coroutine = SelectFirst();
      Game.Instance.StartCoroutine(m_selectFirst_coroutine);

    }
    // This subscription is paired with the removal in OnDisable, so a hidden panel ignores device
    // changes.
    VInput.onInputDeviceChanged += ChangeDevice;
  }

  void OnDisable() {
    VInput.onInputDeviceChanged -= ChangeDevice;
    if (m_selectFirst_coroutine != null)
      Game.Instance.StopCoroutine(m_selectFirst_coroutine);
  }

  public static void Show(GuiGift selectedSkill) {
    if (m_instance)
      m_instance._Show(selectedSkill);
  }

  public static void Hide() {
    if (m_instance && isVisible)
      m_instance._Hide();
  }

  /// <summary>
  /// Slot numbers are 1-based, as the UI passes them. Any other value assigns nothing.
  /// </summary>
  public void AssignSkillToSlot(int slot) {
    switch (slot) {
      case 1:
        AssignSkill(RPGSkillHelper.SlotPosition.Slot1);
        break;
      case 2:
        AssignSkill(RPGSkillHelper.SlotPosition.Slot2);
        break;
      case 3:
        AssignSkill(RPGSkillHelper.SlotPosition.Slot3);
        break;
    }
  }

  /// <summary>
  /// Index slot - 1 is previewed. Every other icon that already shows the same sprite is grayed,
  /// and the rest are cleared. For example, if the skill sits in slot 3 and slot 1 is hovered,
  /// icons 0 and 2 both show it, and icon 2 is grayed.
  /// </summary>
  public void PreviewSkillIcon(int slot) {
    skillsIco[slot - 1].sprite = m_currentSelectedGuiSkill.iconTexture.sprite;
    GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);

    for (int i = 0; i < skillsIco.Count; i++) {
      if (i != slot - 1) {
        if (skillsIco[i].sprite == m_currentSelectedGuiSkill.iconTexture.sprite) {
          skillsIco[i].material = m_currentSelectedGuiSkill.materialGrayScale;
        } else {
          skillsIco[i].material = null;
        }
      }
    }
  }

  public void RefreshVisibleSkills() {
    var set = Game.player.skillSet;
    var m_skills = new List<RPGSkill>();
    // When this capability bit is set, Set1 is read instead of the player's current skillSet.
    if (UnityUtils.Unmask(Game.player.capabilities, 16u))
      set = RPGActor.SkillSet.Set1;
    m_skills.Add(Game.player.GetSkill(set, RPGSkillHelper.SlotPosition.Slot1));
    m_skills.Add(Game.player.GetSkill(set, RPGSkillHelper.SlotPosition.Slot2));
    m_skills.Add(Game.player.GetSkill(set, RPGSkillHelper.SlotPosition.Slot3));

    // Skills are paired with icons by index, and any skill beyond the icon count is skipped. An
    // empty slot gets defaultIco, and the material reset removes the grayscale left by previews.
    int slot = 0;
    foreach (RPGSkill skill in m_skills) {
      if (slot < skillsIco.Count) {
        if (skill != null) {
          skillsIco[slot].sprite = skill.icon;
        } else {
          skillsIco[slot].sprite = defaultIco;
        }
        skillsIco[slot].material = null;
      }
      slot += 1;
    }
  }


  public static bool isVisible {
    get {
      if (m_instance)
        return m_instance.gameObject.activeSelf;
      return false;
    }
  }

  protected void _Show(GuiGift selectedSkill) {
    m_currentSelectedGuiSkill = selectedSkill;

    gameObject.SetActive(true);
    RefreshVisibleSkills();
    // Nothing is selected until SelectFirst or ChangeDevice picks firstItem.
    EventSystem.current.SetSelectedGameObject(null);
  }

  IEnumerator SelectFirst() {
    yield return new WaitForEndOfFrame();
    if (firstItem)
      firstItem.Select();
    // Cleared so that OnDisable does not try to stop a coroutine that has already finished.
    m_selectFirst_coroutine = null;
  }

  public void ChangeDevice(VInput.InputDevice newDevice) {
    if (newDevice == VInput.InputDevice.Gamepad && firstItem) {
      firstItem.Select();
    }
  }

  private void _Hide() {
    if (VInput.lastActiveDevice != VInput.InputDevice.KeyboardMouse)
      EventSystem.current.SetSelectedGameObject(m_currentSelectedGuiSkill.gameObject);
    m_currentSelectedGuiSkill = null;
    gameObject.SetActive(false);
  }
  private void AssignSkill(RPGSkillHelper.SlotPosition slot) {
    // Assigns only when skillLevel is at least 1, taking skills[skillLevel - 1]; for example,
    // level 2 gives skills[1]. At level 0 the panel still refreshes and hides.
    if (m_currentSelectedGuiSkill.giftNode.skillLevel - 1 > -1)
      Game.player.ChangeCharacterSlot(m_currentSelectedGuiSkill.giftNode.skills[(m_currentSelectedGuiSkill.giftNode.skillLevel - 1)], m_currentSelectedGuiSkill.giftNode.id, slot);
    GuiMain.Instance.panel.skills.UpdateSkills();
    RefreshVisibleSkills();
    _Hide();

    GuiAudio.PlaySFX(GuiAudio.SFX.SFX_ASSIGN_SKILL_ATTRIBUTE_TALENT);
    // Clears input so that the confirming press does not carry over to the next screen.
    VInput.ResetInput();
  }
}
