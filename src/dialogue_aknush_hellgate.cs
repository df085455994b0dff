/*
 * Plays the conversation before the hell gate boss fight, then stages the fight. Start closes the
 * gate helper and offers a Darius or Falon chain chosen by falon_meta, and both chains end at
 * Demon and then End. End starts the music and gate effects, then schedules callbacks with
 * Script.CallWithDelay that bring in the demon boss, remove the gate and finally make both actors
 * hostile. The obstacles enabled and the gate closed here are reversed in
 * dialogue_aknush_dead.End.
 */
using UnityEngine;

public class dialogue_aknush_hellgate {
	public static void Start()
	{
        Script.playHelperAnimation("frozen_gate_anim_helper", "close");
        ScriptShadows.follow_actor("ch5_aknush");
        ScriptShadows.dialogue_init("#100106", "#18925");
        Script.actor.playCustomIdleAnimation("ch5_aknush", 0);
        // The summoning effect is spawned here and again in Demon, each time with the custom idle
        // animation.
        Script.fx.spawnFXOnActor("fx_spawner_summoning_hellgate", "ch5_aknush_demon_boss", "summon_hellgate_fx", false);

        // Only this step branches; after it each chain is fixed, Darius01 to Darius05 or Falon01
        // to Falon04, and both end at Demon.
        if (ScriptShadows.is_learned_player("falon_meta"))
            ScriptShadows.dialogue_add_question("#111", "Falon01");
        else
            ScriptShadows.dialogue_add_question("#111", "Darius01");
	}

    public static void Darius01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100057","#18926");
		ScriptShadows.dialogue_add_question("#111","Darius02");
	}

	public static void Darius02()
	{
        ScriptShadows.follow_actor("ch5_aknush");
		ScriptShadows.dialogue_init("#100106","#18928");
		ScriptShadows.dialogue_add_question("#111","Darius03");
	}

	public static void Darius03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100057","#18929");
		ScriptShadows.dialogue_add_question("#111","Darius04");
	}

	public static void Darius04()
	{
		ScriptShadows.follow_actor("ch5_aknush");
		ScriptShadows.dialogue_init("#100106","#18930");
		ScriptShadows.dialogue_add_question("#111","Darius05");
	}

	public static void Darius05()
	{
		ScriptShadows.follow_actor("ch5_aknush");
		ScriptShadows.dialogue_init("#100106","#18931");
		ScriptShadows.dialogue_add_question("#111","Demon");
	}

	public static void Falon01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100058","#18927");
		ScriptShadows.dialogue_add_question("#111","Falon02");
	}

	public static void Falon02()
	{
		ScriptShadows.follow_actor("ch5_aknush");
		ScriptShadows.dialogue_init("#100106","#18933");
		ScriptShadows.dialogue_add_question("#111","Falon03");
	}

	public static void Falon03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100058","#18934");
		ScriptShadows.dialogue_add_question("#111","Falon04");
	}

	public static void Falon04()
	{
		ScriptShadows.follow_actor("ch5_aknush");
		ScriptShadows.dialogue_init("#100106","#18935");
		ScriptShadows.dialogue_add_question("#111","Demon");
	}

	public static void Demon()
	{
        ScriptShadows.follow_actor("ch5_aknush");
		ScriptShadows.dialogue_init("#100106","#18936");
        ScriptShadows.dialogue_add_question("#111", "End");
        Script.actor.playCustomIdleAnimation("ch5_aknush", 0);
        Script.fx.spawnFXOnActor("fx_spawner_summoning_hellgate", "ch5_aknush_demon_boss", "summon_hellgate_fx", false);
    }

    public static void End()
    {
		Script.dialogue.endDialogue(false);
        Script.camera.cameraTransition("hell_gate", 1, 2.5f, 1, 0.001f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        Script.fx.spawnFXOnActor("hell_gate_spawn_fx_spawner", "hell_gate", false);
        Script.actor.enableActor(true, "hell_gate");

        MusicPlayer.Play("bossfight_aknush");

        Script.actor.fadeIn("hell_gate", 1);
        // If each delay counts from its call, the gate fades in at 0 s, HellGateAnim runs at 1 s,
        // FadeInDemon at 2 s, HellGateFadeOut at 3 s, HellGateDisable at 4 s and EnableDemon at
        // 4.5 s, so the demon is visible for 2.5 s before it turns hostile.
        Script.CallWithDelay(4.5f, EnableDemon);
        Script.CallWithDelay(1f, HellGateAnim);
    }

    public static void HellGateAnim()
    {
        Script.actor.setTrigger("hell_gate", "activate");
        Script.fx.spawnFXOnActor("hell_gate_activate_fx_spawner", "hell_gate", "hell_gate_activate_fx", false);
        // These delays count from HellGateAnim, so the demon appears one second before the gate
        // starts fading out.
        Script.CallWithDelay(2f, HellGateFadeOut);
        Script.CallWithDelay(1f, FadeInDemon);
    }

    public static void FadeInDemon()
    {
        Script.fx.spawnFXOnActor("fx_spawner_demon_appears", "ch5_aknush_demon_boss", "demon_appears_fx", false);
        Script.actor.enableActor(true, "ch5_aknush_demon_boss");
        // The demon is enabled as non-hostile while it fades in during the gate sequence;
        // EnableDemon turns it hostile later.
        Script.actor.makeHostile("ch5_aknush_demon_boss", false);
        Script.actor.fadeIn("ch5_aknush_demon_boss", 1);
    }

    public static void HellGateFadeOut()
    {
        Script.actor.fadeOut("hell_gate", 1);
        Script.CallWithDelay(1f, HellGateDisable);
    }

    public static void HellGateDisable()
    {
        Script.actor.enableActor(false, "hell_gate");
    }

    public static void EnableDemon()
    {
        Script.actor.makeHostile("ch5_aknush_demon_boss", true);
        Script.actor.makeHostile("ch5_aknush", true);
        Script.actor.setNavMeshObstacleEnabled("ic_bf_obstacle_01", true);
        Script.actor.setNavMeshObstacleEnabled("ic_bf_obstacle_02", true);
        // State 3 follows state 2 set by dialogue_find_aknush and comes before 6 or 7, set when
        // dialogue_aknush_dead ends.
        Script.quest.setQuestState("side5_105", 3);
        // The as cast gives null when the actor is not an AIController; then only the skill set
        // change is skipped, and both attack orders still run.
        AIController aiController = Script.actor.getActor("ch5_aknush") as AIController;
        if (aiController)
        {
            aiController.ChangeSkillSet(RPGActor.SkillSet.Set1);
        }

        Script.actor.attackPlayer("ch5_aknush");
        Script.actor.attackPlayer("ch5_aknush_demon_boss");
    }
}
