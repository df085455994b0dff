/*
 * Runs the tomb conversation in which the player picks one of three starting characters, followed
 * by the cutscene that turns that pick into the player. Each step either shows a line with
 * dialogue_init and adds options whose second argument names the next method of this class, or
 * schedules the next method after a delay, through ScriptShadows.wait (by class and method name)
 * or through Script.CallWithDelay. The value of dd_hrobka_choose (1, 2 or 3) selects which chain
 * Start opens and which coffin End closes. Each chain's second step sets its tomb state to 2,
 * which its Awake method requires. Awake then sets all three tomb states to 3, and the cutscene
 * swaps the player character and starts a follow-up dialogue.
 */
using UnityEngine;

public static class dialogue_krenze_alltombs {

	/// <summary>
	/// Holds the message box that ShowWaitMessage opens during the character swap. It is static so
	/// that HideWaitMessage, which a later scheduled wait calls, can close it. It is null before
	/// the first show and after each hide.
	/// </summary>
	private static MessageBox mbWait = null;

    #region MAIN KALIG

    /// <summary>
    /// Opens the coffin that dd_hrobka_choose selects and starts that character's chain: 1 is
    /// Kalig, 2 is Jasker, 3 is Evia. Any other value only changes the music and shows no line.
    /// Apart from the coffin effect and the analytics report, each branch matches InitKalig,
    /// InitJasker or InitEvia.
    /// </summary>
    public static void Start() {
		MusicPlayer.Play("character_choice_open");
        if (Script.quest.getQuestHelperState("dd_hrobka_choose") == 1) {
            Script.fx.spawnFX("fx_characterChoice_coffin_opened_spawner", "KaligHelper", false);
            ScriptShadows.look_at_player("ch1_st_krenze");
            Script.camera.cameraFollow("box_invis_kalig");
            ScriptShadows.dialogue_init("#100005", "#3320");
            ScriptShadows.dialogue_add_question("#111", "Main01");
            GameAnalytics.OnPlayerChosen("kalig");
        } else if (Script.quest.getQuestHelperState("dd_hrobka_choose") == 2) {
            Script.fx.spawnFX("fx_characterChoice_coffin_opened_spawner", "FinnHelper", false);
            ScriptShadows.look_at_player("ch1_st_krenze");
            Script.camera.cameraFollow("box_invis_finn");
            ScriptShadows.dialogue_init("#100005", "#3350");
            ScriptShadows.dialogue_add_question("#111", "MainJasker01");
            GameAnalytics.OnPlayerChosen("jasker");
        } else if (Script.quest.getQuestHelperState("dd_hrobka_choose") == 3) {
            Script.fx.spawnFX("fx_characterChoice_coffin_opened_spawner", "EviaHelper", false);
            ScriptShadows.look_at_player("ch1_st_krenze");
            Script.camera.cameraFollow("box_invis_eria");
            ScriptShadows.dialogue_init("#100005", "#3360");
            ScriptShadows.dialogue_add_question("#111", "MainEvia01");
            GameAnalytics.OnPlayerChosen("evia");
        }
    }

    /// <summary>
    /// Runs the same opening as the value-1 branch of Start, but spawns no coffin effect and sends
    /// no analytics report.
    /// </summary>
    public static void InitKalig() {
        ScriptShadows.look_at_player("ch1_st_krenze");
        Script.camera.cameraFollow("box_invis_kalig");
        ScriptShadows.dialogue_init("#100005", "#3320");
        ScriptShadows.dialogue_add_question("#111", "Main01");
    }

    public static void Main01() {
        ScriptShadows.dialogue_init("#100005", "#3321");
        ScriptShadows.dialogue_add_question("#111", "Main02");
    }

    public static void Main02() {
        ScriptShadows.dialogue_init("#100005", "#3322");
        ScriptShadows.dialogue_add_question("#111", "Main03");
        // Records that this chain reached its second step. AwakeKalig proceeds only while
        // dd_hrobka_kalig is 2, so a pick made without passing here starts no cutscene.
        Script.quest.setQuestHelperState("dd_hrobka_kalig", 2);
    }

