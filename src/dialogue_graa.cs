/*
 * Runs a scripted conversation with werewolf_graa that ends in a boss fight. Each step is a static
 * method: Start hands off to GraaIntro_01, and GraaIntro_01 hands off to GraaIntro_02, through
 * ScriptShadows.wait. Every later step shows one line with dialogue_init and names the next step
 * by its method name in dialogue_add_question. GraaIntro_02 splits on whether Kalig is an enabled
 * player, and the Kalig branch later offers a choice between the Ring and Vengeace paths. All
 * three endings, End, EndRing and EndVengeance, close the dialogue and then call StartBossfight.
 */
using UnityEngine;

public class dialogue_graa
{
	public static void Start()
	{
		// Controls, cutscene skip and saving are turned off while the scene is set up;
		// GraaIntro_02 turns controls and skip back on, but this class never calls enable_save.
		Script.cutscene.isCutscene = true;
		Script.dialogue.hideDialogue();
		Script.actor.stopPlayer();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.disable_save();
		// Without Kalig, nemek_enemy is removed; only the Kalig branch has steps that follow
		// nemek_enemy.
		if (!ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.destroy_enemy("nemek_enemy");
		}
		// Steps are found by class and method name strings, so renaming a step method breaks every
		// string that points to it, including the spelling Vengeace.
		ScriptShadows.wait(0f, "dialogue_graa", "GraaIntro_01");
	}
	
	public static void GraaIntro_01()
	{
		ScriptShadows.look_at_player("werewolf_graa");
		ScriptShadows.player_look_at("werewolf_graa");
		ScriptShadows.wait(0f, "dialogue_graa", "GraaIntro_02");
	}
	
