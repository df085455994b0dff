/*
 * Drives the chamber-of-time scene, the princess boss fight and the talk after that fight, all
 * keyed on quest main5_7B. On a first Start the player is moved to a marker, and a linear chain
 * from Start01 to Start03 opens the chamber with animator and effect calls, then brings in
 * ch5_it6_evia. Two answer pairs follow, Welcome or Tombs and then Death or Demon, and each pair
 * rejoins a shared Continue node. EndFight sets main5_7B to 2 and starts the fight with saving
 * disabled. When Start runs again in that state, the AfterFight chain plays, and its End
 * re-enables saving and removes the barrier.
 */
using UnityEngine;

public class dialogue_it6_past_evia {
	
    
    public static void Start() {
        // Within this class, state 2 is written only by EndFight, so this branch is the
        // conversation after the boss fight. Every other state replays the chamber scene from the
        // start.
        if ((Script.quest.getQuestState("main5_7B") == 2)) {
            ScriptShadows.follow_player();
            ScriptShadows.dialogue_init("#100001", "#514");
            ScriptShadows.dialogue_add_question("#111", "AfterFight01");
            // The quest is marked finished and 500000 experience is granted as soon as the
            // after-fight talk opens, before the player clicks through AfterFight01 to
            // AfterFight05.
            Script.quest.setQuestFinished("main5_7B", 3);
            ScriptShadows.add_exp(500000);
        }
        else {
            Script.actor.movePlayerTo("it6_chamber_player_point", null, true, true);
            // Start01 runs 2.5 seconds after the move is issued, whether or not the move has
            // ended.
            Script.CallWithDelay(2.5F, Start01);
        }
    }
    