    public static void Main03() {
        ScriptShadows.dialogue_init("#100005", "#3323");
        // Builds other than MILESTONE2, SALES_BUILD and GDC_BUILD offer the real pick. Sales and
        // GDC builds show the same text with a suffix, but the option routes to End. MILESTONE2
        // adds neither, which leaves only the leave option below.
        if (Game.demo_mode != Game.GAME_MODE.MILESTONE2 && Game.demo_mode != Game.GAME_MODE.SALES_BUILD && Game.demo_mode != Game.GAME_MODE.GDC_BUILD) {
            ScriptShadows.dialogue_add_question("#20004", "KaligChoose");
        } else if (Game.demo_mode == Game.GAME_MODE.SALES_BUILD || Game.demo_mode == Game.GAME_MODE.GDC_BUILD) {
            Script.dialogue.addDialogueQuestion(20004, "End", " (NOT AVAILABLE IN THIS BUILD)");
        }
        // This option is added in every build mode, so each build keeps a way out of the
        // conversation.
        ScriptShadows.dialogue_add_question("#21001", "End");
    }

    #endregion
    #region MAIN JASKER

    /// <summary>
    /// Runs the same opening as the value-2 branch of Start, without the coffin effect or the
    /// analytics report.
    /// </summary>
    public static void InitJasker() {
        ScriptShadows.look_at_player("ch1_st_krenze");
        Script.camera.cameraFollow("box_invis_finn");
        ScriptShadows.dialogue_init("#100005", "#3350");
        ScriptShadows.dialogue_add_question("#111", "MainJasker01");
    }

    public static void MainJasker01() {
        ScriptShadows.dialogue_init("#100005", "#3351");
        ScriptShadows.dialogue_add_question("#111", "MainJasker02");
    }

    public static void MainJasker02() {
        ScriptShadows.dialogue_init("#100005", "#3352");
        ScriptShadows.dialogue_add_question("#111", "MainJasker03");
        // Sets the state that AwakeJasker checks for the value 2 before it starts the cutscene.
        Script.quest.setQuestHelperState("dd_hrobka_jasker", 2);
    }

    public static void MainJasker03() {
        ScriptShadows.dialogue_init("#100005", "#3353");
        // Applies the same build-mode split as Main03, with the Jasker pick text and JaskerChoose.
        if (Game.demo_mode != Game.GAME_MODE.MILESTONE2 && Game.demo_mode != Game.GAME_MODE.SALES_BUILD && Game.demo_mode != Game.GAME_MODE.GDC_BUILD) {
            ScriptShadows.dialogue_add_question("#20005", "JaskerChoose");
        } else if (Game.demo_mode == Game.GAME_MODE.SALES_BUILD || Game.demo_mode == Game.GAME_MODE.GDC_BUILD) {
            Script.dialogue.addDialogueQuestion(20005, "End", " (NOT AVAILABLE IN THIS BUILD)");
        }
        ScriptShadows.dialogue_add_question("#21001", "End");
    }
    #endregion
    #region MAIN EVIA
    /// <summary>
    /// Runs the same opening as the value-3 branch of Start, without the coffin effect or the
    /// analytics report.
    /// </summary>
    public static void InitEvia() {
        ScriptShadows.look_at_player("ch1_st_krenze");
        Script.camera.cameraFollow("box_invis_eria");
        ScriptShadows.dialogue_init("#100005", "#3360");
        ScriptShadows.dialogue_add_question("#111", "MainEvia01");
    }

    public static void MainEvia01() {
        ScriptShadows.dialogue_init("#100005", "#3361");
        ScriptShadows.dialogue_add_question("#111", "MainEvia02");
    }

    public static void MainEvia02() {
        ScriptShadows.dialogue_init("#100005", "#3362");
        ScriptShadows.dialogue_add_question("#111", "MainEvia03");
        // Sets the state that AwakeEvia checks for the value 2 before it starts the cutscene.
        Script.quest.setQuestHelperState("dd_hrobka_eria", 2);
    }

    public static void MainEvia03() {
        ScriptShadows.dialogue_init("#100005", "#3363");
        // Unlike Main03 and MainJasker03, there is no build-mode check here, so the Evia pick is
        // offered in every build.
        ScriptShadows.dialogue_add_question("#20003", "EviaChoose");
        ScriptShadows.dialogue_add_question("#21001", "End");
    }

    /// <summary>
    /// Offers all three picks at once, each jumping straight to its Choose method, and turns saving
    /// off first. The Awake methods still require their tomb state to be 2, and only the matching
    /// Main02, MainJasker02 or MainEvia02 step sets that.
    /// </summary>
    public static void Main03Vyber() {
        ScriptShadows.dialogue_init("#100005", "#3311");
        Script.camera.cameraFollow("box_invis_kalig");
        ScriptShadows.disable_save();
        ScriptShadows.dialogue_add_question("#20005", "JaskerChoose");
        ScriptShadows.dialogue_add_question("#20004", "KaligChoose");
        ScriptShadows.dialogue_add_question("#20003", "EviaChoose");
    }

