/*
 * Handles the second shadowhand meeting as a small state machine on quest side5_101. Below state
 * 9, Start walks the player in, and the talk ends in EndFight, which sets 9 and starts a boss
 * fight with saving disabled. At state 9, a second Start sets 10 and offers a parlay; both the
 * Accept and Reject paths kill the shadowhand, lift the barriers and re-enable saving. Reject sets
 * state 11 and gives a key item. Accept runs the ShadowhandDevour coroutine, a timed cutscene that
 * enables shadowhand_meta as a player and fails the quest with 15.
 */
using System.Collections;
using UnityEngine;

public class dialogue_it6_shadowhand {
	
    
    public static void Start() {
        // For whole-number states the else-if below matches only 9. For example, state 4 takes
        // this branch, while state 12 takes neither branch and Start does nothing.
        if ((Script.quest.getQuestState("side5_101") < 9)) {
            Script.actor.movePlayerTo("it6_shadowhand_player_point", null, true, true);
            Script.CallWithDelay(2.5F, Start01);
        }
        else if ((Script.quest.getQuestState("side5_101") < 10)) {
            ScriptShadows.follow_actor("ch5_it6_shadowhand");
            ScriptShadows.dialogue_init("#100078", "#507");
            // The state moves to 10 as soon as the parlay opens. After that, Start does nothing
            // even if the player never picks Accept or Reject.
            Script.quest.setQuestState("side5_101", 10);
            ScriptShadows.dialogue_add_question("#111", "Parlay01");
        }
    }
    
    public static void Start01() {
        ScriptShadows.follow_actor("ch5_it6_shadowhand");
        ScriptShadows.dialogue_init("#100078", "#504");
        if (ScriptShadows.is_learned_player("evia_meta")) {
            ScriptShadows.dialogue_add_question("#111", "Fight01");
        }
        else {
            // Without evia_meta, the fight starts right after the first line and skips Fight01 and
            // Fight02.
            ScriptShadows.dialogue_add_question("#111", "EndFight");
        }
    }
    
