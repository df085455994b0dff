/*
 * Runs the arena cutscene in timed steps. OnTriggerEnter checks the quest states, marks the
 * cutscene as started, freezes the player and moves them to a helper. It then hands control to
 * ScriptShadows.wait, which takes this class name and a method name to call later. Cutscene01
 * revives and heals the party and, for each enabled character among Kalig, eria and archer,
 * switches to that character if needed before scheduling Cutscene02. Cutscene02 closes the arena,
 * enables and turns the NPCs, and schedules Dialogue, which hands control back and opens the
 * dialogue.
 */
using UnityEngine;

public class ch2_nc_arenaboxthole : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        // Runs only for the player, while the arena cutscene is pending (state 1) and both other
        // quest states hold.
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ch2emptythole")==2 && Script.quest.getQuestHelperState("ht_cutscenearenathole")==1 && Script.quest.getQuestHelperState("ht_zaardead")==1)
        {
            // Setting the state to 2 first means any later entry fails the state-1 check, so the
            // cutscene starts only once.
            Script.quest.setQuestHelperState("ht_cutscenearenathole",2);

            Script.actor.stopPlayer();
            ScriptShadows.disable_controls();
            ScriptShadows.disable_cutscene_skip();
            ScriptShadows.disable_save();
            ScriptShadows.move_player_to("ch1_nc_arenabox_player");
            // The next step is named by string, so the class and method names here must match
            // Cutscene01 exactly; renaming the method breaks the chain.
            ScriptShadows.wait(2.0f, "ch2_nc_arenaboxthole", "Cutscene01");
        }
    }

    public static void Cutscene01()
    {
        ScriptShadows.revive_players(false);
        ScriptShadows.heal_players();

        // The three character blocks below are checked one after another. When the character is
        // already active, a 1-second wait is enough; otherwise control is switched to them and 2
        // seconds are allowed.
        if (ScriptShadows.is_enabled_player("Kalig"))
        {
            if (ScriptShadows.is_player("Kalig") == true)
            {
                ScriptShadows.wait(1.0f, "ch2_nc_arenaboxthole", "Cutscene02");
            }
            else
            {
                ScriptShadows.disable_controls();
                ScriptShadows.disable_cutscene_skip();
                ScriptShadows.switch_to_player("Kalig",false);
                ScriptShadows.wait(2.0f, "ch2_nc_arenaboxthole", "Cutscene02");
            }
        }

        if (ScriptShadows.is_enabled_player("eria"))
        {
            if (ScriptShadows.is_player("eria") == true)
            {
                ScriptShadows.wait(1.0f, "ch2_nc_arenaboxthole", "Cutscene02");
            }
            else
            {
                ScriptShadows.disable_controls();
                ScriptShadows.disable_cutscene_skip();
                ScriptShadows.switch_to_player("eria",false);
                ScriptShadows.wait(2.0f, "ch2_nc_arenaboxthole", "Cutscene02");
            }
        }
        
        if (ScriptShadows.is_enabled_player("archer"))
        {
            if (ScriptShadows.is_player("archer") == true)
            {
                ScriptShadows.wait(1.0f, "ch2_nc_arenaboxthole", "Cutscene02");
            }
            else
            {
                ScriptShadows.disable_controls();
                ScriptShadows.disable_cutscene_skip();
                ScriptShadows.switch_to_player("archer",false);
                ScriptShadows.wait(2.0f, "ch2_nc_arenaboxthole", "Cutscene02");
            }
        }        
    }

    public static void Cutscene02()
    {
        ScriptShadows.create_obstacle("arena_kolizia");
        // If the 'arenadoor' helper has no ObjectAnimator, GetComponent returns null and this call
        // throws, so none of the actors below would be enabled.
        Game.Instance.GetHelper("arenadoor").GetComponent<ObjectAnimator>().PlayAnimation("close", true);

        ScriptShadows.enable_actor("nomad_npc01");
        ScriptShadows.enable_actor("nomad_npc02");
        ScriptShadows.enable_actor("nomad_npc03");
        ScriptShadows.enable_actor("nomad_npc04");
        ScriptShadows.enable_actor("zaar_npc");
        ScriptShadows.enable_actor("ch1_h_krenze_real");
        
        // Facing commands are given right after the actors are enabled and again in Dialogue, two
        // seconds later.
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.look_at_player("ch1_h_krenze_real");
        ScriptShadows.look_at_player("nomad_npc01");
        ScriptShadows.look_at_player("nomad_npc02");
        ScriptShadows.look_at_player("nomad_npc03");
        ScriptShadows.look_at_player("nomad_npc04");
        ScriptShadows.wait(2.0f, "ch2_nc_arenaboxthole", "Dialogue");
    }

    public static void Dialogue()
    {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.look_at_player("ch1_h_krenze_real");
        ScriptShadows.look_at_player("nomad_npc01");
        ScriptShadows.look_at_player("nomad_npc02");
        ScriptShadows.look_at_player("nomad_npc03");
        ScriptShadows.look_at_player("nomad_npc04");
        // Controls and cutscene skip have been off since the trigger fired and come back only
        // here, just before the dialogue starts.
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.start_dialogue("dialogue_zaar_thole", true);
    }
}