    #endregion


    /// <summary>
    /// Hides the dialogue panel while the choice effect plays at the Kalig coffin. The conversation
    /// resumes 2.5 seconds later in KaligChoose01, which shows the panel again.
    /// </summary>
    public static void KaligChoose() {
        Script.dialogue.hideDialogue();
        Script.fx.spawnFX("fx_characterChoice_choice_made_spawner", "KaligHelper", false);
        Script.CallWithDelay(2.5f, KaligChoose01);
    }

    /// <summary>
    /// Locks in the choice. All three disable states go to 2 and interaction is turned off on all
    /// three tomb objects, each state set next to the object it pairs with, so no other tomb can be
    /// opened. Krenze also stops being targetable.
    /// </summary>
    public static void KaligChoose01() {
		Script.dialogue.showDialogue();
        Script.actor.makeTargettable("ch1_st_krenze", false);
        Script.quest.setQuestHelperState("dd_hrobka_eria_disable", 2);
        ScriptShadows.disable_interaction("dd_hrobka_eria");
        Script.quest.setQuestHelperState("dd_hrobka_kalig_disable", 2);
        ScriptShadows.disable_interaction("dd_hrobka_kalig");
        Script.quest.setQuestHelperState("dd_hrobka_jasker_disable", 2);
        ScriptShadows.disable_interaction("dd_hrobka_finn");
        Script.camera.cameraFollow("box_invis_kalig");
        ScriptShadows.dialogue_init("#100027", "#3324");
        ScriptShadows.dialogue_add_question("#111", "KaligChoose02");
    }

    /// <summary>
    /// Returns the camera to the player for the last line before the cutscene. The option on that
    /// line leads to AwakeKalig.
    /// </summary>
    public static void KaligChoose02() {
        Script.camera.cameraFollowPlayer();
        ScriptShadows.dialogue_init("#100000", "#3330");
        ScriptShadows.dialogue_add_question("#111", "AwakeKalig");
    }

    /// <summary>
    /// Starts the cutscene only when dd_hrobka_kalig is 2; otherwise the method does nothing and
    /// the dialogue is not ended. Setting all three tomb states to 3 below makes any repeated call
    /// do nothing as well.
    /// </summary>
    public static void AwakeKalig() {
        if (Script.quest.getQuestHelperState("dd_hrobka_kalig") == 2) {
            Script.dialogue.endDialogue(true);
            ScriptShadows.disable_controls();            
            Script.quest.setQuestHelperState("dd_hrobka_kalig", 3);
            Script.quest.setQuestHelperState("dd_hrobka_jasker", 3);
            Script.quest.setQuestHelperState("dd_hrobka_eria", 3);
            Script.obj.makeInteractable("dd_hrobka_kalig", false);
            Script.obj.makeInteractable("dd_hrobka_eria", false);
            Script.obj.makeInteractable("dd_hrobka_finn", false);
            // Starts a one-second fade. The 1.5-second wait lets the fade finish before
            // KaligTombCutsceneStart teleports the player, and that method's follow-up step calls
            // fade_out to reverse it.
            ScriptShadows.fade_in(0f, 1f);
            ScriptShadows.wait(1.5f, "dialogue_krenze_alltombs", "KaligTombCutsceneStart");
        }
    }

    /// <summary>
    /// Runs while the screen is faded. It moves the player, aims the camera at the Kalig camera
    /// helper, turns on film mode and blocks the menu; KaligTombCutscene01b undoes the film mode
    /// and the menu block. In this chain cutscene skipping is turned off here, while the other two
    /// chains turn it off in their Awake method.
    /// </summary>
    public static void KaligTombCutsceneStart() {
        ScriptShadows.teleport_player("player_cs_point");
        ScriptShadows.player_look_at("box_invis_kalig");        
        Script.camera.cameraFollow("KaligHelperCamera");
        Script.gui.setVisibilityFilmMod(true, true);
        GuiMain.Instance.disableMenuOpening = true;
        Game.player.RemoveAnimationFX("fx_dev_pupposses_dev");
		ScriptShadows.disable_cutscene_skip();
        // Both waits are set up from this call, so the fade back starts at 0.5 s and the player
        // animation at 1.5 s.
        ScriptShadows.wait(0.5f, "dialogue_krenze_alltombs", "KaligTombCutsceneStart1");
        ScriptShadows.wait(1.5f, "dialogue_krenze_alltombs", "KaligTombCutsceneStartA");
    }

