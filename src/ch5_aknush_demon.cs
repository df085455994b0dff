/*
 * When an actor with this script dies, it adds one to a counter kept in quest helper state, so
 * every demon using the script shares the count. The death that brings the count to exactly 5 ends
 * the fight.
 */
using UnityEngine;

public class ch5_aknush_demon : ActorScript
{
    #region implemented abstract members of ActorScript
    public override void OnInteract() { }
    public override void OnHit(float damage) { }
    #endregion
    #region implemented abstract members of ActorScript
    public override void OnDeath()
    {
        Script.quest.setQuestHelperState("ch5_st_aknush_demon_counter", Script.quest.getQuestHelperState("ch5_st_aknush_demon_counter")+1);
        // Only the fifth death runs this block; a sixth would leave the count at 6 and skip it.
        // Both barriers are switched off and their navmesh obstacles cleared, and the dialogue
        // starts one second later.
        if (Script.quest.getQuestHelperState("ch5_st_aknush_demon_counter") == 5)
        {
            Script.quest.setQuestFinished("side5_104", 6);
            ScriptShadows.add_exp(400000);
            Script.fx.enableFX(false, "fx_barrier_magic_aknush_fight");
            Script.fx.spawnFX("sfx_magicbarrier_out_spawner", "fx_barrier_magic_aknush_fight_helper", false);
            Script.actor.setNavMeshObstacleEnabled("lower_fight_obstacles", false);
            Script.fx.enableFX(false, "fx_barrier_magic_aknush_fight2");
            Script.fx.spawnFX("sfx_magicbarrier_out_spawner", "fx_barrier_magic_aknush_fight_helper2", false);
            Script.actor.setNavMeshObstacleEnabled("lower_fight_obstacles2", false);
            Script.obj.makeInteractable("ch5_st_travelpoint_rsm", true);
            Script.CallWithDelay(1f, Dialogue);
        }
    }
    #endregion
    public static void Dialogue()
    {
        Script.dialogue.startDialogue("dialogue_find_aknush", true, true);
    }
}
