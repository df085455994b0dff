/*
 * Drives the end of the Carissa boss fight. Each step is scheduled through ScriptShadows.wait,
 * which is given this class name and the next method's name as strings, so renaming a static step
 * breaks the chain. OnDeath goes straight to BossFightStairsTimer after 1.7 seconds.
 * ZombieBossDeath takes a longer path into it, waiting 1.2, 2 and 4 seconds between steps. Both
 * paths reach Dialog 1.5 seconds after BossFightStairsTimer.
 */
using UnityEngine;

public class carissa_devourer_fep : ActorScript
{
	public override void OnDeath()
	{
		Script.fx.spawnFX("sfx_carissa_demon_death", "sfx_carissa_demon_death", false);
		ScriptShadows.wait(1.7f, "carissa_devourer_fep", "BossFightStairsTimer");
	}
	
	public static void OnPickUp()
	{
		
	}
	
	public static void ZombieBossDeath()
	{
		Script.camera.cameraTransition("ch4_fep_soulbox", 0.7f, 6, 0.5f, 1, true, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		ScriptShadows.teleport_player("ch4_fep_carissaspawn_box");
		ScriptShadows.player_look_at("ch4_fep_soulbox");
		ScriptShadows.wait(1.2f, "carissa_devourer_fep", "ZombieBossSummonNPC");
	}
	
	public static void ZombieBossSummonNPC()
	{
		ScriptShadows.remove_obstacle("ch4_fep_carissabossfight_kolizia");
		ScriptShadows.wait(2, "carissa_devourer_fep", "ZombieBossSummonNPC2");
	}
	
	public static void ZombieBossSummonNPC2()
	{
		ScriptShadows.enable_player("carissa", false);
        ScriptShadows.heal_player("carissa");
        ScriptShadows.wait(4, "carissa_devourer_fep", "BossFightStairsTimer");
	}
	
	public static void BossFightStairsTimer()
	{
		Script.quest.setQuestFinished("main4_1", 4);
        MusicPlayer.Play("common");
        Script.fx.enableFX(false, "ch4_fep_carissa_barrier");
        ScriptShadows.remove_obstacle("ch4_fep_carissabossfight_kolizia");
		ScriptShadows.enable_cutscene_skip();
        ScriptShadows.enable_save();
		Game.canSwitchWorlds = true;
		ScriptShadows.switch_to_player("carissa", false);
		ScriptShadows.disable_controls();
		ScriptShadows.wait(1.5f, "carissa_devourer_fep", "Dialog");
	}
	
	public static void Dialog()
	{
		ScriptShadows.enable_controls();
		ScriptShadows.start_dialogue("dialogue_fallen_barkbox", true);
	}

	public override void OnInteract() { }

	public override void OnHit(float damage)
	{
		// This reads the health of the actor named devourer_carissa. Moving the helper state from
		// 1 to 2 makes the switch dialogue start only once, on the first hit that finds that
		// health under 20%.
		if (Script.actor.getActorHealthPercentage("devourer_carissa") < 0.2f && Script.quest.getQuestHelperState("ch4_carissafightswitch") == 1)
		{
			Script.quest.setQuestHelperState("ch4_carissafightswitch", 2);
			ScriptShadows.start_dialogue("dialogue_fallen_fightswitch", true);
		}
	}
}