    public static void Start01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100001", "#13125", "#111", Start02);
    }
    
    public static void Start02() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100001", "#13126", "#111", Start03);
    }
    
    public static void Start03() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100043", "#513", "#111", ChamberOpen);
    }
    
    public static void ChamberOpen() {
        // The dialogue box stays hidden while the camera follows the chamber helper, and Start04
        // shows it again 0.5 seconds later.
        Script.dialogue.hideDialogue();
        Script.camera.cameraFollow("it6_chamber_cam_helper");
        Script.getHelper("chamber_of_time").GetComponent<Animator>().SetTrigger("play");
        // Continue03 later sets the playBack trigger on the same animator. Both steps spawn the
        // same 2-second open sound spawner.
        Script.getHelper("chamber_of_time").GetComponent<Animator>().SetFloat("direction", 1F);
        Script.fx.spawnFX("fx_chamber_of_time_show_spawner", "fx_chamber_of_time_show_spawner", false);
        Script.fx.spawnFX("sfx_chamber_of_time_open_2s_spawner", "chamber_of_time", false);
        Script.fx.enableFX(true, "sfx_chamber_time_evia_dialogue");
        Script.CallWithDelay(0.5F, Start04);
    }
    
    public static void Start04() {
        Script.dialogue.showDialogue();
        ScriptShadows.dialogue_init_add_question("#100001", "#13127", "#111", PrincessArrival);
    }
    
    public static void PrincessArrival() {
        Script.dialogue.hideDialogue();
        Script.camera.cameraFollow("it6_chamber_cam_helper");
        Script.CallWithDelay(2.5F, Arrival);
        // The princess actor is enabled and sent to its move helper while the dialogue is hidden.
        // Arrival shows the dialogue again.
        Script.actor.enableActor(true, "ch5_it6_evia");
        Script.actor.moveTo("ch5_it6_evia", "it6_evia_move_helper", null);
        Script.CallWithDelay(2F, Arrival);
    }
    
    public static void Arrival() {
        Script.dialogue.showDialogue();
        Script.playHelperAnimation("chamber_of_time", "down");
        ScriptShadows.follow_actor("ch5_it6_evia");
        ScriptShadows.dialogue_init("#100095", "#13128");
        // The Welcome path runs two nodes and the Tombs path three, and both rejoin at Continue01.
        ScriptShadows.dialogue_add_question("#13129", "Welcome01");
        ScriptShadows.dialogue_add_question("#201004", "Tombs01");
    }
    
    public static void Welcome01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100001", "#13131", "#111", Welcome02);
    }
    
    public static void Welcome02() {
        ScriptShadows.follow_actor("ch5_it6_evia");
        ScriptShadows.dialogue_init_add_question("#100095", "#13132", "#111", Continue01);
    }
    
    public static void Tombs01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100001", "#13133", "#111", Tombs02);
    }
    
    public static void Tombs02() {
        ScriptShadows.follow_actor("ch5_it6_evia");
        ScriptShadows.dialogue_init_add_question("#100095", "#13134", "#111", Tombs03);
    }
    
    public static void Tombs03() {
        ScriptShadows.follow_actor("ch5_it6_evia");
        ScriptShadows.dialogue_init_add_question("#100095", "#13135", "#111", Continue01);
    }
    
    public static void Continue01() {
        ScriptShadows.follow_actor("ch5_it6_evia");
        ScriptShadows.dialogue_init("#100095", "#13136");
        // Death01 leads through Death02 and Death03, Demon01 goes through Demon02, and both rejoin
        // at Continue02.
        ScriptShadows.dialogue_add_question("#13137", "Death01");
        ScriptShadows.dialogue_add_question("#13138", "Demon01");
    }
    
    public static void Death01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100001", "#13139", "#111", Death02);
    }
    
    public static void Death02() {
        ScriptShadows.follow_actor("ch5_it6_evia");
        ScriptShadows.dialogue_init_add_question("#100095", "#13140", "#111", Death03);
    }
    
    public static void Death03() {
        ScriptShadows.follow_actor("ch5_it6_evia");
        ScriptShadows.dialogue_init_add_question("#100095", "#13141", "#111", Continue02);
    }
    
    public static void Demon01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100001", "#13142", "#111", Demon02);
    }
    
    public static void Demon02() {
        ScriptShadows.follow_actor("ch5_it6_evia");
        ScriptShadows.dialogue_init_add_question("#100095", "#13143", "#111", Continue02);
    }
    
    public static void Continue02() {
        ScriptShadows.follow_actor("ch5_it6_evia");
        ScriptShadows.dialogue_init_add_question("#100095", "#13144", "#111", Continue03);
    }
    
    public static void Continue03() {
        ScriptShadows.follow_actor("ch5_it6_evia");
        // The chamber closes and its hide effects spawn while the final line before EndFight is
        // still on screen.
        Script.getHelper("chamber_of_time").GetComponent<Animator>().SetTrigger("playBack");
        Script.fx.spawnFX("fx_chamber_of_time_hide_spawner", "fx_chamber_of_time_hide_spawner", false);
        Script.fx.spawnFX("sfx_chamber_of_time_open_2s_spawner", "chamber_of_time", false);
        ScriptShadows.dialogue_init_add_question("#100095", "#13145", "#21001", EndFight);
    }
    
    public static void AfterFight01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100043", "#515", "#111", AfterFight02);
    }
    
    public static void AfterFight02() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100001", "#516", "#111", AfterFight03);
    }
    
    public static void AfterFight03() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100043", "#517", "#111", AfterFight04);
    }
    
    public static void AfterFight04() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100043", "#518", "#111", AfterFight05);
    }
    
    public static void AfterFight05() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100001", "#519", "#21001", End);
    }
    
    public static void EndFight() {
        // Saving stays disabled for the whole fight. It is re-enabled only by End, at the close of
        // the after-fight talk.
        ScriptShadows.disable_save();
        Script.dialogue.endDialogue(true);
        // State 2 is what sends the next Start call into the after-fight branch.
        Script.quest.setQuestState("main5_7B", 2);
        Script.actor.makeHostile("ch5_it6_evia", true);
        Script.actor.setNavMeshObstacleEnabled("evia_bf_obstacle", true);
        Script.fx.enableFX(true, "fx_barrier_bf_evia");
        Script.fx.spawnFX("sfx_magicbarrier_in", "fx_barrier_bf_evia", false);
        MusicPlayer.Play("bossfight_evia_princess");
        // Switches off the dialogue sound that ChamberOpen enabled, as the fight begins.
        Script.fx.enableFX(false, "sfx_chamber_time_evia_dialogue");
    }
    
    public static void End() {
        ShadowNetwork.SendEvent(ShadowNetwork.EventType.RAID_THE_IMPERIAL_TOMBS, NetworkManager.EventValueOp.Add);
        Script.dialogue.endDialogue(true);
        ScriptShadows.enable_save();
        // Undoes the obstacle and barrier that EndFight set up, in the same order: obstacle,
        // barrier effect, then barrier sound.
        Script.actor.setNavMeshObstacleEnabled("evia_bf_obstacle", false);
        Script.fx.enableFX(false, "fx_barrier_bf_evia");
        Script.fx.spawnFX("sfx_magicbarrier_out", "fx_barrier_bf_evia", false);
        ScriptShadows.add_player_popup("#520", 2F, VoiceoverManager.Priority.High, null, true);
    }
}
