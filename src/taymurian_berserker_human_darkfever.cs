/*
 * Death handler for the darkfever fighter in the conclave fight. A death that finds the shared
 * counter ch3_conclavefight_counter at 5 ends the battle; any earlier death adds one. Every death
 * stops the support spawner and plays the sub-boss bark. The ending is a timed chain called by
 * name through ScriptShadows.wait: fade, forced return to the real world, teleport, krek's
 * appearance and dialogue.
 */
using UnityEngine;

public class taymurian_berserker_human_darkfever : ActorScript
{
	
	public override void OnDeath()
	{
		if (Script.quest.getQuestHelperState ("ch3_conclavefight_counter") == 5)
		{
			Script.quest.setQuestFinished("main3_8", 11);
			ScriptShadows.add_exp(10000);
            // The ending is scheduled before the boss-death FX spawns on the player; controls are
            // locked only when EndBattle01 runs, 2 s later.
            ScriptShadows.wait(2f, "taymurian_berserker_human_darkfever", "EndBattle01");
			Script.fx.spawnFXOnActor("fx_boss_dead_spawner", Game.player, false);
		}
		else
		{
			int temp01 = Script.quest.getQuestHelperState ("ch3_conclavefight_counter");
			temp01 = temp01 + 1;
			Script.quest.setQuestHelperState("ch3_conclavefight_counter", temp01);
		}
		
		// Runs in both branches, so the shade support spawner stops on any darkfever death.
		Script.actor.spawner.getSpawner("taymurian_shade_support_spawner").alive = false;
        ScriptShadows.bark(PlayerController.BarkType.BARK_SUBBOSS_DEAD);
    }
    /// <summary>
    /// Schedules two steps: Switch at 1.2 s runs during the fade, before EndBattle02 at 2.5 s.
    /// </summary>
    public static void EndBattle01()
    {
        ScriptShadows.fade_in(0f, 1f);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        ScriptShadows.wait(2.5f, "taymurian_berserker_human_darkfever", "EndBattle02");
        ScriptShadows.wait(1.2f, "taymurian_berserker_human_darkfever", "Switch");
    }
    /// <summary>
    /// Lifts the arena barriers and places the player under the fade. Krek is enabled later, in
    /// EndBattle02Tel, 2 s after the fade back.
    /// </summary>
    public static void EndBattle02()
    {
    	ScriptShadows.follow_player();
		Script.playHelperAnimation("bf_stairs", "slideout");
		ScriptShadows.teleport_player("ch3_con_bossfightend_helper_player");
    	
    	ScriptShadows.player_look_at("ch3_dur_krek");
    	Script.enableHelper("kamen01", false);
    	Script.enableHelper("kamen02", false);
    	ScriptShadows.remove_obstacle("ch3_con_bossfight_kolizia");
    	ScriptShadows.fade_out(0f, 1f);
    	ScriptShadows.wait(2f, "taymurian_berserker_human_darkfever", "EndBattle02Tel");
    }
    /// <summary>
    /// Switches control back to zaar_meta only if the game is still in the dream world.
    /// </summary>
    public static void Switch()
    {
    	if(Game.isDreamworld)
    	{
    		ScriptShadows.switch_to_player("zaar_meta", false);
		}
    }
    /// <summary>
    /// Shows krek with a 1 s fade-in and a teleport FX, and switches the music to "common", 2 s
    /// before the dialogue.
    /// </summary>
    public static void EndBattle02Tel()
    {
    	ScriptShadows.enable_actor("ch3_dur_krek");
    	ScriptShadows.look_at_player("ch3_dur_krek");
		Script.actor.fadeIn("ch3_dur_krek", 1.0f);
		MusicPlayer.Play("common");
		Script.fx.spawnFXOnActor("fx_krek_teleport_spawner", "ch3_dur_krek", false);
		ScriptShadows.wait(2f, "taymurian_berserker_human_darkfever", "EndBattle03");
    }
    /// <summary>
    /// Unlocks controls, advances side_chant_3_103 from 2 to 3 or 5 to 6, marks ch3_conclavekrek,
    /// re-enables saving, and opens the krek dialogue.
    /// </summary>
    public static void EndBattle03()
    {
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        Script.dialogue.endDialogue(true);

        if (Script.quest.getQuestState("side_chant_3_103") == 2)
        {
            Script.quest.setQuestStateNoMessage("side_chant_3_103", 3);
        }
        else if (Script.quest.getQuestState("side_chant_3_103") == 5)
        {
            Script.quest.setQuestStateNoMessage("side_chant_3_103", 6);
        }
        Script.quest.setQuestHelperState("ch3_conclavekrek", 2);
        ScriptShadows.enable_save();
        ScriptShadows.start_dialogue("dialogue_krek_conclave_start", true);
    }
	
	public override void OnInteract()
	{
		
	}	
	
	public override void OnHit(float damage)
	{
	}

}
