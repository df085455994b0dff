/*
 * Entering before main5_5 reaches state 2 shows two popups, once per trigger instance. Entering at
 * state 2 advances the quest to 3 and runs a coroutine that moves the player and teleports in two
 * Valkarin actors as non-hostile, fading one in. The coroutine then restores control and menus and
 * starts their dialogue.
 */
using UnityEngine;
using System.Collections;

public class ch5_oracle_krenze_box : Trigger
{
    private bool m_entered;

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col))
        {
            if (Script.quest.getQuestState("main5_5") < 2 && !m_entered)
            {
                m_entered = true;
                ScriptShadows.add_player_popup("#12801");
				ScriptShadows.add_player_popup("#12802");
            }
            else if (Script.quest.getQuestState("main5_5") == 2)
            {
                // Set before the coroutine starts: the state is no longer 2, so entering again
                // cannot run the spawn twice.
                Script.quest.setQuestFinished("main5_5", 3);
                Game.DoCoroutine(ValkarinSpawn());
            }
        }
    }

    public IEnumerator ValkarinSpawn()
    {
        // Leaves the dream world first when the player is in it.
        if (Game.isDreamworld)
        {
            ScriptShadows.switch_to_live_real();
        }

        ScriptShadows.disable_controls();
        GuiMain.Instance.disableMenuOpening = true;

        yield return new WaitForSeconds(0.5f);

        Script.actor.movePlayerTo("valkarin_player_point");

        yield return new WaitForSeconds(0.5f);

        Script.fx.spawnFX("fx_valkarin_teleport_spawner", "valkarin_spawn_point");

        yield return new WaitForSeconds(0.5f);

        Script.actor.enableActor(true, "ch5_valkarin");
        Script.actor.enableActor(true, "ch5_valkarin_devourer");

        Script.actor.actorTeleport("ch5_valkarin", "valkarin_spawn_point");
        Script.actor.actorTeleport("ch5_valkarin_devourer", "valkarin_spawn_point");

        Script.actor.makeHostile("ch5_valkarin", false);
        Script.actor.makeHostile("ch5_valkarin_devourer", false);
        Script.actor.fadeIn("ch5_valkarin");
        yield return new WaitForSeconds(2f);

        ScriptShadows.enable_controls();
        GuiMain.Instance.disableMenuOpening = false;

        ScriptShadows.start_dialogue("dialogue_oracle_valkarin");
    }
}