	public static void GraaIntro_02()
	{
		Script.cutscene.isCutscene = false;
		ScriptShadows.show_dialogue();
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.look_at_player("werewolf_graa");
		ScriptShadows.player_look_at("werewolf_graa");
		// Each step pairs a follow call with dialogue_init, and the first dialogue_init argument
		// changes together with the followed actor, for example #100081 with werewolf_graa and
		// #100041 with nemek_enemy.
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100027", "#11505");
			ScriptShadows.dialogue_add_question("#111", "KaligIntro_01");
			// The Kalig branch finishes main1_5A with value 6 and grants 5000 experience as soon
			// as it is entered, before any line is answered.
			Script.quest.setQuestFinished("main1_5A", 6);
			ScriptShadows.add_exp(5000uL);
		}
		else
		{
			ScriptShadows.follow_actor("werewolf_graa");
			ScriptShadows.dialogue_init("#100081", "#11571");
			ScriptShadows.dialogue_add_question("#111", "GraaIntro_03");
		}
	}
	
	public static void GraaIntro_03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#10977");
		ScriptShadows.dialogue_add_question("#111", "GraaIntro_04");
	}
	
	public static void GraaIntro_04()
	{
		ScriptShadows.follow_actor("werewolf_graa");
		ScriptShadows.dialogue_init("#100081", "#11572");
		ScriptShadows.dialogue_add_question("#111", "GraaIntro_05");
	}
	
	public static void GraaIntro_05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#10978");
		ScriptShadows.dialogue_add_question("#111", "End");
		// Both branches set ch3demon and ch3demonhidden to 2 before the fight, here and in
		// KaligIntro_03.
		Script.quest.setQuestHelperState("ch3demon", 2);
		Script.quest.setQuestHelperState("ch3demonhidden", 2);
	}
	
	public static void KaligIntro_01()
	{
		ScriptShadows.follow_actor("werewolf_graa");
		ScriptShadows.dialogue_init("#100081", "#11506");
		ScriptShadows.dialogue_add_question("#111", "KaligIntro_02");
	}
	
	public static void KaligIntro_02()
	{
		ScriptShadows.follow_actor("nemek_enemy");
		ScriptShadows.dialogue_init("#100041", "#11507");
		ScriptShadows.dialogue_add_question("#111", "KaligIntro_03");
	}
	
	public static void KaligIntro_03()
	{
		ScriptShadows.follow_actor("werewolf_graa");
		ScriptShadows.dialogue_init("#100081", "#11508");
		ScriptShadows.dialogue_add_question("#111", "KaligIntro_04");
		Script.quest.setQuestHelperState("ch3demon", 2);
		Script.quest.setQuestHelperState("ch3demonhidden", 2);
	}
	
	public static void KaligIntro_04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#11509");
		ScriptShadows.dialogue_add_question("#111", "KaligIntro_05");
	}
	
	public static void KaligIntro_05()
	{
		ScriptShadows.follow_actor("nemek_enemy");
		ScriptShadows.dialogue_init("#100041", "#11510");
		// This is the only real choice: #11573 leads to Ring_01 and #11574 to Vengeace_01. Every
		// other step offers the single #111 answer.
		ScriptShadows.dialogue_add_question("#11573", "Ring_01");
		ScriptShadows.dialogue_add_question("#11574", "Vengeace_01");
	}
	
	public static void Ring_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#11511");
		ScriptShadows.dialogue_add_question("#111", "Ring_02");
	}
	
	public static void Ring_02()
	{
		ScriptShadows.follow_actor("nemek_enemy");
		ScriptShadows.dialogue_init("#100041", "#11512");
		ScriptShadows.dialogue_add_question("#111", "Ring_03");
	}
	
	public static void Ring_03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#11513");
		ScriptShadows.dialogue_add_question("#111", "Ring_04");
	}
	
	public static void Ring_04()
	{
		ScriptShadows.follow_actor("werewolf_graa");
		ScriptShadows.dialogue_init("#100081", "#11514");
		ScriptShadows.dialogue_add_question("#111", "EndRing");
		// On the mercy path, karma mercy rises and ch3sparenemek is set to 2. EndRing then records
		// main3_10A state 2.
		Script.karma.increaseMercy();
		Script.quest.setQuestHelperState("ch3sparenemek", 2);
	}
	
	public static void Vengeace_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#11515");
		ScriptShadows.dialogue_add_question("#111", "Vengeace_02");
	}
	
	public static void Vengeace_02()
	{
		ScriptShadows.follow_actor("nemek_enemy");
		ScriptShadows.dialogue_init("#100041", "#11516");
		ScriptShadows.dialogue_add_question("#111", "Vengeace_03");
	}
	
	public static void Vengeace_03()
	{
		ScriptShadows.follow_actor("werewolf_graa");
		ScriptShadows.dialogue_init("#100081", "#11517");
		ScriptShadows.dialogue_add_question("#111", "EndVengeance");
		// On the cruelty path, EndVengeance records main3_10A state 3, and ch3sparenemek is not
		// set.
		Script.karma.increaseCruelty();
	}
	
	public static void End()
	{
		// The non-Kalig ending leaves main3_10A unchanged.
		Script.dialogue.endDialogue(true);
		StartBossfight();
	}
	
	public static void EndRing()
	{
		Script.dialogue.endDialogue(true);
		Script.quest.setQuestState("main3_10A", 2);
		StartBossfight();
	}
	
	public static void EndVengeance()
	{
		Script.dialogue.endDialogue(true);
		Script.quest.setQuestState("main3_10A", 3);
		StartBossfight();
	}
	
	/// <summary>
	/// This is the shared tail of all three endings, and each caller ends the dialogue before
	/// calling it. Both werewolf_graa and werewolf_graa_dream are made hostile, and the hidden
	/// travel point is made non-interactable.
	/// </summary>
	private static void StartBossfight()
	{
		Script.obj.makeInteractable("ch3_hfb_travelpoint_hidden", false);
		Script.quest.setQuestState("main3_9", 5);
		Script.actor.makeHostile("werewolf_graa", true);
		Script.actor.makeHostile("werewolf_graa_dream", true);
		MusicPlayer.Play("bossfight_madhowler");
	}
}
