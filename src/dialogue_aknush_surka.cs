/*
 * Plays a short conversation with ch5_aknush, then scripts his escape and the start of a fight
 * against spawned demons. Start picks a Falon or Darius opening by falon_meta. The Darius path
 * takes three steps and the Falon path one before both reach Demons01, Demons02 and End. End only
 * starts the AknushEscape coroutine, which runs the camera, effects, spawning and quest update
 * over about four and a half seconds and closes the dialogue at its end.
 */
using System.Collections;
using UnityEngine;

public class dialogue_aknush_surka {
	public static void Start()
	{
        ScriptShadows.follow_actor("ch5_aknush");
        // Unlike the other steps, Start also turns ch5_aknush and the player toward each other
        // before the first line.
        ScriptShadows.look_at_player("ch5_aknush");
        ScriptShadows.player_look_at("ch5_aknush");
		ScriptShadows.dialogue_init("#100106","#21830");
		
        if (ScriptShadows.is_learned_player("falon_meta"))
            ScriptShadows.dialogue_add_question("#111", "Falon01");
        else
            ScriptShadows.dialogue_add_question("#111", "Darius01");
	}

    public static void Darius01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049","#21831");
		ScriptShadows.dialogue_add_question("#111","Darius02");
	}

	public static void Darius02()
	{
        ScriptShadows.follow_actor("ch5_aknush");
		ScriptShadows.dialogue_init("#100106","#21832");
		ScriptShadows.dialogue_add_question("#111","Darius03");
	}

	public static void Darius03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100057","#21833");
		ScriptShadows.dialogue_add_question("#111","Demons01");
	}

	public static void Falon01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100058","#21834");
		ScriptShadows.dialogue_add_question("#111","Demons01");
	}

	public static void Demons01()
	{
		ScriptShadows.follow_actor("ch5_aknush");
		ScriptShadows.dialogue_init("#100106","#21835");
		ScriptShadows.dialogue_add_question("#111","Demons02");
	}

	public static void Demons02()
	{
		ScriptShadows.follow_actor("ch5_aknush");
		ScriptShadows.dialogue_init("#100106","#21836");
        ScriptShadows.dialogue_add_question("#111", "End");
        
    }

    public static void End()
    {
        Game.DoCoroutine(AknushEscape(1));

    }

    /// <summary>
    /// With delay 1 the steps land at 1 s (camera on ch5_aknush), 1.5 s (despawn effect), 2.5 s
    /// (one-second fade out) and 4.5 s, after the fade, when the actor is disabled and all the rest
    /// runs in the same frame.
    /// </summary>
    private static IEnumerator AknushEscape(float delay)
    {
        yield return new WaitForSeconds(delay);
        Script.camera.cameraFollow("ch5_aknush");
        yield return new WaitForSeconds(.5f);
        Script.fx.spawnFXOnActor("fx_aknush_despawn_spawner", "ch5_aknush", false);
        yield return new WaitForSeconds(1);
        Script.actor.fadeOut("ch5_aknush", 1);
        yield return new WaitForSeconds(2);
        Script.actor.enableActor(false, "ch5_aknush");
        // Four demons are spawned from the same spawner, one at each of the four points.
        Script.actor.spawner.spawnWith<ch5_aknush_demon>("demon_spawner", "demon", "ch5_aknush_demon_point_01", 0);
        Script.actor.spawner.spawnWith<ch5_aknush_demon>("demon_spawner", "demon", "ch5_aknush_demon_point_02", 0);
        Script.actor.spawner.spawnWith<ch5_aknush_demon>("demon_spawner", "demon", "ch5_aknush_demon_point_03", 0);
        Script.actor.spawner.spawnWith<ch5_aknush_demon>("demon_spawner", "demon", "ch5_aknush_demon_point_04", 0);
        // Both barriers are set up the same way: enable the effect, play the sound spawner at its
        // helper, then enable the matching obstacle.
        Script.fx.enableFX(true, "fx_barrier_magic_aknush_fight");
        Script.fx.spawnFX("sfx_magicbarrier_in_spawner", "fx_barrier_magic_aknush_fight_helper", false);
        Script.actor.setNavMeshObstacleEnabled("lower_fight_obstacles", true);
        Script.fx.enableFX(true, "fx_barrier_magic_aknush_fight2");
        Script.fx.spawnFX("sfx_magicbarrier_in_spawner", "fx_barrier_magic_aknush_fight_helper2", false);
        Script.actor.setNavMeshObstacleEnabled("lower_fight_obstacles2", true);
        Script.obj.makeInteractable("ch5_st_travelpoint_rsm", false);
        Script.quest.setQuestState("side5_104", 5);
        Script.camera.cameraFollowPlayer();
        Script.camera.cameraReset();
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.enable_controls();
        // The dialogue is ended only here, after camera and controls are restored, not in End.
        Script.dialogue.endDialogue(true);
        // The closing bark is picked by the same falon_meta check as Start.
        if (ScriptShadows.is_learned_player("falon_meta"))
            Script.showBark(Game.player, 21838, 2);
        else
            Script.showBark(Game.player, 21837, 2);
    }

}
