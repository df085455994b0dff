/*
 * Each lever raises the shared ch5_it7_dragon_gate helper state by one and then turns itself off.
 * When the state reaches 2, barks chosen by quest progress and by learned characters play. At 3,
 * the gate opens.
 */
using UnityEngine;
using System.Collections;

public class ch5_it7_gate_lever : ObjectScript
{
    public override void OnHit(float damage) { }
    public override void OnDeath() { }

    public override void OnInteract()
    {
        Script.obj.makeInteractable(m_object, false);

        // Starting from 0, the first pull gives 1 with no reaction, the second gives 2 and plays
        // barks, and the third gives 3 and opens the gate.
        Script.quest.setQuestHelperState("ch5_it7_dragon_gate", Script.quest.getQuestHelperState("ch5_it7_dragon_gate")+1);

        if (Script.quest.getQuestHelperState("ch5_it7_dragon_gate") == 2)
        {
            if (Script.quest.getQuestState("kogog_side2_105") > 16)
            {
                Script.showBark(Game.player, 13209, 2f, false);
            }
            else
            {
                Script.showBark(Game.player, 13210, 2f, false);
            }

            // Only the first matching branch runs, so kalig_meta is chosen over evia_meta when
            // both are learned.
            if (ScriptShadows.is_learned_player("kalig_meta"))
            {
                Script.showBark(Game.player, 13211, 2f, false);
                Script.showBark(Game.player, 13212, 2f, false);
            }
            else if (ScriptShadows.is_learned_player("evia_meta"))
            {
                Script.showBark(Game.player, 13213, 2f, false);
                Script.showBark(Game.player, 13214, 2f, false);
            }
            else
            {
                Script.showBark(Game.player, 13215, 2f, false);
                Script.showBark(Game.player, 13216, 2f, false);
            }
        }
        else if (Script.quest.getQuestHelperState("ch5_it7_dragon_gate") == 3)
        {
            Game.DoCoroutine(OpenGate());
        }
    }

    public IEnumerator OpenGate()
    {
        Script.playHelperAnimation("it7_dragon_gate_l", "open");
        Script.playHelperAnimation("it7_dragon_gate_r", "open");
        Script.fx.spawnFX("dragon_gate_open_fx_spawner", "it7_dragon_gate");

        yield return new WaitForSeconds(1f);

        // The obstacle stays for the one-second wait after the animations start. The map script
        // clears it on later loads once the state is 3.
        Script.actor.setNavMeshObstacleEnabled("it7_dragon_gate_obstacle", false);
    }
}