    public static void KaligTombCutsceneStart1() {
        ScriptShadows.fade_out(0f, 1f);
    }

    public static void KaligTombCutsceneStartA() {
        // Plays the special animation with special_index 1 at 0.55 times speed.
        // KaligTombCutsceneStartB sets the index back to 0 after 0.7 s.
        Game.player.animator.SetInteger("special_index", 1);
        Game.player.SetAnimatorFloat("special_speed_mult", 0.55f);
        ScriptShadows.wait(0.7f, "dialogue_krenze_alltombs", "KaligTombCutsceneStartB");
    }

    public static void KaligTombCutsceneStartB() {
        Game.player.animator.SetInteger("special_index", 0);
        ScriptShadows.start_particle("fx_heroselect_kalig");
        Script.fx.spawnFX("fx_soul_eat_spawner", "heroselect_kalig_fx_helper", false);
        // StartC fires at 1 s and KaligTombCutscene01 at 6.5 s, so the soul projectiles have 6.5 -
        // 1.0 = 5.5 s in flight before the next fade.
        ScriptShadows.wait(1.0f, "dialogue_krenze_alltombs", "KaligTombCutsceneStartC");
        ScriptShadows.wait(6.5f, "dialogue_krenze_alltombs", "KaligTombCutscene01");
    }

    public static void KaligTombCutsceneStartC() {
        // Both projectile prefabs come from the map script cast to ch1_sacred_tombs_mapscript. On
        // any other map the as-cast gives null and reading the field throws, so this step works
        // only on that map.
        Projectile soulProjectile = Script.fx.spawnFollowingProjectileFromHelper((Game.Instance.mapScript as ch1_sacred_tombs_mapscript).soulEatProjectile, "KaligHelper", "soul_projectile_tohelper", 4f);
        Projectile camProjectile = Script.fx.spawnFollowingProjectileFromHelper((Game.Instance.mapScript as ch1_sacred_tombs_mapscript).soulCameraProjectile, "KaligHelperCamera", "soul_projectile_tohelper", 4f);
        // The camera follows the camera projectile's GameObject and travels with it until
        // KaligTombCutscene01b calls cameraFollowPlayerInstantly.
        Script.camera._cameraFollow(camProjectile.gameObject);        
    }

    public static void KaligTombCutscene01() {
        ScriptShadows.fade_in(0f, 1f);
        // KaligTombCutscene01b runs at 1.5 s, after the one-second fade. The wait message appears
        // at 1 s, so it is already showing when the player character is swapped.
        ScriptShadows.wait(1.5f, "dialogue_krenze_alltombs", "KaligTombCutscene01b");

        ScriptShadows.wait(1f, "dialogue_krenze_alltombs", "ShowWaitMessage");
    }

    public static void ShowWaitMessage() {
        // Uses the NoButtons style, so the box offers the player nothing to press. HideWaitMessage
        // closes it.
        mbWait = MessageBox.Show(GFLanguageManager.GetText(8), MessageBox.Style.NoButtons);
    }

    public static void HideWaitMessage() {
        // The truth test skips the hide when no message is open. Clearing mbWait afterwards makes
        // a second call skip as well.
        if (mbWait) {
            MessageBox.Hide(ref mbWait);
            mbWait = null;
        }
    }

    /// <summary>
    /// Runs while the screen is still faded. It ends film mode, unblocks the menu, then adds
    /// kalig_meta, switches the player to it and heals it.
    /// </summary>
    public static void KaligTombCutscene01b() {
        Script.gui.setVisibilityFilmMod(false, true);
        GuiMain.Instance.disableMenuOpening = false;

        ScriptShadows.learn_player("kalig_meta");
        ScriptShadows.enable_player("kalig_meta", false);
        ScriptShadows.heal_player("kalig_meta");
        Script.quest.setQuestHelperState("puppet_counter", 1);
        
        // Owners of the pre-order DLC get a five-piece item set, and each chosen character gets a
        // different set.
        if (DLCManager.IsDLCAvailable("dlc_preorder")) {
            ScriptShadows.add_item("heavy_blade_leg_01");
            ScriptShadows.add_item("heavy_armor_leg_03");
            ScriptShadows.add_item("heavy_helm_leg_03");
            ScriptShadows.add_item("heavy_gloves_leg_03");
            ScriptShadows.add_item("heavy_boots_leg_03");
        }

        // Bans the two characters that were not picked, so only kalig_meta stays available from
        // this pick.
        Script.player.banPlayer("jasker_meta");
        Script.player.banPlayer("evia_meta");
        MusicPlayer.Play("common");
        // Snaps the camera back to the player at once, replacing the projectile follow that
        // KaligTombCutsceneStartC set up.
        Script.camera.cameraFollowPlayerInstantly();
        // Places Krenze at the soul spawner and turns the player toward him, ready for
        // dialogue_krenze_soulkalig.
        Script.actor.actorTeleport("ch1_st_krenze", "dd_krenze_soul_spawner");
        ScriptShadows.player_look_at("ch1_st_krenze");
        ScriptShadows.wait(0.7f, "dialogue_krenze_alltombs", "KaligTombCutscene02");
    }

