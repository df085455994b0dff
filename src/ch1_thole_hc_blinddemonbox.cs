/*
 * Stages the blind demon's appearance when the player enters this trigger outside the real world.
 * Helper ch1_blinddemon_possible must be 1 and ch2emptythole must not be 2. The first meeting
 * needs demon_side_101 at 1 before chapter 4, and the final one needs it at 4. The trigger freezes
 * the player in place and starts SpawnBlindDemon. After timed waits, that coroutine shows the
 * teleport effect, brings the demon in and begins the matching dialogue.
 */
using System.Collections;
using UnityEngine;

public class ch1_thole_hc_blinddemonbox : Trigger {

     public ch1_thole_hc_blinddemonbox() {	}

     //----------------------------------------------------------------------
     // OVERRIDES
     //----------------------------------------------------------------------

    public void OnTriggerEnter(Collider col) {

        if (!IsPlayerTag(col) || Script.isRealworld())
          return;

        if (Script.quest.getQuestHelperState("ch1_blinddemon_possible") != 1 || Script.quest.getQuestHelperState("ch2emptythole") == 2)
          return;

        if (Script.quest.getQuestState("demon_side_101") == 1 && Script.quest.getQuestHelperState("currentchapter") < 4) {

            // The coroutine first waits one second, so disabling controls and moving the player
            // take effect before anything spawns.
            Game.DoCoroutine(SpawnBlindDemon());

            ScriptShadows.disable_controls();

            ScriptShadows.move_player_to("hc_blinddemon_player");
        }

        // This check is separate from the one above. A single quest value cannot equal both 1 and
        // 4, so at most one block runs per entry.
        if (Script.quest.getQuestState("demon_side_101") == 4) {

            Game.DoCoroutine(SpawnBlindDemon());

            ScriptShadows.disable_controls();

            ScriptShadows.move_player_to("hc_blinddemon_player");
        }		
    }
	
	
	public IEnumerator SpawnBlindDemon() {
		
			yield return new WaitForSeconds(1f);
			
			Script.fx.spawnFX("fx_blinddemon_teleport_spawner", "hc_blinddemon_spawner");
			
			yield return new WaitForSeconds(1);
			
			// An existing actor is re-enabled instead of spawned, which avoids a second
			// blind_demon.
			if(Script.actor.getActor("blind_demon") == null) {
				Script.actor.spawner.spawn("hc_blinddemon_spawner", "blind_demon", "blind_demon");
			} else {
				Script.actor.enableActor(true, "blind_demon");
			}
			
			Script.actor.fadeIn("blind_demon", 0.5f);
			
			yield return new WaitForSeconds(0.5f);
			
			// States are checked again after the 2.5 seconds of waits. Setting
			// ch1_blinddemon_possible to 2 makes later entries stop at the trigger's guard.
			// house_cellar_reenter becomes 3 after the first meeting and 5 after the final one.
			if (Script.quest.getQuestHelperState("currentchapter") < 4) {
				if (Script.quest.getQuestState("demon_side_101") == 1 && Script.quest.getQuestHelperState("ch1_blinddemon_possible") == 1) {
					Script.quest.setQuestHelperState("ch1_blinddemon_possible",2);
					Script.quest.setQuestHelperState("house_cellar_reenter",3);
					ScriptShadows.start_dialogue("dialogue_blinddemon_start", true);
				}
			}
			if (Script.quest.getQuestState("demon_side_101") == 4 && Script.quest.getQuestHelperState("ch1_blinddemon_possible") == 1) {
				Script.quest.setQuestHelperState("ch1_blinddemon_possible",2);
				Script.quest.setQuestHelperState("house_cellar_reenter",5);
				ScriptShadows.start_dialogue("dialogue_blinddemon_final", true);
			}
	}
	
	
}
