/*
 * The ironclad zombie's death pushes the darmok actor into Phase4. A chain of static steps, each
 * scheduled by name through ScriptShadows.wait, then runs the soul-drain scene. Custom4 starts the
 * chain, which moves through fades, the cs_souldrain cutscene, a player animation and a particle.
 * It ends by enabling the ironclad character, counting a puppet and opening the boss stairs, and
 * from Custom4 to the last step takes 1 + 0.5 + 1.2 + 1 + 4.7 + 1 + 1 + 3.2 = 13.6 seconds.
 */
using UnityEngine;
public class ironclad_zombie_enemy : ActorScript {
        
        public ironclad_zombie_enemy(){}
        public override void Start() {
            base.Start();
        }
        public override void OnDeath() {
            // Looks up darmok by actor name and then its darmok_enemy component, so the phase
            // change relies on both being present.
            Script.actor.getActor("darmok").GetComponent<darmok_enemy>().ChangePhase(darmok_enemy.DarmokPhase.Phase4);

        }
        public static void Custom4() {
            ScriptShadows.fade_in(0f, 1f);
            ScriptShadows.wait(1.0f, "ironclad_zombie_enemy", "ZombieBossDeath");
        }
        public static void ZombieBossDeath()
        {
            if (!ScriptShadows.is_dreamworld())
            {
                // Outside the dream world the player is switched to spirit first; inside it the
                // current character is kept.
                ScriptShadows.switch_to_player("spirit", false);

            }
            ScriptShadows.teleport_to("ironclad_zombie_enemy", "csbox_player_look");
            ScriptShadows.wait(0.5f, "ironclad_zombie_enemy", "Custom5");


        }
        public static void Custom5()
        {
            ScriptShadows.fade_out(0.0f, 1.0f);
            ScriptShadows.play_cutscene("cs_souldrain");
            ScriptShadows.teleport_player("csbox_player");
            ScriptShadows.player_look_at("csbox_player_look");

            ScriptShadows.wait(1.2f, "ironclad_zombie_enemy", "ZombieBossSummonNPC");
        }
        public static void ZombieBossSummonNPC()
        {
            // Sets the player animator's special_index parameter to 1.
            Game.player.animator.SetInteger("special_index", 1);

            ScriptShadows.wait(1.0f, "ironclad_zombie_enemy", "Custom6");


        }
        public static void Custom6()
        {
            ScriptShadows.start_particle("fx_heroselect_jasker");

            ScriptShadows.wait(4.70f, "ironclad_zombie_enemy", "Custom7");
        }
        public static void Custom7()
        {
            ScriptShadows.fade_in(0f, 1f);
            ScriptShadows.wait(1.0f, "ironclad_zombie_enemy", "ZombieBossSummonNPC2");
        }
        public static void ZombieBossSummonNPC2()
        {
            ScriptShadows.fade_out(0.0f, 1.0f);
            Script.camera.cameraFollowPlayer();
            ScriptShadows.enable_player("ironclad", false);
            ScriptShadows.heal_player("ironclad");
            // puppet_counter goes up by one each time this runs, for example from 0 to 1.
            int puppetCount = Script.quest.getQuestHelperState("puppet_counter");
            Script.quest.setQuestHelperState("puppet_counter", puppetCount + 1);
            ScriptShadows.start_particle("1555 OUTLAW_DoorSmoke_v01");
            ScriptShadows.start_particle("1556 OUTLAW_UndeadGround_v01");
            ScriptShadows.wait(1f, "ironclad_zombie_enemy", "BossFightStairsTimer");

        }

        public static void BossFightStairsTimer()
        {
            // Closes main1_8 at 3 and sets main1_7 to 18. It also returns saving, controls and
            // cutscene skipping, blocks the skull gate and raises the stairs.
            Script.quest.setQuestFinished("main1_8", 3);
            Script.quest.setQuestState("main1_7", 18);
            ScriptShadows.create_obstacle("lc_skullgate_kolizia");
            ScriptShadows.enable_cutscene_skip();
            ScriptShadows.enable_save();
            ScriptShadows.enable_controls();
            Game.Instance.GetHelper("darmok_stairs").GetComponent<ObjectAnimator>().PlayAnimation("up",true);
            Script.cutscene.playObjectAnimation("dd_bossfight_door_click", "open", true);           
            // The wait is only scheduled here, so dd_bossfight_door_barrier is removed right away
            // and the stairs barrier is removed 3.2 seconds later.
            ScriptShadows.wait(3.2f, "ironclad_zombie_enemy", "BossFightStairsTimer2");
            ScriptShadows.remove_obstacle("dd_bossfight_door_barrier");

        }
        public static void BossFightStairsTimer2()
        {
            Script.quest.setQuestHelperState("ch1_darmokstairs_bariera", 1);
            ScriptShadows.remove_obstacle("dd_bossfight_stairs_barrier");
        }
        public override void OnInteract() {
        }
        public override void OnHit(float damage) {
        }
}
