using UnityEngine;

public class ch5_renegade_sura : ActorScript
{
    #region implemented abstract members of ActorScript
    public override void OnInteract() { }
    public override void OnHit(float damage) { }
    #endregion
    #region implemented abstract members of ActorScript
    /// <summary>
    /// The fourth defeat lifts the upper barrier; the barks go to whichever trail quest, X or Y, is
    /// at state 6.
    /// </summary>
    public override void OnDeath()
    {
        Script.quest.setQuestHelperState("ch5_st_renegade_sura_counter", Script.quest.getQuestHelperState("ch5_st_renegade_sura_counter") + 1);
        if (Script.quest.getQuestHelperState("ch5_st_renegade_sura_counter") == 4)
        {
            if (Script.quest.getQuestState("side5_102X") == 6)
            {
                Script.showBark(Game.player, 12350, speechDelay: 2, forceBark:false, playOnce:false, priority:VoiceoverManager.Priority.High);
                Script.showBark(Game.player, 12351, speechDelay: 2, forceBark:false, playOnce:false, priority:VoiceoverManager.Priority.High);
                // Moving to state 7 lets the camp trigger play its follow-up bark.
                Script.quest.setQuestState("side5_102X", 7);
            }
            else if (Script.quest.getQuestState("side5_103Y") == 6)
            {
                Script.showBark(Game.player, 12362, speechDelay: 2, forceBark:false, playOnce:false, priority:VoiceoverManager.Priority.High);
                Script.showBark(Game.player, 12363, speechDelay: 2, forceBark:false, playOnce:false, priority:VoiceoverManager.Priority.High);
                Script.showBark(Game.player, 12364, speechDelay: 2, forceBark:false, playOnce:false, priority:VoiceoverManager.Priority.High);
                Script.showBark(Game.player, 12365, speechDelay: 2, forceBark:false, playOnce:false, priority:VoiceoverManager.Priority.High);
                Script.showBark(Game.player, 12366, speechDelay: 2, forceBark:false, playOnce:false, priority:VoiceoverManager.Priority.High);
                Script.showBark(Game.player, 12367, speechDelay: 2, forceBark:false, playOnce:false, priority:VoiceoverManager.Priority.High);
                Script.quest.setQuestState("side5_103Y", 7);
            }
            
            Script.fx.enableFX(false, "fx_barrier_magic_sura_fight");
            Script.fx.spawnFX("sfx_magicbarrier_out_spawner", "fx_barrier_magic_sura_fight_helper", false);
            Script.actor.setNavMeshObstacleEnabled("upper_fight_obstacles", false);
            // Saving comes back here, after disable_save in the war party trigger.
            ScriptShadows.enable_save();
        }
    }
    #endregion
}
