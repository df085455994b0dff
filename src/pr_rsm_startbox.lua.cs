using UnityEngine;
using System.Collections;

/// <summary>
/// Starts the prologue when carissa enters while main0_1 is 1. It locks input and controls, turns
/// pr_krenze and the player toward each other, and lights the aura. Start02 runs 1.2 seconds later:
/// it grants experience, heals, gives starting gear, sets currentchapter to 0 and turns off world
/// switching. Cutscene14 follows 0.2 seconds later, restores controls and opens
/// dialogue_krenzecarissa_start.
/// </summary>
public class pr_rsm_startbox : Trigger {

    private IEnumerator waitRoutine(float seconds)
    {
        yield return new WaitForSeconds(seconds);
    }

	public void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("player") && ScriptShadows.is_player("carissa") && Script.quest.getQuestState("main0_1") == 1)
		{
			// Setting main0_1 to 0 makes the "== 1" test fail on any later entry. The dialogue's
			// End step later sets it to 2.
			Script.quest.setQuestState("main0_1",0);
            Game.player.SetIgnoreInput(true);
            ScriptShadows.disable_cutscene_skip();
            ScriptShadows.disable_controls();
            ScriptShadows.disable_cutscene_skip();
            ScriptShadows.look_at_player("pr_krenze");
            ScriptShadows.player_look_at("pr_krenze");
            ScriptShadows.start_particle("OUTLAW_JozkovaAura");
            ScriptShadows.wait(1.2f, "pr_rsm_startbox", "Start02");
        }
	}
    public static void Start02()
    {
        ScriptShadows.add_exp(2298640);
        Script.actor.healPlayer();
        ScriptShadows.add_item("heavy_armor_11_prol", string.Empty, null, true);
        ScriptShadows.add_item("heavy_boots_11", string.Empty, null, true);
        ScriptShadows.add_item("heavy_gloves_11_prol", string.Empty, null, true);
        ScriptShadows.add_item("shield_02_prol", string.Empty, null, true);
        ScriptShadows.add_item("light_blade_31", string.Empty, null, true);

        Script.quest.setQuestHelperState("currentchapter", 0);

        // World switching stays off until pr_rsm_quest13.Bark02 runs or the player leaves the
        // bridge checkbox.
        ScriptShadows.enable_dreamswitch(false);
        ScriptShadows.look_at_player("ch1_st_krenze");
        ScriptShadows.player_look_at("ch1_st_krenze");
        ScriptShadows.wait(0.2f, "pr_rsm_startbox", "Cutscene14");
    }
    public static void Cutscene14()
    {
        // Controls return just as the dialogue starts, and the dialogue's steps then drive the
        // scene.
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.start_dialogue("dialogue_krenzecarissa_start.lua", true);
    }
	
}
