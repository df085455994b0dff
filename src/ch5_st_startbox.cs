/*
 * Handles the player entering the camp's start area, with each step chosen by quest state. It
 * opens the first camp gate once and plays one trail bark that also pacifies the renegades and
 * ch5_surka. It moves camp renegades 01 to 04 to fireplace helpers, and at side5_104 state 4 runs
 * a short cutscene that reveals ch5_aknush. The two flags live on the instance, so they block
 * repeats only while it exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch5_st_startbox : Trigger
{
    /// <summary>
    /// Set once a trail bark has played, so only one of the two quest branches ever runs.
    /// </summary>
    bool m_trailBark;
    /// <summary>
    /// Set once the gate has been opened for side5_104 state 2.
    /// </summary>
    bool m_gateOpened;

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col))
        {
            // The gate step comes before the trail step. If side5_104 and a trail quest are both
            // at 2 on the same entry, the obstacles are first disabled here and then enabled again
            // below.
            if (Script.quest.getQuestState("side5_104") == 2 && !m_gateOpened)
            {
                m_gateOpened = true;
                Script.actor.setNavMeshObstacleEnabled("lower_fight_obstacles", false);
                Script.playHelperAnimation("first_camp_gate", "open");
            }

            // Both branches make the same changes and differ only in the quest checked and the
            // bark played; side5_102X wins if both are at 2.
            if (!m_trailBark && Script.quest.getQuestState("side5_102X") == 2)
            {
                m_trailBark = true;
                Script.showBark(Game.player, 12340, 2, priority:VoiceoverManager.Priority.High);

                Script.actor.setNavMeshObstacleEnabled("lower_fight_obstacles", true);
                Script.actor.makeHostile("ch5_renegade_sura_01", false); 
                Script.actor.makeHostile("ch5_renegade_sura_02", false);
                Script.actor.makeHostile("ch5_renegade_sura_03", false); 
                Script.actor.enableActor(true, "ch5_renegade_sura_camp_01");
                Script.actor.enableActor(true, "ch5_renegade_sura_camp_02");
                Script.actor.enableActor(true, "ch5_renegade_sura_camp_03");
                Script.actor.enableActor(true, "ch5_renegade_sura_camp_04");
                Script.actor.makeHostile("ch5_renegade_sura_camp_01", false); 
                Script.actor.makeHostile("ch5_renegade_sura_camp_02", false);
                Script.actor.makeHostile("ch5_renegade_sura_camp_03", false);
                Script.actor.makeHostile("ch5_renegade_sura_camp_04", false);

                Script.actor.enableActor(false, "ch5_surka");
                Script.actor.makeHostile("ch5_surka", false);
                Script.actor.makeHostile("ch5_aknush", false);
            }
            else
            {
                if (!m_trailBark && Script.quest.getQuestState("side5_103Y") == 2)
                {
                    m_trailBark = true;
                    Script.showBark(Game.player, 12353, 2, priority:VoiceoverManager.Priority.High);

                    Script.actor.setNavMeshObstacleEnabled("lower_fight_obstacles", true);
                    Script.actor.makeHostile("ch5_renegade_sura_01", false);
                    Script.actor.makeHostile("ch5_renegade_sura_02", false);
                    Script.actor.makeHostile("ch5_renegade_sura_03", false);
                    Script.actor.enableActor(true, "ch5_renegade_sura_camp_01");
                    Script.actor.enableActor(true, "ch5_renegade_sura_camp_02");
                    Script.actor.enableActor(true, "ch5_renegade_sura_camp_03");
                    Script.actor.enableActor(true, "ch5_renegade_sura_camp_04");
                    Script.actor.makeHostile("ch5_renegade_sura_camp_01", false);
                    Script.actor.makeHostile("ch5_renegade_sura_camp_02", false);
                    Script.actor.makeHostile("ch5_renegade_sura_camp_03", false);
                    Script.actor.makeHostile("ch5_renegade_sura_camp_04", false);

                    Script.actor.enableActor(false, "ch5_surka");
                    Script.actor.makeHostile("ch5_surka", false);
                    
                    Script.actor.makeHostile("ch5_aknush", false);
                }
            }

            // These two checks have no flag. The teleport repeats on every entry while side5_104
            // is 2, and the cutscene starts on every entry while it is 4.
            if (Script.quest.getQuestState("side5_104") == 2)
            {
                Script.actor.actorTeleport("ch5_renegade_sura_camp_01", "ch5_sura_fireplace_helper_01");
                Script.actor.actorTeleport("ch5_renegade_sura_camp_02", "ch5_sura_fireplace_helper_02");
                Script.actor.actorTeleport("ch5_renegade_sura_camp_03", "ch5_sura_fireplace_helper_03");
                Script.actor.actorTeleport("ch5_renegade_sura_camp_04", "ch5_sura_fireplace_helper_04");
            }

            if (Script.quest.getQuestState("side5_104") == 4)
            {
                Game.DoCoroutine(showAknush(0f));
            }
        }
    }

    /// <summary>
    /// Stops the player and disables controls, cutscene skip and saving. After half a second the
    /// camera follows ch5_aknush, and after another half second the actor is enabled and faded in
    /// over one second with a spawn effect. Two seconds later the dialogue starts.
    /// </summary>
    IEnumerator showAknush(float delay)
    {
        yield return new WaitForSeconds(delay);
        Game.player.StopMovement();
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        ScriptShadows.disable_save();
        yield return new WaitForSeconds(0.5f);
        Script.camera.cameraFollow("ch5_aknush_camera");
        yield return new WaitForSeconds(0.5f);
        Script.actor.enableActor(true, "ch5_aknush");
        Script.actor.fadeIn("ch5_aknush", 1);
        Script.fx.spawnFXOnActor("fx_aknush_spawn_spawner", "ch5_aknush", false);
        yield return new WaitForSeconds(2f);
        Script.dialogue.startDialogue("dialogue_aknush_surka", true, true);
    }
}
