/*
 * The gate to the camp. If falon_meta is not learned, the first use shows one popup and makes the
 * gate non-interactable. Otherwise Falon must be available, and the game switches to him. His
 * first use sets ch5redsmokeopen, grants experience and starts a dialogue. Later uses disable
 * controls and fade through black. The first fade callback teleports the player into the camp. The
 * second restores control, hides the party's map players and sets ch5_in_camp, which the map
 * script reads on later loads.
 */
using System.Collections.Generic;
using UnityEngine;

public class ch5_rsm_camp_gate : ObjectScript
{
    /// <summary>
    /// This is a per-instance flag and is not saved, so it only guards the popup within one map
    /// session.
    /// </summary>
    bool m_barked;

    public override void OnInteract()
    {
        if (ScriptShadows.is_learned_player("falon_meta"))
        {
            // Check player availability
            List<Utils.PlayableCharacters> charactersToLearn = new List<Utils.PlayableCharacters>();
            charactersToLearn.Add(Utils.PlayableCharacters.Falon);
            // If Falon is not available, nothing else happens.
            if (!ScriptShadows.checkPlayerAvailability(true, charactersToLearn)) return;

            // Switch to falon if not Undead Falon
            if (!ScriptShadows.is_player("falon_meta"))
            {
                ScriptShadows.switch_to_player("falon_meta", false);
            }

            // This is checked again after the switch, so if the player is still not Falon, the
            // interaction ends with no effect.
            if (Game.player.uniqueName == "falon_meta")
            {
                if (Script.quest.getQuestHelperState("ch5redsmokeopen") == (int)Quest.QuestHelperState.NOT_STARTED)
                {
                    Script.quest.setQuestHelperState("ch5redsmokeopen", (int)Quest.QuestHelperState.IN_PROGRESS);

                    // Add exp
                    ScriptShadows.add_exp(300000);

                    Script.dialogue.startDialogue("dialogue_red_smoke_camp", true);
                }
                else
                {
                    // Fade out
                    ScriptShadows.disable_controls();
                    // Controls stay disabled until FadeOut enables them again; the teleport
                    // happens in the FadeIn callback.
                    GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 1.0f, 1.0f, FadeIn, FadeOut);
                }
            }
        }
        else if (!m_barked)
        {
            m_barked = true;
            ScriptShadows.add_player_popup("#12333", 2.0f, VoiceoverManager.Priority.High);
            // The gate is also made non-interactable, so this popup can appear only once here.
            Script.obj.makeInteractable(m_object, false);
        }
    }

    public void FadeIn()
    {
        ScriptShadows.teleport_player("ch5_rsm_travelpoint_camp_flag");
    }

    public void FadeOut()
    {
        ScriptShadows.enable_controls();
        ScriptShadows.disable_map_player("kalig_meta");
        ScriptShadows.disable_map_player("evia_meta");
        ScriptShadows.disable_map_player("jasker_meta");
        ScriptShadows.disable_map_player("ishkai_meta");
        ScriptShadows.disable_map_player("ironclad_meta");
        ScriptShadows.disable_map_player("sebekan_meta");
        ScriptShadows.disable_map_player("woodman_meta");
        ScriptShadows.disable_map_player("wasp_meta");
        ScriptShadows.disable_map_player("carissa_meta");
        ScriptShadows.disable_map_player("zaar_meta");
        ScriptShadows.disable_map_player("darius_meta");
        ScriptShadows.disable_map_player("draconite_meta");
        ScriptShadows.disable_map_player("shadowhand_meta");
        ScriptShadows.disable_map_player("necromancer_meta");
        ScriptShadows.disable_map_player("chromaton_meta");
        // While this helper is IN_PROGRESS, the map script hides the same players on each load;
        // ch5_rsm_camp_out_travelpoint resets it to NOT_STARTED.
        Script.quest.setQuestHelperState("ch5_in_camp", (int)Quest.QuestHelperState.IN_PROGRESS);

        ScriptShadows.map_entering("#200862");
    }


    public override void OnHit(float damage)
    {
        // empty
    }

    public override void OnDeath()
    {
        // empty
    }
}
