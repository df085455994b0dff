/*
 * Shows the player's three active skill slots on the HUD and fires them from the Skill_1 to
 * Skill_3 inputs. SwitchPlayer moves the skillRefresh and onCastStart subscriptions to the new
 * player, and UpdateSkills reloads slots 1 to 3 into records 0 to 2. Each frame it updates the
 * cooldown display of non-empty records. Remaining cooldowns can be saved and restored as a list
 * of floats, one per record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuiSkills : MonoBehaviour {
    public List<GuiActivePanelRecord> m_skills;
    private PlayerController m_player;
    private PawnController.AttackSequence m_lastCurrentHand;
    private bool m_isRageUse;

    /// <summary>
    /// Level-ups also reload the slots through UpdateSkills.
    /// </summary>
    void Start() {
        this.SwitchPlayer(Game.player);
        Game.playerChanged +=
            new Game.PlayerChangedDelegate(_PlayerSwitchListener);
        GameStats.addLevel +=
            new GameStats.AddLevelDelegate(UpdateSkills);
    }

    /// <summary>
    /// A delegate built with new compares equal to an earlier one with the same target and method,
    /// so these lines remove the subscriptions added in Start and SwitchPlayer.
    /// </summary>
    void OnDestroy() {
        Game.playerChanged -=
            new Game.PlayerChangedDelegate(_PlayerSwitchListener);
        GameStats.addLevel -=
            new GameStats.AddLevelDelegate(UpdateSkills);
        if (this.m_player) {
            this.m_player.skillRefresh -=
                new RPGActor.SkillRefreshDelegate(this.UpdateSkills);
            this.m_player.onCastStart -= new PawnController.OnCastStart(this.CastStart);
        }
    }

    private void _PlayerSwitchListener(PlayerController old, PlayerController newP) {
        this.SwitchPlayer(newP);
    }

    private void Update() {
        // Skill input and cooldown updates stop while paused, during cutscenes, or while the
        // player ignores input.
        if (!Game.Instance || Game.Instance.paused || Game.player == null ||
            Game.player.IsIgnoreInput(true) || Script.cutscene.isCutscene) {
            return;
        }
        // Holding SwitchItemActivation stops all three skill inputs.
        if (VInput.Skill_1.WasPressed && !VInput.SwitchItemActivation.IsPressed) {
            this.UseSkill(0);
        }
        if (VInput.Skill_2.WasPressed && !VInput.SwitchItemActivation.IsPressed) {
            this.UseSkill(1);
        }
        if (VInput.Skill_3.WasPressed && !VInput.SwitchItemActivation.IsPressed) {
            this.UseSkill(2);
        }
        for (int i = 0; i < this.m_skills.Count; i++) {
            if (!this.m_skills[i].IsEmpty()) {
                this.m_skills[i].SetSkillCooldown();
            }
        }
    }

    /// <summary>
    /// The record is shown as selected only when Use returns true. The index must be below
    /// m_skills.Count.
    /// </summary>
    public void UseSkill(int index) {
        if (this.m_skills[index].Use()) {
            this.m_skills[index].SetSkillSelect(true);
        }
    }

    /// <summary>
    /// Unsubscribes the old player before subscribing the new one, so only one player's events
    /// reach this HUD. Passing the current player again changes nothing.
    /// </summary>
    public void SwitchPlayer(PlayerController player) {
        if (this.m_player == player) {
            return;
        }
        if (this.m_player) {
            this.m_player.skillRefresh -=
                new RPGActor.SkillRefreshDelegate(this.UpdateSkills);
            this.m_player.onCastStart -= new PawnController.OnCastStart(this.CastStart);
        }
        this.m_player = player;
        this.m_player.skillRefresh +=
            new RPGActor.SkillRefreshDelegate(this.UpdateSkills);
        this.m_player.onCastStart += new PawnController.OnCastStart(this.CastStart);
        this.SetPlayerSilenced(this.m_player.isSilenced);
        this.UpdateSkills();
    }

    public void SetPlayerSilenced(bool value) {
        for (int i = 0; i < this.m_skills.Count; i++) {
            if (this.m_skills[i] != null) {
                this.m_skills[i].SetSilencedEnabled(value);
            }
        }
    }

    /// <summary>
    /// Clears every record, then fills records 0 to 2 from slots 1 to 3. Only ActiveRPGSkill
    /// entries are placed; any other skill leaves its record reset. Cooldowns are then reread and
    /// the player's passive skills refreshed for the same skill set.
    /// </summary>
    public void UpdateSkills() {
        for (int i = 0; i < this.m_skills.Count; i++) {
            this.m_skills[i].Reset();
        }
        RPGActor.SkillSet skillSet = Game.player.skillSet;
        RPGSkill skill = null;
        // The skill set comes from Game.player but is replaced by Set1 when this capability bit is
        // set on m_player.
        if (UnityUtils.Unmask(m_player.capabilities, 16u)) {
            skillSet = RPGActor.SkillSet.Set1;
        }

        skill = this.m_player.GetSkill(skillSet, RPGSkillHelper.SlotPosition.Slot1);
        if (skill && skill is ActiveRPGSkill) {
            this.m_skills[0].GetComponent<GuiActiveSkill>().skill = skill as ActiveRPGSkill;
        }
        skill = this.m_player.GetSkill(skillSet, RPGSkillHelper.SlotPosition.Slot2);
        if (skill && skill is ActiveRPGSkill) {
            this.m_skills[1].GetComponent<GuiActiveSkill>().skill = skill as ActiveRPGSkill;
        }
        skill = this.m_player.GetSkill(skillSet, RPGSkillHelper.SlotPosition.Slot3);
        if (skill && skill is ActiveRPGSkill) {
            this.m_skills[2].GetComponent<GuiActiveSkill>().skill = skill as ActiveRPGSkill;
        }

        for (int i = 0; i < this.m_skills.Count; i++) {
            this.m_skills[i].SetCooldown();
        }

        if (Game.Instance && Game.player) {
            Game.player.RefreshPassiveSkill(skillSet);
        }
    }

    /// <summary>
    /// Restarts the cooldown display of the record for the slot holding the cast skill. Skills
    /// outside slots 1 to 3 are ignored.
    /// </summary>
    public void CastStart(ActiveRPGSkill skill) {
        switch (this.m_player.SlotPositionFor(skill)) {
            case RPGSkillHelper.SlotPosition.Slot1:
                this.m_skills[0].SetCooldown();
                break;
            case RPGSkillHelper.SlotPosition.Slot2:
                this.m_skills[1].SetCooldown();
                break;
            case RPGSkillHelper.SlotPosition.Slot3:
                this.m_skills[2].SetCooldown();
                break;
        }
    }

    public void ResetCooldowns() {
        for (int i = 0; i < this.m_skills.Count; i++) {
            if (!this.m_skills[i].IsEmpty()) {
                this.m_skills[i].ResetCooldown();
            }
        }
    }

    /// <summary>
    /// The list is in record order, so DeserializeCooldowns can match entries by index.
    /// </summary>
    public List<float> SerializeCooldowns() {
        List<float> list = new List<float>();
        for (int i = 0; i < this.m_skills.Count; i++) {
            list.Add(this.m_skills[i].GetActualCooldawn());
        }
        return list;
    }

    /// <summary>
    /// Extra saved values are ignored: with 4 values and 3 records, the fourth is dropped. With
    /// fewer values, the remaining records keep their current cooldown.
    /// </summary>
    public void DeserializeCooldowns(List<float> listCooldowns) {
        for (int i = 0; i < listCooldowns.Count; i++) {
            if (i < this.m_skills.Count) {
                this.m_skills[i].SetCooldown(listCooldowns[i]);
            }
        }
    }
}
