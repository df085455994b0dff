/*
 * Counts renegade deaths in a quest helper counter. When the fourth dies, whichever of quests
 * side5_102X or side5_103Y is at state 6 plays its barks and moves to state 7. The upper barrier
 * then drops and saving is enabled again.
 */
using UnityEngine;

public class ch5_renegade_sura : ActorScript
{
    #region implemented abstract members of ActorScript
    public override void OnInteract() { }
    public override void OnHit(float damage) { }
    #endregion
    #region implemented abstract members of ActorScript
    public override void OnDeath()
    {
        Script.quest.setQuestHelperState("ch5_st_renegade_sura_counter", Script.quest.getQuestHelperState("ch5_st_renegade_sura_counter") + 1);
        if (Script.quest.getQuestHelperState("ch5_st_renegade_sura_counter") == 4)
        {
            // The else-if means at most one quest advances; if both are at 6, only side5_102X
            // moves. State 7 is what ch5_st_suracamp_box checks for its follow-up bark.
            if (Script.quest.getQuestState("side5_102X") == 6)
            {
                Script.showBark(Game.player, 12350, 2, priority:VoiceoverManager.Priority.High);
                Script.showBark(Game.player, 12351, 2, priority:VoiceoverManager.Priority.High);
                Script.quest.setQuestState("side5_102X", 7);
            }
            else if (Script.quest.getQuestState("side5_103Y") == 6)
            {
                Script.showBark(Game.player, 12362, 2, priority:VoiceoverManager.Priority.High);
                Script.showBark(Game.player, 12363, 2, priority:VoiceoverManager.Priority.High);
                Script.showBark(Game.player, 12364, 2, priority:VoiceoverManager.Priority.High);
                Script.showBark(Game.player, 12365, 2, priority:VoiceoverManager.Priority.High);
                Script.showBark(Game.player, 12366, 2, priority:VoiceoverManager.Priority.High);
                Script.showBark(Game.player, 12367, 2, priority:VoiceoverManager.Priority.High);
                Script.quest.setQuestState("side5_103Y", 7);
            }
            
            // These steps run on the fourth death whatever the quest states, so the barrier and
            // obstacles are removed even if neither quest was at 6.
            Script.fx.enableFX(false, "fx_barrier_magic_sura_fight");
            Script.fx.spawnFX("sfx_magicbarrier_out_spawner", "fx_barrier_magic_sura_fight_helper", false);
            Script.actor.setNavMeshObstacleEnabled("upper_fight_obstacles", false);
            ScriptShadows.enable_save();
        }
    }
    #endregion
}
