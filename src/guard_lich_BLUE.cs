/*
 * The blue guard lich shares quest main1_7 with guard_lich_RED: aggro on either one moves it to 8
 * once. This lich's death closes its fight, lifting its obstacle and barrier and re-enabling
 * saving.
 */
using UnityEngine;
public class guard_lich_BLUE : ActorScript {
        
        public guard_lich_BLUE(){}
        public override void OnHit(float damage) {
        }
        public override void OnAgro() {
            base.OnAgro();
            // Only the first aggro of either lich passes, since it sets 8. The second popup waits
            // for the duration returned by the first add_player_popup call.
            if (Script.quest.getQuestState("main1_7") <= 7)
            {
                Script.quest.setQuestState("main1_7", 8);
                ScriptShadows.wait(ScriptShadows.add_player_popup("#3750", 2.0f, VoiceoverManager.Priority.High, null, true),"guard_lich_BLUE", "Bark");
            }
        }
        public static void Bark()
        {
            ScriptShadows.add_player_popup("#3751", 2.5f, VoiceoverManager.Priority.High, null, true);
        }
        public override void OnDeath() {
    // If this lich dies first, a state of 8 or lower becomes 9. If the red lich already set 10,
    // this death sees more than 8 and writes 11.
    if (Script.quest.getQuestState("main1_7") <= 8)
    {
        Script.quest.setQuestState("main1_7", 9);

    }
    else
    {
        Script.quest.setQuestState("main1_7", 11);
    }
    Script.quest.setQuestHelperState("guardlichblue", 2);
    ScriptShadows.bark(PlayerController.BarkType.BARK_SUBBOSS_DEAD);
    Script.actor.setNavMeshObstacleEnabled("lich_blue_obstacle", false);
    Script.quest.setQuestHelperState("lich_blue_fight",3);
            Script.fx.enableFX(false, "lich_blue_barrier");
            ScriptShadows.enable_save();
}
        public override void OnInteract() {
        }
}
