/*
 * When the player enters after ch2emptythole is 2 and while ht_cutscenestartkrenzethole is 1, the
 * player is frozen, the arena_kolizia obstacle is removed and a spawn effect starts at the helper.
 * Cutscene then waits a second, attaches the aura, enables, places and fades in the krenze actor,
 * and sets the state to 2. The dialogue starts 1.5 seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ch2_nc_krenzeboxthole : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ch2emptythole")==2 && Script.quest.getQuestHelperState("ht_cutscenestartkrenzethole")==1)
        {
            Script.actor.stopPlayer();
            ScriptShadows.disable_controls();
            
            ScriptShadows.disable_cutscene_skip();
            // This removes the obstacle that the arena cutscene created under the same name.
            ScriptShadows.remove_obstacle("arena_kolizia");
            Script.fx.spawnFX("fx_krenze_spawn_spawner","ch2_nc_krenzeboxthole_helper");
            Game.DoCoroutine(Cutscene());
        }
    }

    public IEnumerator Cutscene()
    {
        // Menus stay blocked until the dialogue call below.
        GuiMain.Instance.disableMenuOpening = true;
        yield return new WaitForSeconds(1.0f);
        Script.fx.spawnFXOnActor("fx_krenze_aura_spawner","ch1_h_krenze","fx_krenze_aura");
        ScriptShadows.enable_actor("ch1_h_krenze");
        ScriptShadows.teleport_to("ch1_h_krenze", "ch2_nc_krenzeboxthole_helper");
        ScriptShadows.look_at_player("ch1_h_krenze");
        Script.actor.fadeIn("ch1_h_krenze", 1.0f);
        
        Script.quest.setQuestHelperState("ht_cutscenestartkrenzethole",2);
        yield return new WaitForSeconds(1.5f);
        ScriptShadows.start_dialogue("dialogue_krenze_thole", true);
        GuiMain.Instance.disableMenuOpening = false;
    }
}
