/*
 * Counts deaths of these enemies in the helper ch6_kiri_shadowhand. The death that brings the
 * count to exactly 4 plays the end dialogue, drops the three barrier obstacles and effects, and
 * switches back to the main character. It also finishes main6_5C at 3 and re-enables saving and
 * the common music.
 */
using UnityEngine;

public class ch6_fef_shadowhand : ActorScript
{
	public override void OnInteract()  { }
	public override void OnHit(float damage) { }
	public override void OnDeath() 
	{
        Script.quest.setQuestHelperState("ch6_kiri_shadowhand", Script.quest.getQuestHelperState("ch6_kiri_shadowhand") + 1);
        if (Script.quest.getQuestHelperState("ch6_kiri_shadowhand") == 4)
        {
            Script.dialogue.startDialogue("dialogue_kiri_shadowhand_end", true, true);
            Script.actor.setNavMeshObstacleEnabled("ch6_fef_bf_obstacle_01", false);
            Script.actor.setNavMeshObstacleEnabled("ch6_fef_bf_obstacle_02", false);
            Script.actor.setNavMeshObstacleEnabled("ch6_fef_bf_obstacle_03", false);
            Script.fx.enableFX(false, "fx_bf_barrier_01");
            Script.fx.enableFX(false, "fx_bf_barrier_02");
            Script.fx.enableFX(false, "fx_bf_barrier_03");
            ScriptShadows.switch_to_main_char();
            Script.quest.setQuestFinished("main6_5C", 3);            
            ScriptShadows.enable_save();
            MusicPlayer.Play("common");
        }
    }
}
