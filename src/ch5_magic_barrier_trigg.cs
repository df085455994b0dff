/*
 * Raises a magic barrier around a group of enemies when the player enters while the questHelper
 * state is 1. Start hides the barrier at load. Entering enables the nav obstacle, spawns the
 * barrier effects, sets the helper to 2 so the trigger does not fire again, and sends each listed
 * enemy to attack. Saving stays off until something turns it back on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class ch5_magic_barrier_trigg : Trigger
{
    public NavMeshObstacle obstacle;
    public FX fx;
    public List<AIController> enemies;
    public string questHelper = string.Empty;

    public override void Start()
    {
        base.Start();

        obstacle.enabled = false;
        fx.FadeOut(FX.ComponentMask.All, 3f);
    }

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState(questHelper) == 1) // checking if trigger is enabled
        {
            Script.quest.setQuestHelperState(questHelper, 2);
            ScriptShadows.disable_save();
            obstacle.enabled = true;
            Script.fx.spawnFX("sfx_magicbarrier_in", fx.gameObject.transform.position, Quaternion.identity);
            fx.OnSpawn();
            foreach (AIController enemy in enemies)
            {
                Script.actor.attackPlayer(enemy.name);
            }
        }
    }
}