    public static void Fight01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#505");
        ScriptShadows.dialogue_add_question("#111", "Fight02");
    }
    
    public static void Fight02() {
        ScriptShadows.follow_actor("ch5_it6_shadowhand");
        ScriptShadows.dialogue_init("#100078", "#506");
        ScriptShadows.dialogue_add_question("#111", "EndFight");
    }
    
    public static void Parlay01() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_learned_player("evia_meta")) {
            ScriptShadows.dialogue_init("#100001", "#508");
        }
        else {
            ScriptShadows.dialogue_init("#100043", "#509");
        }
        ScriptShadows.dialogue_add_question("#111", "Parlay02");
    }
    
    public static void Parlay02() {
        ScriptShadows.follow_actor("ch5_it6_shadowhand");
        ScriptShadows.dialogue_init("#100078", "#510");
        // This is the only choice in the parlay. Accept01 and Reject01 each pick their line by
        // evia_meta and then run one more shadowhand node.
        ScriptShadows.dialogue_add_question("#201000", "Accept01");
        ScriptShadows.dialogue_add_question("#201001", "Reject01");
    }
    
    public static void Accept01() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_learned_player("evia_meta")) {
            ScriptShadows.dialogue_init("#100001", "#13116");
        }
        else {
            ScriptShadows.dialogue_init("#100043", "#13117");
        }
        ScriptShadows.dialogue_add_question("#111", "Accept02");
    }
    
    public static void Accept02() {
        ScriptShadows.follow_actor("ch5_it6_shadowhand");
        ScriptShadows.dialogue_init("#100078", "#511");
        ScriptShadows.dialogue_add_question("#111", "EndAccept");
    }
    
    public static void Reject01() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_learned_player("evia_meta")) {
            ScriptShadows.dialogue_init("#100001", "#13120");
        }
        else {
            ScriptShadows.dialogue_init("#100043", "#13121");
        }
        ScriptShadows.dialogue_add_question("#111", "Reject02");
    }
    
    public static void Reject02() {
        ScriptShadows.follow_actor("ch5_it6_shadowhand");
        ScriptShadows.dialogue_init("#100078", "#512");
        ScriptShadows.dialogue_add_question("#111", "EndReject");
    }
    
    public static void EndFight() {
        Script.dialogue.endDialogue(true);
        Script.quest.setQuestState("side5_101", 9);
        // After this call the actor is cast with as to AIController. ch5_it6_shadowhand must
        // therefore be an AIController; otherwise the cast yields null and the ChangeSkillSet call
        // throws a NullReferenceException.
        Script.actor.makeHostile("ch5_it6_shadowhand", true);
        (Script.actor.getActor("ch5_it6_shadowhand") as AIController).ChangeSkillSet(RPGActor.SkillSet.Set2);
        // Saving stays off until EndAccept or EndReject runs after the parlay.
        ScriptShadows.disable_save();
        MusicPlayer.Play("bossfight_tomb");
        Script.actor.setNavMeshObstacleEnabled("it6_bf_area_entrance_obstacle", true);
        Script.actor.setNavMeshObstacleEnabled("it6_bf_area_exit_obstacle", true);
        Script.fx.enableFX(true, "fx_barrier_bf_shadowhand_1");
        Script.fx.enableFX(true, "fx_barrier_bf_shadowhand_2");
        Script.fx.spawnFX("sfx_magicbarrier_in", "fx_barrier_bf_shadowhand_1", false);
        Script.fx.spawnFX("sfx_magicbarrier_in", "fx_barrier_bf_shadowhand_2", false);
        Script.actor.makeHostile("zombie_common_minion_1", true);
        Script.actor.makeHostile("zombie_common_minion_2", true);
        Script.actor.makeHostile("zombie_archer_minion_1", true);
        Script.actor.makeHostile("zombie_archer_minion_2", true);
    }
    
    public static void EndAccept() {
        Script.dialogue.endDialogue(true);
        // The minimum health percentage is set to 0 before kill, in the same order EndReject uses.
        Script.actor.setActorMinimumHealthPercentage("ch5_it6_shadowhand", 0F);
        Script.actor.kill("ch5_it6_shadowhand");
        Script.actor.setNavMeshObstacleEnabled("it6_bf_area_entrance_obstacle", false);
        Script.actor.setNavMeshObstacleEnabled("it6_bf_area_exit_obstacle", false);
        Script.fx.enableFX(false, "fx_barrier_bf_shadowhand_1");
        Script.fx.enableFX(false, "fx_barrier_bf_shadowhand_2");
        Script.fx.spawnFX("sfx_magicbarrier_out", "fx_barrier_bf_shadowhand_1", false);
        Script.fx.spawnFX("sfx_magicbarrier_out", "fx_barrier_bf_shadowhand_2", false);
        ScriptShadows.enable_save();
        // EndAccept does not set side5_101 itself. The coroutine marks the quest failed at its
        // very end, about 13.5 seconds of scaled game time later.
        Game.DoCoroutine(ShadowhandDevour());
    }
    
    public static void EndReject() {
        Script.dialogue.endDialogue(true);
        // State 11 records the rejection. The barrier teardown below matches EndAccept's, but here
        // the item and bark come first and no cutscene follows.
        Script.quest.setQuestState("side5_101", 11);
        Script.actor.setActorMinimumHealthPercentage("ch5_it6_shadowhand", 0F);
        Script.actor.kill("ch5_it6_shadowhand");
        ScriptShadows.add_item("special_bonekey3", string.Empty, null, false);
        if (ScriptShadows.is_learned_player("evia_meta")) {
            Script.showBark(Game.player, 13122, 2F, false, false, VoiceoverManager.Priority.High, null, true, true);
        }
        else {
            Script.showBark(Game.player, 13123, 2F, false, false, VoiceoverManager.Priority.High, null, true, true);
        }
        // shadowhand_meta is banned on this path, while the accept path enables it in
        // ShadowhandDevour.
        Script.player.banPlayer("shadowhand_meta");
        Script.actor.setNavMeshObstacleEnabled("it6_bf_area_entrance_obstacle", false);
        Script.actor.setNavMeshObstacleEnabled("it6_bf_area_exit_obstacle", false);
        Script.fx.enableFX(false, "fx_barrier_bf_shadowhand_1");
        Script.fx.enableFX(false, "fx_barrier_bf_shadowhand_2");
        Script.fx.spawnFX("sfx_magicbarrier_out", "fx_barrier_bf_shadowhand_1", false);
        Script.fx.spawnFX("sfx_magicbarrier_out", "fx_barrier_bf_shadowhand_2", false);
        ScriptShadows.enable_save();
    }
    
    /// <summary>
    /// A timed cutscene started by Game.DoCoroutine from EndAccept. WaitForSeconds uses scaled
    /// time, and the waits add up to 13.5 seconds (1 + 1.1 + 0.5 + 1.2 + 0.1 + 0.4 + 0.9 + 5.5 +
    /// 1.3 + 1.5).
    /// </summary>
    public static IEnumerator ShadowhandDevour() {
        MusicPlayer.Play("common");
        yield return new WaitForSeconds(1F);
        // Cutscene skip, controls and menu opening stay locked from here until the final
        // 1.5-second wait ends.
        ScriptShadows.disable_cutscene_skip();
        ScriptShadows.disable_controls();
        GuiMain.Instance.disableMenuOpening = true;
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 0F, 1F, null, null);
        // This 1.1-second wait runs just past the 1F passed to Fade, before the teleport and actor
        // changes below.
        yield return new WaitForSeconds(1.1F);
        ScriptShadows.teleport_player("shadowhand_cs_player_helper");
        ScriptShadows.player_look_at("shadowhand_soul_helper");
        // Outside the dreamworld the player is switched to spirit; inside it, no switch is made.
        if ((ScriptShadows.is_dreamworld() == false)) {
            ScriptShadows.switch_to_player("spirit", true);
        }
        Script.camera.cameraFollow("ch5_it6_soulprojectile");
        ScriptShadows.player_look_at("shadowhand_soul_helper");
        Script.gui.enableGui(false);
        Script.actor.enableActor(false, "ch5_it6_shadowhand");
        Script.actor.spawner.spawn("shadowhand_soul_helper", "shadowhand_soul_spawner", "shadowhand_zombie_soul", 0, -1);
        yield return new WaitForSeconds(0.5F);
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 0F, 1F, null, null);
        yield return new WaitForSeconds(1.2F);
        // special_index is held at 1 for 0.1 seconds and then set back to 0, with
        // special_speed_mult set to 0.55.
        Game.player.animator.SetInteger("special_index", 1);
        Game.player.SetAnimatorFloat("special_speed_mult", 0.55F);
        yield return new WaitForSeconds(0.1F);
        Game.player.animator.SetInteger("special_index", 0);
        yield return new WaitForSeconds(0.4F);
        Game.player.animator.SetInteger("special_index", 0);
        Script.fx.spawnFX("fx_soul_eat_spawner", "shadowhand_soul_helper", false);
        Script.actor.fadeOut("shadowhand_zombie_soul", 1F);
        yield return new WaitForSeconds(0.9F);
        // The cast assumes the active map script is ch5_imperial_tomb_VI_mapscript. With any other
        // map script, the as cast yields null and reading soulEatProjectile throws.
        Projectile proj = Script.fx.spawnFollowingProjectileFromHelper((Game.Instance.mapScript as ch5_imperial_tomb_VI_mapscript).soulEatProjectile, "ch5_it6_soulprojectile", "soul_projectile_tohelper", 4F);
        Script.camera._cameraFollow(proj.gameObject);
        Game.player.animator.SetInteger("special_index", 0);
        yield return new WaitForSeconds(5.5F);
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 0.5F, 1F, null, null);
        yield return new WaitForSeconds(1.3F);
        Script.actor.enableActor(false, "shadowhand_zombie_soul");
        ScriptShadows.enable_player("shadowhand_meta", false);
        ScriptShadows.heal_player("shadowhand_meta");
        Script.player.banPlayer("draconite_meta");
        // puppet_counter is read and then written back plus one, so 2 becomes 3.
        int val = Script.quest.getQuestHelperState("puppet_counter");
        Script.quest.setQuestHelperState("puppet_counter", (val + 1));
        ScriptShadows.disable_controls();
        Script.camera.cameraFollowPlayerInstantly();
        // The three checks are independent. When several of Kalig, eria and archer are enabled,
        // each switch runs in turn, and archer, if enabled, is switched to last.
        if (ScriptShadows.is_enabled_player("Kalig")) {
            ScriptShadows.switch_to_player("Kalig", true);
        }
        if (ScriptShadows.is_enabled_player("eria")) {
            ScriptShadows.switch_to_player("eria", true);
        }
        if (ScriptShadows.is_enabled_player("archer")) {
            ScriptShadows.switch_to_player("archer", true);
        }
        Script.gui.enableGui(true);
        yield return new WaitForSeconds(1.5F);
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.enable_controls();
        GuiMain.Instance.disableMenuOpening = false;
        // Failing with 15 closes the quest on the accept path, while the reject path leaves it at
        // 11.
        Script.quest.setQuestFailed("side5_101", 15);
        if (ScriptShadows.is_learned_player("evia_meta")) {
            Script.showBark(Game.player, 13118, 2F, false, false, VoiceoverManager.Priority.High, null, true, true);
        }
        else {
            Script.showBark(Game.player, 13119, 2F, false, false, VoiceoverManager.Priority.High, null, true, true);
        }
        ScriptShadows.autosave(false);
    }
}
