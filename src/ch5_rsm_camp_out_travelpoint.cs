/*
 * The exit from the camp. It disables controls and uses the same fade as the camp gate. The first
 * callback teleports the player outside. The second restores control, brings back the fifteen map
 * players and clears ch5_in_camp, so the map script stops hiding them. It then shows the map
 * entering text. When ch5korshak_comment is exactly 1, it plays a one-time set of three popups,
 * choosing Kalig, then Evia, then a fallback.
 */
using UnityEngine;

public class ch5_rsm_camp_out_travelpoint : ObjectScript
{
    bool m_barked;

    public override void OnInteract()
    {
        ScriptShadows.disable_controls();
        // This mirrors ch5_rsm_camp_gate, and controls return only in FadeOut.
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 1.0f, 1.0f, FadeIn, FadeOut);
    }

    public void FadeIn()
    {
        ScriptShadows.teleport_player("ch5_rsm_travelpoint_camp_out_flag");
    }

    public void FadeOut()
    {
        ScriptShadows.enable_controls();
        ScriptShadows.enable_map_player("kalig_meta");
        ScriptShadows.enable_map_player("evia_meta");
        ScriptShadows.enable_map_player("jasker_meta");
        ScriptShadows.enable_map_player("ishkai_meta");
        ScriptShadows.enable_map_player("ironclad_meta");
        ScriptShadows.enable_map_player("sebekan_meta");
        ScriptShadows.enable_map_player("woodman_meta");
        ScriptShadows.enable_map_player("wasp_meta");
        ScriptShadows.enable_map_player("carissa_meta");
        ScriptShadows.enable_map_player("zaar_meta");
        ScriptShadows.enable_map_player("darius_meta");
        ScriptShadows.enable_map_player("draconite_meta");
        ScriptShadows.enable_map_player("shadowhand_meta");
        ScriptShadows.enable_map_player("necromancer_meta");
        ScriptShadows.enable_map_player("chromaton_meta");
        // With the helper cleared, the map script's Start no longer hides these players on later
        // loads.
        Script.quest.setQuestHelperState("ch5_in_camp", (int)Quest.QuestHelperState.NOT_STARTED);

        ScriptShadows.map_entering("#2538");

        // Kalig and co korshak comment
        if (Script.quest.getQuestHelperState("ch5korshak_comment") == 1)
        {
            Script.quest.setQuestHelperState("ch5korshak_comment", 2);

            // Add kalig bark
            if (ScriptShadows.is_learned_player("kalig_meta"))
            {
                ScriptShadows.add_player_popup("#12289", 2.0f, VoiceoverManager.Priority.High);
                ScriptShadows.add_player_popup("#12290", 2.0f, VoiceoverManager.Priority.High);
                ScriptShadows.add_player_popup("#12291", 2.0f, VoiceoverManager.Priority.High);
            }
            // Add evia bark
            else if (ScriptShadows.is_learned_player("evia_meta"))
            {
                ScriptShadows.add_player_popup("#12292", 2.0f, VoiceoverManager.Priority.High);
                ScriptShadows.add_player_popup("#12293", 2.0f, VoiceoverManager.Priority.High);
                ScriptShadows.add_player_popup("#12294", 2.0f, VoiceoverManager.Priority.High);
            }
            // Add fallback bark
            else
            {
                ScriptShadows.add_player_popup("#12295", 2.0f, VoiceoverManager.Priority.High);
                ScriptShadows.add_player_popup("#12296", 2.0f, VoiceoverManager.Priority.High);
                ScriptShadows.add_player_popup("#12297", 2.0f, VoiceoverManager.Priority.High);
            }
        }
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