    public static void KaligTombCutscene02() {
        ScriptShadows.fade_out(0f, 1f);
        ScriptShadows.disable_controls();
        // HideWaitMessage runs 0.2 s after the fade back starts, and the follow-up dialogue begins
        // at 1 s.
        ScriptShadows.wait(0.2f, "dialogue_krenze_alltombs", "HideWaitMessage");
        ScriptShadows.wait(1f, "dialogue_krenze_alltombs", "KaligTombCutscene03");
    }

    public static void KaligTombCutscene03() {
        // Skipping is allowed again only here, once the follow-up dialogue starts.
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.start_dialogue("dialogue_krenze_soulkalig", true);
    }

    /// <summary>
    /// Follows the same flow as KaligChoose, at the Finn helper, resuming in JaskerChoose01 after
    /// 2.5 s.
    /// </summary>
    public static void JaskerChoose() {
        Script.dialogue.hideDialogue();
        Script.fx.spawnFX("fx_characterChoice_choice_made_spawner", "FinnHelper", false);
        Script.CallWithDelay(2.5f, JaskerChoose01);
    }

    /// <summary>
    /// Locks in the choice the same way as KaligChoose01, with the Jasker camera and lines.
    /// </summary>
    public static void JaskerChoose01() {
		Script.dialogue.showDialogue();
        Script.actor.makeTargettable("ch1_st_krenze", false);
        Script.quest.setQuestHelperState("dd_hrobka_eria_disable", 2);
        ScriptShadows.disable_interaction("dd_hrobka_eria");
        Script.quest.setQuestHelperState("dd_hrobka_kalig_disable", 2);
        ScriptShadows.disable_interaction("dd_hrobka_kalig");
        Script.quest.setQuestHelperState("dd_hrobka_jasker_disable", 2);
        ScriptShadows.disable_interaction("dd_hrobka_finn");
        Script.camera.cameraFollow("box_invis_finn");
        ScriptShadows.dialogue_init("#100022", "#3354");
        ScriptShadows.dialogue_add_question("#111", "JaskerChoose02");
    }

    public static void JaskerChoose02() {
        Script.camera.cameraFollowPlayer();
        ScriptShadows.dialogue_init("#100000", "#3355");
        ScriptShadows.dialogue_add_question("#111", "AwakeJasker");
    }

    /// <summary>
    /// Applies the same guard as AwakeKalig, on dd_hrobka_jasker. In this chain cutscene skipping
    /// is turned off here, before the fade.
    /// </summary>
    public static void AwakeJasker() {
        if (Script.quest.getQuestHelperState("dd_hrobka_jasker") == 2) {
            Script.dialogue.endDialogue(true);
            ScriptShadows.disable_controls();            
            ScriptShadows.disable_cutscene_skip();
            Script.quest.setQuestHelperState("dd_hrobka_kalig", 3);
            Script.quest.setQuestHelperState("dd_hrobka_jasker", 3);
            Script.quest.setQuestHelperState("dd_hrobka_eria", 3);
            Script.obj.makeInteractable("dd_hrobka_kalig", false);
            Script.obj.makeInteractable("dd_hrobka_eria", false);
            Script.obj.makeInteractable("dd_hrobka_finn", false);
            ScriptShadows.fade_in(0f, 1f);
            ScriptShadows.wait(1.5f, "dialogue_krenze_alltombs", "FinnTombCutsceneStart");            
        }
    }

