/*
 * Scripts the talk before the Darmok boss fight, then starts the fight. Start and Main01 show
 * Darmok's lines, and each step names its next method by string. Main02 picks replies by which
 * party member is enabled, and the Kalig and Evia chains lead on to End. Main03 and Ironclad use
 * ScriptShadows.wait with this class's name to reach Ironclad and then End, bringing in the
 * hostile ironclad zombie. End makes Darmok hostile, starts his boss fight, moves main1_7 and
 * main1_8 on, and sets the camera and music for the arena.
 */
using UnityEngine;

    public class dialogue_darmok_fight
    {
        public static void Start()
        {
            ScriptShadows.look_at_player("darmok");
            ScriptShadows.follow_actor("darmok");
            ScriptShadows.dialogue_init("#100037", "#3760");

            ScriptShadows.dialogue_add_question("#111", "Main01");
        }
        public static void Main01()
        {
            ScriptShadows.follow_actor("darmok");
            ScriptShadows.dialogue_init("#100037", "#3761");
            ScriptShadows.dialogue_add_question("#111", "Main02");
        }
        public static void Main02()
        {
            ScriptShadows.follow_player();
            // These are three separate ifs, not else-if. When more than one of Kalig, eria and
            // archer is enabled, each matching block runs in turn within this one call.
            if (ScriptShadows.is_enabled_player("Kalig"))
            {
                ScriptShadows.dialogue_init("#100027", "#3762");
                ScriptShadows.dialogue_add_question("#111", "Kalig01");
            }
            if (ScriptShadows.is_enabled_player("eria"))
            {
                ScriptShadows.dialogue_init("#100001", "#3765");
                ScriptShadows.dialogue_add_question("#111", "Evia01");
            }
            if (ScriptShadows.is_enabled_player("archer"))
            {
                ScriptShadows.dialogue_init("#100022", "#3767");
                ScriptShadows.dialogue_add_question("#21001", "End");
            }
        }

        //KALIG
        public static void Kalig01()
        {
            ScriptShadows.follow_actor("darmok");
            ScriptShadows.dialogue_init("#100037", "#3763");
            ScriptShadows.dialogue_add_question("#111", "Kalig02");
        }
        public static void Kalig02()
        {
            ScriptShadows.follow_actor("darmok");
            ScriptShadows.dialogue_init("#100037", "#3764");
            ScriptShadows.dialogue_add_question("#21001", "End");
        }

        //EVIA
        public static void Evia01()
        {
            ScriptShadows.follow_actor("darmok");
            ScriptShadows.dialogue_init("#100037", "#3766");
            ScriptShadows.dialogue_add_question("#21001", "End");
        }

        public static void Main03()
        {
            ScriptShadows.follow_actor("darmok");
            ScriptShadows.look_at("darmok", "dd_bossfight_spawner_ironclad");
            ScriptShadows.dialogue_init("#100037", "#3768");
            // wait takes a delay, this class's name and the method to call next, here Ironclad.
            ScriptShadows.wait(1, "dialogue_darmok_fight", "Ironclad");
        }
        public static void Ironclad()
        {
            Script.actor.actorTeleport("ironclad_zombie_enemy", "dd_bossfight_spawner_ironclad");
            Script.actor.makeHostile("ironclad_zombie_enemy", true);
            Script.fx.spawnFX("fx_darmok_teleport_spawner", "dd_bossfight_spawner_ironclad", false);
            ScriptShadows.follow_actor("dd_bossfight_spawner_ironclad");
            // Chains on to End after a delay of 1, so the fight starts right after the zombie
            // appears.
            ScriptShadows.wait(1, "dialogue_darmok_fight", "End");
        }


        public static void End()
        {
            // Which object endDialogue receives depends on jasker_meta: the player's object if it
            // is learned, Darmok's otherwise.
            if (ScriptShadows.is_learned_player("jasker_meta"))
            {
                Script.dialogue.endDialogue(Game.player.gameObject);
            }
            else
            {  
                Script.dialogue.endDialogue(Script.actor.getActor("darmok").gameObject);
            }
            Script.actor.makeHostile("darmok", true);
            Script.actor.getActor("darmok").GetComponent<darmok_enemy>().StartBossfight();
            // main1_7 is set to 17, and main1_8 is set to 2 and made active as the fight begins.
            Script.quest.setQuestState("main1_7", 17);
            Script.quest.setQuestState("main1_8", 2);
            Script.quest.setQuestActive("main1_8", true);
            Script.camera.cameraPin("bf_camera_pin", 50, 0.6f, 0, 0.3f);
            Script.camera.cameraSetOtherFollower(Script.actor.getActor("darmok").gameObject);
            // Queues Material after 0.5. The animator zone and music calls below run at once in
            // this call, not after that wait.
            ScriptShadows.wait(0.5f, "dialogue_darmok_fight", "Material");
            Script.camera.forceAnimatorZone("boss_arena", true);
            MusicPlayer.Play("bossfight_darmok");
        }
        public static void Material()
        {
        }
    }
