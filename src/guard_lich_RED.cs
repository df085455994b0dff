/*
 * The red guard lich mirrors guard_lich_BLUE on quest main1_7, but it guards two obstacles and two
 * barrier effects.
 */
using UnityEngine;
public class guard_lich_RED : ActorScript {
        
        public guard_lich_RED(){}
        public override void OnHit(float damage) {
        }
        public override void OnAgro() {
            base.OnAgro();
            // This check is shared with the blue lich. Whichever lich aggroes first while main1_7
            // is 7 or lower sets 8 and plays the two-part bark, and the other then sees 8 and
            // skips it.
            if (Script.quest.getQuestState("main1_7") <= 7)
            {
                Script.quest.setQuestState("main1_7", 8);
                ScriptShadows.wait(ScriptShadows.add_player_popup("#3750", 2.0f, VoiceoverManager.Priority.High, null, true), "guard_lich_RED", "Bark");

            }
        }
        public static void Bark()
        {
            ScriptShadows.add_player_popup("#3751", 2.5f, VoiceoverManager.Priority.High, null, true);
        }
        public override void OnDeath() {
            // Dying first turns 8 into 10, which is distinct from the blue lich's 9. Example: red
            // dies at 8 and sets 10, then blue dies at 10 and sets 11.
            if (Script.quest.getQuestState("main1_7") <= 8)
            {
                Script.quest.setQuestState("main1_7", 10);

            }
            else
            {
                Script.quest.setQuestState("main1_7", 11);
            }
            Script.quest.setQuestHelperState("guardlichred", 2);
            ScriptShadows.bark(PlayerController.BarkType.BARK_SUBBOSS_DEAD);
            Script.actor.setNavMeshObstacleEnabled("lich_red_obstacle", false);
            Script.actor.setNavMeshObstacleEnabled("lich_red_obstacle2", false);
            Script.quest.setQuestHelperState("lich_red_fight", 3);
            Script.fx.enableFX(false, "lich_red_barrier");
            Script.fx.enableFX(false, "lich_red_barrier2");
            // Saving is re-enabled here, as in the blue lich's death.
            ScriptShadows.enable_save();
        }
        public override void OnInteract() {            
            }
}