    /// <summary>
    /// Performs the same steps as KaligTombCutsceneStart with the Finn helpers, except that
    /// skipping was already turned off in AwakeJasker.
    /// </summary>
    public static void FinnTombCutsceneStart() {
        ScriptShadows.teleport_player("player_cs_point");
        Script.camera.cameraFollow("FinnHelperCamera");
        Script.gui.setVisibilityFilmMod(true, true);
        GuiMain.Instance.disableMenuOpening = true;
        Game.player.RemoveAnimationFX("fx_dev_pupposses_dev");
        ScriptShadows.player_look_at("box_invis_finn");
        ScriptShadows.wait(0.5f, "dialogue_krenze_alltombs", "FinnTombCutsceneStart1");
        ScriptShadows.wait(1.5f, "dialogue_krenze_alltombs", "FinnTombCutsceneStartA");
    }

    public static void FinnTombCutsceneStart1() {
        ScriptShadows.fade_out(0f, 1f);
    }

    public static void FinnTombCutsceneStartA() {
        Game.player.animator.SetInteger("special_index", 1);
        Game.player.SetAnimatorFloat("special_speed_mult", 0.55f);
        ScriptShadows.wait(0.7f, "dialogue_krenze_alltombs", "FinnTombCutsceneStartB");
    }

    public static void FinnTombCutsceneStartB() {
        Game.player.animator.SetInteger("special_index", 0);
        ScriptShadows.start_particle("fx_heroselect_jasker");
        Script.fx.spawnFX("fx_soul_eat_spawner", "heroselect_jasker_fx_helper", false);
        ScriptShadows.wait(1.0f, "dialogue_krenze_alltombs", "FinnTombCutsceneStartC");
        // StartC runs at 1 s and FinnTombCutscene01B at 6.5 s, the same timing as the Kalig chain.
        ScriptShadows.wait(6.5f, "dialogue_krenze_alltombs", "FinnTombCutscene01B");
    }

    /// <summary>
    /// Needs the same ch1_sacred_tombs_mapscript map script as KaligTombCutsceneStartC.
    /// </summary>
    public static void FinnTombCutsceneStartC() {
        Projectile soulProjectile = Script.fx.spawnFollowingProjectileFromHelper((Game.Instance.mapScript as ch1_sacred_tombs_mapscript).soulEatProjectile, "FinnHelper", "soul_projectile_tohelper", 4f);
        Projectile camProjectile = Script.fx.spawnFollowingProjectileFromHelper((Game.Instance.mapScript as ch1_sacred_tombs_mapscript).soulCameraProjectile, "FinnHelperCamera", "soul_projectile_tohelper", 4f);
        Script.camera._cameraFollow(camProjectile.gameObject);
    }

    /// <summary>
    /// The names are swapped compared with the Kalig chain: here 01B fades, and 01 swaps the
    /// character at 1.5 s.
    /// </summary>
    public static void FinnTombCutscene01B() {
        ScriptShadows.fade_in(0f, 1f);
        ScriptShadows.wait(1.5f, "dialogue_krenze_alltombs", "FinnTombCutscene01");

        ScriptShadows.wait(1f, "dialogue_krenze_alltombs", "ShowWaitMessage");
    }

    /// <summary>
    /// Switches the player to jasker_meta, bans kalig_meta and evia_meta, and grants the Jasker
    /// pre-order set.
    /// </summary>
    public static void FinnTombCutscene01() {
        Script.gui.setVisibilityFilmMod(false, true);
        GuiMain.Instance.disableMenuOpening = false;

        ScriptShadows.learn_player("jasker_meta");
        ScriptShadows.enable_player("jasker_meta", false);
        ScriptShadows.heal_player("jasker_meta");
        Script.quest.setQuestHelperState("puppet_counter", 1);
        Script.player.banPlayer("kalig_meta");
        Script.player.banPlayer("evia_meta");
                        
        if (DLCManager.IsDLCAvailable("dlc_preorder")) {
            ScriptShadows.add_item("light_bow_leg_03");
            ScriptShadows.add_item("heavy_armor_leg_02");
            ScriptShadows.add_item("heavy_helm_leg_02");
            ScriptShadows.add_item("heavy_gloves_leg_02");
            ScriptShadows.add_item("heavy_boots_leg_02");
        }

        MusicPlayer.Play("common");        
        Script.actor.actorTeleport("ch1_st_krenze", "dd_krenze_soul_spawner");
        ScriptShadows.player_look_at("ch1_st_krenze");
        ScriptShadows.wait(0.7f, "dialogue_krenze_alltombs", "FinnTombCutscene02");
    }

