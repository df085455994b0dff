/*
 * Shows a delayed popup that describes a skill's gift. StartSkillPopupWindowTimer does nothing
 * while a message box, a tutorial message or the fake loading screen is shown. Otherwise it
 * remembers the skill and restarts a coroutine that waits TIMER seconds. The coroutine then fills
 * in the name, learned state, description, required levels, cooldowns and mana costs, hides the
 * tooltip popup and shows the window. Each start stops the previous timer, so at most one timer is
 * pending. Reset and HidePopupWindow stop a pending timer, clear the texts and deactivate the
 * window.
 */
using System.Collections;
using UnityEngine;

public class GuiSkillPopupWindow : MonoBehaviour {

  /// <summary>
  /// The delay, in seconds, between a start call and the popup appearing.
  /// </summary>
  public const float TIMER = 1f;

  public GuiColoredText nameText;
  public GuiColoredText learnedText;
  public GuiColoredText descText;
  public GuiColoredText text;

  private ActiveRPGSkill _skill;
  /// <summary>
  /// The pending timer coroutine, or null when no timer is pending.
  /// </summary>
  private IEnumerator _showSkillPopupTimerCo;

  public void OnEnabled() {
  }

  public void OnDisabled() {
    // The Game.Instance check skips the stop when there is no game instance to stop it on.
    if (_showSkillPopupTimerCo != null && Game.Instance != null) {
      Game.Instance.StopCoroutine(_showSkillPopupTimerCo);
    }
    _showSkillPopupTimerCo = null;
  }

  public void StartSkillPopupWindowTimer(ActiveRPGSkill m_Skill) {
    if (MessageBox.visible ||
        TutorialMessage.visible ||
        (GuiMain.Instance && GuiMain.Instance.fakeLoading && GuiMain.Instance.fakeLoading.activeSelf)) {
      return;
    }
    if (m_Skill) {
      _skill = m_Skill;
      // A previous timer is stopped here before its reference is overwritten.
      if (_showSkillPopupTimerCo != null && Game.Instance != null) {
        Game.Instance.StopCoroutine(_showSkillPopupTimerCo);
      }
      _showSkillPopupTimerCo = ShowPopupWindow();
      // Runs on Game.Instance because this window is inactive until the timer finishes, and an
      // inactive object cannot start its own coroutines.
      Game.Instance.StartCoroutine(_showSkillPopupTimerCo);
    }
  }

  IEnumerator ShowPopupWindow() {
    yield return new WaitForSeconds(TIMER);
    // Clears the old texts and hides the window first. If no gift node is found, the window stays
    // hidden.
    Reset();

    GiftNode giftNode = Game.Instance.GetGift(_skill);

    if (giftNode) {
		string value = Utils.Color(giftNode.displayName.text.ToUpper(), ColorsConfig.GuiColors.PRIMARY_ACCENT);
		string parse = GuiPopUpManager.ParseGiftLearnedLevel(giftNode);
		string desc = UtilsGui.GetSkillDescription(giftNode.skillId, giftNode.ConditionGiftLearned, ColorsConfig.GuiColors.PRIMARY_ACCENT, ColorsConfig.GuiColors.NOT_AVAILABLE);
		// The three required levels fill the localized format, and ConditionRequiredLevel decides
		// the coloring.
		string level = GuiPopUpManager.GetParse(string.Format(GFLanguageManager.GetTextValue(6069), giftNode.skillRequiredLevel[0], giftNode.skillRequiredLevel[1], giftNode.skillRequiredLevel[2]), giftNode.ConditionRequiredLevel, ColorsConfig.GuiColors.PRIMARY_ACCENT, ColorsConfig.GuiColors.LOCKED, ColorsConfig.GuiColors.NOT_AVAILABLE);
		// Cooldowns are given for three levels. Any missing level repeats skills[0], so two skills
		// give skills[0], skills[1], skills[0].
		string cooldown = GuiPopUpManager.ParseGiftCooldown(GuiPopUpManager.GetParse(string.Format(GFLanguageManager.GetTextValue(18755),
		giftNode.skills[0].DisplayCooldown,
		giftNode.skills.Count > 1 ? giftNode.skills[1].DisplayCooldown : giftNode.skills[0].DisplayCooldown,
		giftNode.skills.Count > 2 ? giftNode.skills[2].DisplayCooldown : giftNode.skills[0].DisplayCooldown),
		giftNode.ConditionGiftLearned, ColorsConfig.GuiColors.PRIMARY_ACCENT, ColorsConfig.GuiColors.NOT_AVAILABLE, ColorsConfig.GuiColors.NOT_AVAILABLE), giftNode);
		// Mana costs use the same fallback to skills[0] for levels that have no skill.
		string manacost = GuiPopUpManager.GetParse(string.Format(GFLanguageManager.GetTextValue(18756), 
		giftNode.skills[0].manaCost,
		giftNode.skills.Count > 1 ? giftNode.skills[1].manaCost : giftNode.skills[0].manaCost,
		giftNode.skills.Count > 2 ? giftNode.skills[2].manaCost : giftNode.skills[0].manaCost), giftNode.ConditionGiftLearned, ColorsConfig.GuiColors.PRIMARY_ACCENT, ColorsConfig.GuiColors.NOT_AVAILABLE, ColorsConfig.GuiColors.NOT_AVAILABLE);
		
      nameText.text = value;
      learnedText.text = parse;
      descText.text = desc;
      // Cooldown and mana cost share one text field, on two lines.
      text.text = string.Format("{0}\n{1}", cooldown, manacost);

      if (GuiMain.Instance && GuiMain.Instance.tooltipWindow) {
        // Hides the tooltip so it does not overlap the popup.
        GuiMain.Instance.tooltipWindow.HideTooltipPopup(-1);
      }

      gameObject.SetActive(true);
    }
  }

  public void HidePopupWindow() {
    Reset();
  }

  public void Reset() {
    if (_showSkillPopupTimerCo != null && Game.Instance != null) {
      Game.Instance.StopCoroutine(_showSkillPopupTimerCo);
    }

    _showSkillPopupTimerCo = null;
    // Only text and nameText are checked before all four fields are cleared.
    if (text && nameText) {
      text.text = string.Empty;
      nameText.text = string.Empty;
      learnedText.text = string.Empty;
      descText.text = string.Empty;
    }

    // Deactivation happens even when the text fields are unassigned.
    gameObject.SetActive(false);
  }
}
