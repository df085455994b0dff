/*
 * On the scorpion king's death, lifts the fight limits set by ch2_sc_scorpionkingbox: it clears
 * the obstacle, allows saving and makes the corals attackable again. It then moves quest states
 * forward, queues a popup for each enabled character, plays common music and sends a network
 * event.
 */
using UnityEngine;

public class scorpion_king : ActorScript
{
    public override void OnDeath()
    {
        Script.fx.spawnFXOnActor ("fx_scorpionKing_fanfares", m_actor, false);
        Script.actor.setNavMeshObstacleEnabled ("bossfight_obstacle", false);
        ScriptShadows.enable_save ();
        Script.obj.makeAttackable ("coral_d_bossfight_1", true);
        Script.obj.makeAttackable ("coral_d_bossfight_2", true);
        Script.obj.makeAttackable ("coral_d_bossfight_3", true);
        // The side quest goes to state 3 only when its state is above 1. At 0 or 1 it stays
        // unchanged.
        if (Script.quest.getQuestState ("scorpionking_side_2_101") > 1)
        {
            Script.quest.setQuestState ("scorpionking_side_2_101", 3);
        }
        // State 2 lets ch2_sc_sebekanbox start its reveal.
        Script.quest.setQuestHelperState ("ch2scorpionkingdead", 2);

        // Each check is separate, so every enabled character among the three queues its own popup.
        if (ScriptShadows.is_enabled_player ("Kalig"))
        {
            ScriptShadows.add_player_popup("#5200", 3f, VoiceoverManager.Priority.High);

        }
        if (ScriptShadows.is_enabled_player ("eria"))
        {
            ScriptShadows.add_player_popup("#5201", 3f, VoiceoverManager.Priority.High);
        }
        if (ScriptShadows.is_enabled_player ("archer"))
        {
            ScriptShadows.add_player_popup("#5202", 3f, VoiceoverManager.Priority.High);
        }

        ScriptShadows.enable_save ();
        MusicPlayer.Play("common");

        ShadowNetwork.SendEvent(ShadowNetwork.EventType.CATCH_THIS, NetworkManager.EventValueOp.Add);
    }
    
    public override void OnInteract()
    { }

    public override void OnHit(float damage) { }
}