    /// <summary>
    /// Uses the same closing timing as KaligTombCutscene02: the message is hidden at 0.2 s and the
    /// soul dialogue starts at 1 s.
    /// </summary>
    public static void FinnTombCutscene02() {
        ScriptShadows.fade_out(0f, 1f);
        ScriptShadows.disable_controls();
        ScriptShadows.wait(0.2f, "dialogue_krenze_alltombs", "HideWaitMessage");
        ScriptShadows.wait(1f, "dialogue_krenze_alltombs", "FinnTombCutscene03");
    }

    public static void FinnTombCutscene03() {
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.start_dialogue("dialogue_krenze_souljasker", true);
    }

    /// <summary>
    /// Follows the same flow as KaligChoose, at the Evia helper, resuming in EviaChoose01 after 2.5
    /// s.
    /// </summary>
    public static void EviaChoose() {
        Script.dialogue.hideDialogue();
        Script.fx.spawnFX("fx_characterChoice_choice_made_spawner", "EviaHelper", false);
        Script.CallWithDelay(2.5f, EviaChoose01);
    }

    /// <summary>
    /// Locks in the choice the same way as KaligChoose01, with the Evia camera and lines.
    /// </summary>
    public static void EviaChoose01() {
		Script.dialogue.showDialogue();
        Script.actor.makeTargettable("ch1_st_krenze", false);
        Script.quest.setQuestHelperState("dd_hrobka_eria_disable", 2);
        ScriptShadows.disable_interaction("dd_hrobka_eria");
        Script.quest.setQuestHelperState("dd_hrobka_kalig_disable", 2);
        ScriptShadows.disable_interaction("dd_hrobka_kalig");
        Script.quest.setQuestHelperState("dd_hrobka_jasker_disable", 2);
        ScriptShadows.disable_interaction("dd_hrobka_finn");
        Script.camera.cameraFollow("box_invis_eria");
        ScriptShadows.dialogue_init("#100001", "#3364");
        ScriptShadows.dialogue_add_question("#111", "EviaChoose02");
    }

    public static void EviaChoose02() {
        Script.camera.cameraFollowPlayer();
        ScriptShadows.dialogue_init("#100000", "#3365");
        ScriptShadows.dialogue_add_question("#111", "AwakeEvia");
    }

    /// <summary>
    /// Applies the same guard as AwakeKalig, on dd_hrobka_eria. The fade starts before the states
    /// change, and the cutscene still begins 1.5 s later.
    /// </summary>
    public static void AwakeEvia() {
        if (Script.quest.getQuestHelperState("dd_hrobka_eria") == 2) {
            Script.dialogue.endDialogue(true);
            ScriptShadows.disable_controls();            
            ScriptShadows.disable_cutscene_skip();
            ScriptShadows.fade_in(0f, 1f);
            Script.quest.setQuestHelperState("dd_hrobka_kalig", 3);
            Script.quest.setQuestHelperState("dd_hrobka_jasker", 3);
            Script.quest.setQuestHelperState("dd_hrobka_eria", 3);
            Script.obj.makeInteractable("dd_hrobka_kalig", false);
            Script.obj.makeInteractable("dd_hrobka_eria", false);
            Script.obj.makeInteractable("dd_hrobka_finn", false);
            ScriptShadows.wait(1.5f, "dialogue_krenze_alltombs", "EviaTombCutsceneStart");
        }
    }

    /// <summary>
    /// Unlike the other two chains, the fade back starts at once and there is no separate Start1
    /// step. The camera is also moved before the teleport.
    /// </summary>
    public static void EviaTombCutsceneStart() {
        Script.camera.cameraFollow("EviaHelperCamera");
        Script.gui.setVisibilityFilmMod(true, true);
        GuiMain.Instance.disableMenuOpening = true;
        Game.player.RemoveAnimationFX("fx_dev_pupposses_dev");
        ScriptShadows.fade_out(0f, 1f);
        ScriptShadows.teleport_player("player_cs_point");
        ScriptShadows.player_look_at("box_invis_eria");
        // Schedules a single wait, which starts the player animation at 1.5 s.
        ScriptShadows.wait(1.5f, "dialogue_krenze_alltombs", "EviaTombCutsceneStartA");        
    }

    public static void EviaTombCutsceneStartA() {
        Game.player.animator.SetInteger("special_index", 1);
        Game.player.SetAnimatorFloat("special_speed_mult", 0.55f);
        ScriptShadows.wait(0.7f, "dialogue_krenze_alltombs", "EviaTombCutsceneStartB");
    }

