/*
 * Handles the south gate trigger in two cases, chosen by quest state. When ht_zaardead is 2 and
 * ht_cutscenesouthgate is 1, the player is frozen and moved, a spawn effect appears, and the
 * Cutscene coroutine reveals the krenze actor and starts its dialogue. Otherwise, once
 * ch2emptythole is 2, each enabled character gives a one-time bark and ht_southgatebark is set to
 * 2.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ch2_nc_box_southgate : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ht_zaardead")==2)
        {
            // When ht_zaardead is 2 but this state is not 1, nothing happens; the bark branch
            // below is not tried.
            if (Script.quest.getQuestHelperState("ht_cutscenesouthgate")==1)
            {
                Script.actor.stopPlayer();
                ScriptShadows.disable_controls();
                ScriptShadows.disable_cutscene_skip();
                ScriptShadows.move_player_to("ch2_box_southgate_player01");
                Script.fx.spawnFX("fx_krenze_spawn_spawner","ch2_box_southgate_krenze01");
                Game.DoCoroutine(Cutscene());
            }
        }
        else if (Script.quest.getQuestHelperState("ch2emptythole")==2 && Script.quest.getQuestHelperState("ht_southgatebark")==1)
        {
            if (ScriptShadows.is_enabled_player("Kalig"))
            {
                ScriptShadows.add_player_popup("#4448", 2.0f, VoiceoverManager.Priority.High);
            }
            if (ScriptShadows.is_enabled_player("eria"))
            {
                ScriptShadows.add_player_popup("#4449", 2.0f, VoiceoverManager.Priority.High);
            }
            if (ScriptShadows.is_enabled_player("archer"))
            {
                ScriptShadows.add_player_popup("#4566", 2.0f, VoiceoverManager.Priority.High);
            }
            // Setting state 2 makes the bark branch run only once.
            Script.quest.setQuestHelperState("ht_southgatebark",2);
        }        
    }

    public IEnumerator Cutscene()
    {
        // Menu opening stays blocked for the whole coroutine and is released only after the
        // dialogue has started.
        GuiMain.Instance.disableMenuOpening = true;
        yield return new WaitForSeconds(1.0f);

        // The cutscene state changes here, after the first second has passed, not at the moment of
        // entry.
        Script.quest.setQuestHelperState("ht_cutscenesouthgate",2);
        // The actor is placed on the same helper where OnTriggerEnter started the spawn effect,
        // then faded in over 1 second.
        ScriptShadows.teleport_to("ch1_h_krenze", "ch2_box_southgate_krenze01");
        ScriptShadows.enable_actor("ch1_h_krenze");
        Script.actor.fadeIn("ch1_h_krenze", 1.0f);
        Script.fx.spawnFX("fx_krenze_aura_spawner","ch2_box_southgate_krenze01","fx_krenze_aura");
        ScriptShadows.player_look_at("ch1_h_krenze");
        ScriptShadows.look_at_player("ch1_h_krenze");

        yield return new WaitForSeconds(1.5f);
        ScriptShadows.start_dialogue("dialogue_krenze_southgate", true);

        GuiMain.Instance.disableMenuOpening = false;
	}
}
