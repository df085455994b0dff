/*
 * Counts the living enemies in one of the supply camp's four barrier groups through counters
 * shared on the map script. Each enemy adds one on Start and removes one on death. When the last
 * one dies, the barrier comes down, or the trigger helper is marked 2 if the barrier was never
 * raised. The group's brazier then becomes usable and saving is turned back on.
 */
using UnityEngine;
using UnityEngine.AI;

public class ch5_magic_barrier_off_enemy_counter : ActorScript
{
    public NavMeshObstacle obstacle;
    public FX fx;

    public ch5_razor_supply_camp_mapscript mapScript;

    /// <summary>
    /// groupID indexes the four-slot arrays on the map script, so it must be set to 0 to 3; the
    /// default -1 would fall outside them.
    /// </summary>
    [Tooltip("Group ID 0 to 3 (inclusive)")]
    public int groupID = -1;

    public override void Start()
    {
        base.Start();

        mapScript.groupCounter[groupID]++;
    }

    public override void OnDeath()
    {
        mapScript.groupCounter[groupID]--;
        // Only the death that brings the count to zero runs this block.
        if (mapScript.groupCounter[groupID] == 0)
        {
            // Logic for turning off only when all enemies in the group are dead
            if (Script.quest.getQuestHelperState(mapScript.triggerHelpers[groupID]) == 2)
            {
                obstacle.enabled = false;
                fx.FadeOut(FX.ComponentMask.All, 3f);
                Script.fx.spawnFX("sfx_magicbarrier_out", fx.gameObject.transform.position, Quaternion.identity);
            }
            else
            {
                // The group died before its barrier went up, so the helper is moved straight to 2,
                // the value a trigger needs to leave alone.
                Script.quest.setQuestHelperState(mapScript.triggerHelpers[groupID], 2);
            }
            Script.obj.makeInteractable(mapScript.beziers[groupID], true);
            ScriptShadows.enable_save();
        }
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
    }
}