    public static void EviaTombCutsceneStartB() {
        Game.player.animator.SetInteger("special_index", 0);
        ScriptShadows.start_particle("fx_heroselect_evia");
        Script.fx.spawnFX("fx_soul_eat_spawner", "heroselect_evia_fx_helper", false);
        ScriptShadows.wait(1.0f, "dialogue_krenze_alltombs", "EviaTombCutsceneStartC");
        ScriptShadows.wait(6.5f, "dialogue_krenze_alltombs", "EviaTombCutscene01");
    }

    public static void EviaTombCutsceneStartC() {
        Projectile soulProjectile = Script.fx.spawnFollowingProjectileFromHelper((Game.Instance.mapScript as ch1_sacred_tombs_mapscript).soulEatProjectile, "EviaHelper", "soul_projectile_tohelper", 4f);
        Projectile camProjectile = Script.fx.spawnFollowingProjectileFromHelper((Game.Instance.mapScript as ch1_sacred_tombs_mapscript).soulCameraProjectile, "EviaHelperCamera", "soul_projectile_tohelper", 4f);
        Script.camera._cameraFollow(camProjectile.gameObject);
    }

    /// <summary>
    /// The waits are listed in the reverse order of the other chains, but the timing matches: the
    /// message appears at 1 s and the swap happens at 1.5 s.
    /// </summary>
    public static void EviaTombCutscene01() {
        ScriptShadows.fade_in(0f, 1f);
        ScriptShadows.wait(1f, "dialogue_krenze_alltombs", "ShowWaitMessage");
        ScriptShadows.wait(1.5f, "dialogue_krenze_alltombs", "EviaTombCutscene01B");
    }

    /// <summary>
    /// Switches the player to evia_meta, bans the other two characters and grants the Evia
    /// pre-order set.
    /// </summary>
    public static void EviaTombCutscene01B() {
        Script.gui.setVisibilityFilmMod(false, true);
        GuiMain.Instance.disableMenuOpening = false;

        ScriptShadows.learn_player("evia_meta");
        ScriptShadows.enable_player("evia_meta", false);
        ScriptShadows.heal_player("evia_meta");
        Script.quest.setQuestHelperState("puppet_counter", 1);
        Script.player.banPlayer("kalig_meta");
        Script.player.banPlayer("jasker_meta");

        if (DLCManager.IsDLCAvailable("dlc_preorder")) {
            ScriptShadows.add_item("staff_leg_05");
            ScriptShadows.add_item("heavy_armor_leg_01");
            ScriptShadows.add_item("heavy_helm_leg_01");
            ScriptShadows.add_item("heavy_gloves_leg_01");
            ScriptShadows.add_item("heavy_boots_leg_01");
        }

        MusicPlayer.Play("common");
        Script.camera.cameraFollowPlayerInstantly();
        Script.actor.actorTeleport("ch1_st_krenze", "dd_krenze_soul_spawner");
        ScriptShadows.player_look_at("ch1_st_krenze");
        ScriptShadows.wait(0.7f, "dialogue_krenze_alltombs", "EviaTombCutscene02");
    }

    /// <summary>
    /// Uses the same closing timing as KaligTombCutscene02.
    /// </summary>
    public static void EviaTombCutscene02() {
        ScriptShadows.fade_out(0f, 1f);
        ScriptShadows.disable_controls();
        ScriptShadows.wait(0.2f, "dialogue_krenze_alltombs", "HideWaitMessage");
        ScriptShadows.wait(1f, "dialogue_krenze_alltombs", "EviaTombCutscene03");
    }

    public static void EviaTombCutscene03() {
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.start_dialogue("dialogue_krenze_soulevia", true);
    }

    /// <summary>
    /// Handles the leave option from the Main03 steps and the sales and GDC placeholder. It ends
    /// the dialogue, restores the common music and plays the closed-coffin effect on the coffin
    /// that Start opened, chosen by the same dd_hrobka_choose value.
    /// </summary>
    public static void End() {
        Script.dialogue.endDialogue(true);
        MusicPlayer.Play("common");
        if (Script.quest.getQuestHelperState("dd_hrobka_choose") == 1) {
            Script.fx.spawnFX("fx_characterChoice_coffin_closed_spawner", "KaligHelper", false);
        } else if (Script.quest.getQuestHelperState("dd_hrobka_choose") == 2) {
            Script.fx.spawnFX("fx_characterChoice_coffin_closed_spawner", "FinnHelper", false);
        } else if (Script.quest.getQuestHelperState("dd_hrobka_choose") == 3) {
            Script.fx.spawnFX("fx_characterChoice_coffin_closed_spawner", "EviaHelper", false);
        }
    }

}
