/*
 * When the player enters and quest main2_7 is above state 3, this leaves the dreamworld if needed
 * and enables two warriors. It makes the gate attackable, hooks both warriors' attack events and
 * starts a coroutine that sends them at the gate. Every attack that lands while the gate still
 * stands adds to one shared counter. On the third attack the gate is killed, the hooks are removed
 * and both warriors go back to skill set Set1. The coroutine waits until the gate is dead, then
 * turns both warriors on the player and plays a pair of barks chosen by which character has been
 * learned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch2_ou_sebekans_attack_trigger : Trigger
{	
	/// <summary>
	/// Set only on the cutscene branch, so entering while the quest is at state 3 or below leaves
	/// the trigger armed for a later entry.
	/// </summary>
	private bool		 m_triggeredCs;
	private AIController _aiSebOne;
	private AIController _aiSebTwo;
	private Actor 		 _gate;
	/// <summary>
	/// Counts attacks from either warrior, so the gate falls on the third in total. For example,
	/// two hits from one warrior and one from the other is enough.
	/// </summary>
	private int			 _sebekanAttacks;
	
	public void OnTriggerEnter(Collider col)
	{
        if (m_triggeredCs)
            return;

		if (IsPlayerTag(col))
		{
            // Above 3 the cutscene runs, and below 3 the state is raised to 3. At exactly 3
            // neither branch runs, so nothing happens on this entry.
            if (Script.quest.getQuestState("main2_7") > 3)
            {
                if (Game.isDreamworld)
                    ScriptShadows.switch_to_live_real();

                // Set before any setup, so the player re-entering the trigger during the cutscene
                // returns at once.
                m_triggeredCs = true;

                Script.actor.setNavMeshObstacleEnabled("sebekan_gate_obstacle", false);
                Script.actor.enableActor(true, "sebekan_warrior_cutscene_2_1");
                Script.actor.enableActor(true, "sebekan_warrior_cutscene_2_2");
                Script.obj.makeAttackable("sebekan_gate", true);

                Script.obj.getObject("barrel_cs_seb_attack_1").destroyable = true;

                this._gate = Script.actor.getActor("sebekan_gate");
                // Reset so the gate needs three fresh attacks counted from this run.
                this._sebekanAttacks = 0;
                this._aiSebOne = Script.actor.getActor("sebekan_warrior_cutscene_2_1") as AIController;

                if (this._aiSebOne)
                {
                    // Removing before adding keeps a single subscription even if the handler was
                    // already attached, so each attack is counted once.
                    this._aiSebOne.onAttackDelegate -= OnSebekanAttack;
                    this._aiSebOne.onAttackDelegate += OnSebekanAttack;
                    // Set2 is used only during the gate attack. OnSebekanAttack restores Set1
                    // after the third attack.
                    this._aiSebOne.ChangeSkillSet(RPGActor.SkillSet.Set2);
                }

                this._aiSebTwo = Script.actor.getActor("sebekan_warrior_cutscene_2_2") as AIController;

                if (this._aiSebTwo)
                {
                    this._aiSebTwo.onAttackDelegate -= OnSebekanAttack;
                    this._aiSebTwo.onAttackDelegate += OnSebekanAttack;
                    this._aiSebTwo.ChangeSkillSet(RPGActor.SkillSet.Set2);
                }

                StartCoroutine(SebekansAttackCutscene());
            }
            else if (Script.quest.getQuestState("main2_7") < 3)
            {
                Script.quest.setQuestState("main2_7", 3);
            }
		}
	}
    
    private void OnSebekanAttack(DamageConfig cfg)
    {
        // Attacks that land after the gate has died are not counted and spawn no hit effect.
        if (this._gate && !this._gate.isDead)
        {
            this._sebekanAttacks++;
            // The gate is used as an ObjectController here, for its hit effect and its body-centre
            // marker position.
            ObjectController gateObj = this._gate as ObjectController;
            FX.Spawn(gateObj.onHitEffect, gateObj.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity);

            // The test is for exactly 3, and the handlers are removed inside this block, so it
            // runs once per cutscene.
            if (this._sebekanAttacks == 3)
            {
                // Killing the gate sets isDead, which releases the polling loop in
                // SebekansAttackCutscene.
                this._gate.Kill(null);

                if (this._aiSebOne)
                {
                    this._aiSebOne.onAttackDelegate -= OnSebekanAttack;
                    this._aiSebOne.ChangeSkillSet(RPGActor.SkillSet.Set1);
                }

                if (this._aiSebTwo)
                {
                    this._aiSebTwo.onAttackDelegate -= OnSebekanAttack;
                    this._aiSebTwo.ChangeSkillSet(RPGActor.SkillSet.Set1);
                }
            }
        }
    }

    private IEnumerator SebekansAttackCutscene()
    {
        Script.camera.cameraTransition("sebekan_warrior_cutscene_2_1", 1.0f, 4.5f, 1.0f, 4.0f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(0.5f);
        Script.actor.moveTo("sebekan_mage_cutscene_2_1", "ch1_out_espawn_10_box06", null);        
        Script.actor.attackTarget("sebekan_warrior_cutscene_2_1", "sebekan_gate");
        // The second warrior starts attacking one second after the first.
        yield return new WaitForSeconds(1.0f);
        Script.actor.attackTarget("sebekan_warrior_cutscene_2_2", "sebekan_gate");


        // Polls once per frame. The gate only dies from the third counted attack in
        // OnSebekanAttack.
        while (!this._gate.isDead)
        {
            yield return null;
        }

        Script.actor.attackPlayer("sebekan_warrior_cutscene_2_1");
        Script.actor.attackPlayer("sebekan_warrior_cutscene_2_2");
        // Starts the cooldown of every skill on both warriors as they turn on the player.
        Script.actor.triggerCooldownForAllSkills("sebekan_warrior_cutscene_2_1");
        Script.actor.triggerCooldownForAllSkills("sebekan_warrior_cutscene_2_2");

        // kalig_meta is checked before evia_meta. If neither has been learned, the third pair of
        // barks plays.
        if (ScriptShadows.is_learned_player("kalig_meta"))
        {
            Script.showBark(Game.player, 19903, 2, false, false, VoiceoverManager.Priority.High, null, true, true);
            Script.showBark(Game.player, 19904, 2, false, false, VoiceoverManager.Priority.High, null, true, true);
        }
        else if (ScriptShadows.is_learned_player("evia_meta"))
        {
            Script.showBark(Game.player, 20102, 2, false, false, VoiceoverManager.Priority.High, null, true, true);
            Script.showBark(Game.player, 20103, 2, false, false, VoiceoverManager.Priority.High, null, true, true);
        }
        else
        {
            Script.showBark(Game.player, 20203, 2, false, false, VoiceoverManager.Priority.High, null, true, true);
            Script.showBark(Game.player, 20204, 2, false, false, VoiceoverManager.Priority.High, null, true, true);
        }
    }
}
