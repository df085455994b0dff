/*
 * When the player enters this trigger while quest helper ch4_falon_introavalaible is 2, it moves
 * that state to 3 and starts a coroutine that runs a scripted sequence. The sequence locks
 * controls and cutscene skipping, and moves and turns the player. Outside the dream world it also
 * switches to the spirit character. It then plays an animation and a soul effect between fades,
 * makes falon the active character and updates several quest helper states. Finally it restores
 * control and starts a dialogue.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ch4_hm_falonbox : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ch4_falon_introavalaible") == 2)
        {
            // The state leaves 2 before the coroutine starts, so any later entry fails the check
            // above, even while the sequence is still running.
            Script.quest.setQuestHelperState("ch4_falon_introavalaible", 3);            
            ScriptShadows.disable_cutscene_skip();
            Game.DoCoroutine(ConsumeFalon());
        }
    }

    IEnumerator ConsumeFalon()
    {
        ScriptShadows.disable_controls();
        yield return new WaitForSeconds(1.1f);
        ScriptShadows.teleport_player("ch4_hm_playerbox");
        ScriptShadows.player_look_at("ch4_hm_playerboxlook");
        if (!ScriptShadows.is_dreamworld())
        {
            ScriptShadows.switch_to_player("spirit", false);
        }
        Script.camera.cameraTransition("ch4_hm_playerbox", 0.3f, 7, 0.1f, 1f);
        yield return new WaitForSeconds(0.5f);
        ScriptShadows.fade_out(0f, 1f);
        Game.player.animator.SetInteger("special_index", 1);
        Game.player.SetAnimatorFloat("special_speed_mult", 0.7f);
        yield return new WaitForSeconds(0.1f);
        Game.player.animator.SetInteger("special_index", 0);
        Script.fx.spawnFX("soul_eating_global_spawner", "ch4_hm_playerbox");
        yield return new WaitForSeconds(5.5f);
        ScriptShadows.fade_in(0f, 1f);
        yield return new WaitForSeconds(1.1f);
        ScriptShadows.enable_player("falon", false);
        ScriptShadows.heal_player("falon");
        Script.camera.cameraFollowPlayer();
        Script.player.banPlayer("darius_meta");
        yield return new WaitForSeconds(0.4f);
        ScriptShadows.fade_out(0f, 1f);
        ScriptShadows.remove_item("special_soul_falon", 1);
        Script.quest.setQuestHelperState("ch4_falon_learned", 2);
        // This reads the counter, adds one and writes it back, so each completed sequence raises
        // it by one; a value of 3 becomes 4.
        int questState = Script.quest.getQuestHelperState("puppet_counter");
        Script.quest.setQuestHelperState("puppet_counter", questState + 1);
        Script.quest.setQuestHelperState("ch4_penta_nera_arrive", 2);
        yield return new WaitForSeconds(1f);
        Script.soul_acquired(100058);
        yield return new WaitForSeconds(1f);
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.enable_controls();

        ScriptShadows.start_dialogue("dialogue_kyallisar_falonsoul", true);
    }

}
