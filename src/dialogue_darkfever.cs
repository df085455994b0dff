/*
 * Runs a branching conversation with the berserker actor that ends either in a boss fight or in a
 * peaceful resolution followed by a scripted transition. Each step method sets the camera target,
 * shows one line through dialogue_init and registers options whose second argument names the next
 * step. Some steps also write quest helper states. MainChoice is the hub: it reads those states to
 * decide which topics to offer, and the topic chains that return to it set states that remove or
 * unlock options. End starts the fight through the FightStart coroutine, while EndPostBattle runs
 * a timed chain of wait calls that fades, rearranges actors and hands over to another dialogue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// All members are static and the class holds no fields, so the only progress that outlasts a step
/// is what the steps write into quest and helper states.
/// </summary>
public class dialogue_darkfever
{
	/// <summary>
	/// Defers the first step by 0.1 seconds through ScriptShadows.wait, which takes this class name
	/// and a method name as strings. Like every step link in this class, those strings are not
	/// checked by the compiler, so renaming a method means updating each string that names it.
	/// </summary>
	public static void Start()
    {
		ScriptShadows.wait(0.1f, "dialogue_darkfever", "DarkfeverIntro_01");
    }

    /// <summary>
    /// Turns the player and the berserker toward each other, then turns the player toward the
    /// bossfight helper before the first line is shown.
    /// </summary>
    public static void DarkfeverIntro_01()
    {
        ScriptShadows.player_look_at("taymurian_berserker_human_darkfever");
        ScriptShadows.look_at_player("taymurian_berserker_human_darkfever");
        ScriptShadows.player_look_at("ch3_con_bossfight_helper_darkfever");
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1100");
		ScriptShadows.dialogue_add_question("#111", "DarkfeverIntro_02");
	}
	
	    /// <summary>
	    /// The intro runs straight from DarkfeverIntro_01 to DarkfeverIntro_06 with a single
	    /// continue option on each step. Throughout this class, steps that call follow_player pass
	    /// #100049 as dialogue_init's first argument, and steps that follow the berserker pass
	    /// #100088.
	    /// </summary>
	    public static void DarkfeverIntro_02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1101");
		ScriptShadows.dialogue_add_question("#111", "DarkfeverIntro_03");
	}
	
	    public static void DarkfeverIntro_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1102");
		ScriptShadows.dialogue_add_question("#111", "DarkfeverIntro_04");
	}
	
	    public static void DarkfeverIntro_04()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1103");
		ScriptShadows.dialogue_add_question("#111", "DarkfeverIntro_05");
	}
	
	    public static void DarkfeverIntro_05()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1104");
		ScriptShadows.dialogue_add_question("#111", "DarkfeverIntro_06");
	}
	
	    public static void DarkfeverIntro_06()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1105");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
	}
	
	    /// <summary>
	    /// Hub of the conversation, reached from DarkfeverIntro_06 and from the Human, Voice and
	    /// Cure56 chains. It adds options according to the helper and quest states at the moment it
	    /// runs, so which topics appear depends only on those states. If none of the conditions
	    /// below holds, it adds no option at all.
	    /// </summary>
	    public static void MainChoice()
    {
		ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.player_look_at("taymurian_berserker_human_darkfever");
        ScriptShadows.look_at_player("taymurian_berserker_human_darkfever");
        ScriptShadows.player_look_at("ch3_con_bossfight_helper_darkfever");
		// r picks one of three opening lines. The three checks are separate ifs, so r equal to 1,
		// 2 or 3 selects the #1106, #1107 or #1108 line respectively.
		int r = ScriptShadows.random(1, 3);

		if (r == 1)
		    ScriptShadows.dialogue_init("#100088", "#1106");
		if (r == 2)
			ScriptShadows.dialogue_init("#100088", "#1107");
		if (r == 3)
			ScriptShadows.dialogue_init("#100088", "#1108");

		// The Trial topic needs ch3_darkfever_trial at 1 and ch3sankr at 1. Once Voice54_07 sets
		// ch3sankr to 2, this option stops appearing even while the trial state is still 1.
		if (Script.quest.getQuestHelperState("ch3_darkfever_trial") == 1 && Script.quest.getQuestHelperState("ch3sankr") == 1)
             ScriptShadows.dialogue_add_question("#1109", "Trial52_01");
         // Human and Voice each need their own helper at 1. Their closing steps set it to 2, so
         // each topic can be heard once and then drops out of the menu.
         if (Script.quest.getQuestHelperState("ch3_darkfever_human") == 1)
             ScriptShadows.dialogue_add_question("#1110", "Human53_01");
         if (Script.quest.getQuestHelperState("ch3_darkfever_voice") == 1)
             ScriptShadows.dialogue_add_question("#1111", "Voice54_01");
         // The Cure topic needs ch3trappedhuman at 2, which Human53_05 sets, and side_moon_3_104
         // above 1. The inner check then picks the variant: with the quest state at 4 the option
         // leads to Cure55_01, at 6 or more to Cure56_01, and at 1 or less no Cure option is
         // added.
         if ((Script.quest.getQuestHelperState("ch3trappedhuman")) == 2 && Script.quest.getQuestState("side_moon_3_104") > 1)
         {
             if (Script.quest.getQuestState("side_moon_3_104") >= 6)
                ScriptShadows.dialogue_add_question("#1112", "Cure56_01");
             else
                ScriptShadows.dialogue_add_question("#1112", "Cure55_01");
         }
         
         // Surrender needs ch3_darkfever_surrender at 1 and ch3sankr at 2, so it can appear only
         // after the Voice chain. With ch3curehuman at 2, set by Cure56_04, it leads to the long
         // Surrender58 chain that ends in a choice; otherwise it leads to the short Surrender57
         // chain that goes to the fight.
         if (Script.quest.getQuestHelperState("ch3_darkfever_surrender") == 1 && Script.quest.getQuestHelperState("ch3sankr") == 2)
         {
             if (Script.quest.getQuestHelperState("ch3curehuman") == 2)
                 ScriptShadows.dialogue_add_question("#1113", "Surrender58_01");
             else
                 ScriptShadows.dialogue_add_question("#1113", "Surrender57_01");
         }
	}
	
	    public static void Trial52_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1114");
		ScriptShadows.dialogue_add_question("#111", "Trial52_02");
	}
	
	    public static void Trial52_02()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1115");
		ScriptShadows.dialogue_add_question("#111", "Trial52_03");
	}
	
	    public static void Trial52_03()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1116");
		ScriptShadows.dialogue_add_question("#111", "End");
        // Marks the trial topic as done. The only option goes to End, which starts the fight, so
        // this chain does not return to MainChoice.
        Script.quest.setQuestHelperState("ch3_darkfever_trial", 2);
	}
	
	public static void Human53_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1117");
		ScriptShadows.dialogue_add_question("#111", "Human53_02");
	}
	
	    public static void Human53_02()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1118");
		ScriptShadows.dialogue_add_question("#111", "Human53_03");
	}
	
	    public static void Human53_03()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1119");
		ScriptShadows.dialogue_add_question("#111", "Human53_04");
	}
	
	    public static void Human53_04()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1120");
		ScriptShadows.dialogue_add_question("#111", "Human53_05");
	}
	
	    public static void Human53_05()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1121");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
        // Setting ch3trappedhuman to 2 opens the Cure topic in MainChoice, and setting
        // ch3_darkfever_human to 2 removes this topic. The option registered above returns to
        // MainChoice, which then reflects both changes.
        Script.quest.setQuestHelperState("ch3trappedhuman", 2);
        Script.quest.setQuestHelperState("ch3_darkfever_human", 2);
	}
	
	public static void Voice54_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1122");
		ScriptShadows.dialogue_add_question("#111", "Voice54_02");
	}
	
	    public static void Voice54_02()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1123");
		ScriptShadows.dialogue_add_question("#111", "Voice54_03");
	}
	
	    public static void Voice54_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1124");
		ScriptShadows.dialogue_add_question("#111", "Voice54_04");
	}
	
	    public static void Voice54_04()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1125");
		ScriptShadows.dialogue_add_question("#111", "Voice54_05");
	}
	
	    public static void Voice54_05()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1126");
		ScriptShadows.dialogue_add_question("#111", "Voice54_06");
	}
	
	    public static void Voice54_06()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1127");
		ScriptShadows.dialogue_add_question("#111", "Voice54_07");
	}
	
	    public static void Voice54_07()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1128");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
        // Moving ch3sankr from 1 to 2 swaps the menu: the Trial topic is hidden and the Surrender
        // topic becomes eligible. ch3_darkfever_voice at 2 hides this topic.
        Script.quest.setQuestHelperState("ch3sankr", 2);
        Script.quest.setQuestHelperState("ch3_darkfever_voice", 2);
	}
	
	    public static void Cure55_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1129");
		ScriptShadows.dialogue_add_question("#111", "Cure55_02");
	}
	
	    public static void Cure55_02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1130");
		ScriptShadows.dialogue_add_question("#111", "Cure55_03");
	}
	
	    public static void Cure55_03()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1131");
		ScriptShadows.dialogue_add_question("#111", "Cure55_04");
	}
	
	    public static void Cure55_04()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1132");
		// This variant writes no state and goes to End, so taking it starts the fight.
		ScriptShadows.dialogue_add_question("#111", "End");
	}
	
	
	    public static void Cure56_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1133");
		ScriptShadows.dialogue_add_question("#111", "Cure56_02");
	}
	
	    public static void Cure56_02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1134");
		ScriptShadows.dialogue_add_question("#111", "Cure56_03");
	}
	
	    public static void Cure56_03()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1135");
		ScriptShadows.dialogue_add_question("#111", "Cure56_04");
	}
	
	    public static void Cure56_04()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1136");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
        // ch3curehuman at 2 makes MainChoice route the Surrender option to Surrender58_01 instead
        // of Surrender57_01.
        Script.quest.setQuestHelperState("ch3curehuman", 2);
	}
	
	    public static void Surrender57_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1137");
		ScriptShadows.dialogue_add_question("#111", "Surrender57_02");
	}
	
	    public static void Surrender57_02()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1138");
		ScriptShadows.dialogue_add_question("#111", "Surrender57_03");
	}
	
	    public static void Surrender57_03()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1139");
		ScriptShadows.dialogue_add_question("#111", "End");
        // Sets the surrender helper to 2; the only option goes to End and the fight.
        Script.quest.setQuestHelperState("ch3_darkfever_surrender", 2);
	}
	
	    public static void Surrender58_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1140");
		ScriptShadows.dialogue_add_question("#111", "Surrender58_02");
	}
	
	    public static void Surrender58_02()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1141");
		ScriptShadows.dialogue_add_question("#111", "Surrender58_03");
	}
	
	    public static void Surrender58_03()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1142");
		ScriptShadows.dialogue_add_question("#111", "Surrender58_04");
	}
	
	    public static void Surrender58_04()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1143");
		ScriptShadows.dialogue_add_question("#111", "Surrender58_05");
	}
	
	    public static void Surrender58_05()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1144");
		ScriptShadows.dialogue_add_question("#111", "Surrender58_06");
	}
	
	    public static void Surrender58_06()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1145");
		ScriptShadows.dialogue_add_question("#111", "Surrender58_07");
	}
	
	    public static void Surrender58_07()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1146");
		ScriptShadows.dialogue_add_question("#111", "Surrender58_08");
	}
	
	    public static void Surrender58_08()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1147");
		// The conversation forks here: Trial59_01 leads on to the fight, while Victim510_01 ends
		// it without one. The surrender helper is written before either option is picked, so both
		// branches see it at 2.
		ScriptShadows.dialogue_add_question("#1148", "Trial59_01");
        ScriptShadows.dialogue_add_question("#1149", "Victim510_01");
        Script.quest.setQuestHelperState("ch3_darkfever_surrender", 2);
	}
	
	    public static void Trial59_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1150");
		ScriptShadows.dialogue_add_question("#111", "Trial59_02");
        // Cruelty is raised as soon as this first step of the trial branch is shown, before its
        // later lines.
        Script.karma.increaseCruelty();
	}
	
	    public static void Trial59_02()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1151");
		ScriptShadows.dialogue_add_question("#111", "Trial59_03");
	}
	
	    public static void Trial59_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1152");
		ScriptShadows.dialogue_add_question("#111", "End");
	}
	
	    public static void Victim510_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1153");
		ScriptShadows.dialogue_add_question("#111", "Victim510_02");
	}
	
	    public static void Victim510_02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1154");
		ScriptShadows.dialogue_add_question("#111", "Victim510_03");
	}
	
	    public static void Victim510_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1155");
		ScriptShadows.dialogue_add_question("#111", "Victim510_04");
	}
	
	    public static void Victim510_04()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1156");
		ScriptShadows.dialogue_add_question("#111", "Victim510_05");
	}
	
	    public static void Victim510_05()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1157");
		ScriptShadows.dialogue_add_question("#111", "Victim510_06");
	}
	
	    public static void Victim510_06()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1158");
		ScriptShadows.dialogue_add_question("#111", "Victim510_07");
	}
	
	    public static void Victim510_07()
    {
        ScriptShadows.follow_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.dialogue_init("#100088", "#1159");
		// The peaceful ending: its option goes to EndPostBattle rather than End, so FightStart
		// does not run on this path. As soon as this line is shown, the step raises mercy, sets
		// ch3werewolfmercy, sends a VETERANS_DAY event with an Add operation, finishes main3_8 at
		// state 11 and grants 25000 experience.
		ScriptShadows.dialogue_add_question("#111", "EndPostBattle");
        Script.quest.setQuestHelperState("ch3werewolfmercy", 2);
        Script.karma.increaseMercy();
        ShadowNetwork.SendEvent(ShadowNetwork.EventType.VETERANS_DAY, NetworkManager.EventValueOp.Add);
        Script.quest.setQuestFinished("main3_8", 11);
        ScriptShadows.add_exp(25000);
	}
	
	/// <summary>
	/// Shared exit for every branch in this class that leads to combat. It closes the dialogue,
	/// switches the music, turns the two berserkers toward the player, plays slidein on bf_stairs
	/// and sets main3_8 active at state 10, then hands the timing over to FightStart through
	/// Game.DoCoroutine.
	/// </summary>
	public static void End()
	{
		Script.dialogue.endDialogue(true);
        MusicPlayer.Play("bossfight_darkfever");
        Script.actor.actorLookatPlayer("taymurian_berserker_human_03");
        Script.actor.actorLookatPlayer("taymurian_berserker_human_04");
        Script.playHelperAnimation("bf_stairs", "slidein");
        Script.quest.setQuestState("main3_8", 10);
        Script.quest.setQuestActive("main3_8", true);
        Game.DoCoroutine(FightStart());
	}
	
    /// <summary>
    /// Spreads the fight opening over several frames. Controls are off for 0.5 seconds, plus any
    /// dreamworld time, plus 0.8 seconds. World switching stays off for a further 0.8 seconds after
    /// controls return.
    /// </summary>
    public static IEnumerator FightStart()
    {
        ScriptShadows.disable_controls();

		yield return new WaitForSeconds(0.5f);
        
		// Polls once per frame until Game.isDreamworld is false, so the hostile switch below does
		// not happen in the dreamworld. If the player is not in the dreamworld, the condition
		// fails at once and no frame is spent here.
		while (Game.isDreamworld)
        {
            yield return null;
        } //Vejdemes po konci sna stretku.

        // From here to the end of the coroutine, the player cannot switch worlds while the spawner
        // activates and both jump attacks are cast at the player.
        Game.canSwitchWorlds = false;
        Script.actor.spawner.getSpawner("taymurian_shade_support_spawner").alive = true;
        Script.actor.makeHostile("taymurian_berserker_human_03", true);
        Script.actor.makeHostile("taymurian_berserker_human_04", true);
        Script.actor.cast("taymurian_berserker_human_03", "berserker_human_jump_attack", Game.player.gameObject);
        Script.actor.cast("taymurian_berserker_human_04", "berserker_human_jump_attack", Game.player.gameObject);
        yield return new WaitForSeconds(0.8f);
		ScriptShadows.enable_controls();
		yield return new WaitForSeconds(0.8f);
        Game.canSwitchWorlds = true;
    }
    
    /// <summary>
    /// Starts the peaceful transition as a chain of wait calls: EndPostBattle02 runs after 2
    /// seconds, EndPostBattle02Tel after 2 more and EndPostBattle03 after 2 more. Controls and
    /// cutscene skipping are disabled here and turned back on only in EndPostBattle03, so the whole
    /// sequence of about 6 seconds runs without player control.
    /// </summary>
    public static void EndPostBattle()
    {
        Script.dialogue.hideDialogue();
        ScriptShadows.fade_in(0.0f, 1.0f);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        ScriptShadows.wait(2.0f, "dialogue_darkfever", "EndPostBattle02");
    }

    /// <summary>
    /// All actor, helper, collision and position changes in this step are made between the fade_in
    /// in EndPostBattle and the fade_out called at the end of this step.
    /// </summary>
    public static void EndPostBattle02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.disable_actor("taymurian_darkfever");
        ScriptShadows.disable_actor("taymurian_berserker_01");
        ScriptShadows.disable_actor("taymurian_berserker_02");
        ScriptShadows.disable_actor("taymurian_berserker_03");
        ScriptShadows.disable_actor("taymurian_berserker_04");
        ScriptShadows.disable_actor("taymurian_berserker_human_darkfever");
        ScriptShadows.disable_actor("taymurian_berserker_human_01");
        ScriptShadows.disable_actor("taymurian_berserker_human_02");
        ScriptShadows.disable_actor("taymurian_berserker_human_03");
        ScriptShadows.disable_actor("taymurian_berserker_human_04");
        ScriptShadows.teleport_player("ch3_con_bossfightend_helper_player");
        Script.quest.setQuestHelperState("ch3_conclavekrek", 2);
        Script.enableHelper("kamen01", false);
        Script.enableHelper("kamen02", false);
        ScriptShadows.remove_obstacle("ch3_con_bossfight_kolizia");
        ScriptShadows.player_look_at("ch3_dur_krek");
        ScriptShadows.fade_out(0.0f, 1.0f);
        ScriptShadows.wait(2.0f, "dialogue_darkfever", "EndPostBattle02Tel");
    }

    /// <summary>
    /// ch3_dur_krek is enabled and faded in over 1 second with a teleport effect, facing the
    /// player, who was turned toward it in the previous step.
    /// </summary>
    public static void EndPostBattle02Tel()
    {
        ScriptShadows.enable_actor("ch3_dur_krek");
        ScriptShadows.look_at_player("ch3_dur_krek");
        Script.actor.fadeIn("ch3_dur_krek", 1.0f);
        Script.fx.spawnFXOnActor("fx_krek_teleport_spawner", "ch3_dur_krek", false);
        ScriptShadows.wait(2.0f, "dialogue_darkfever", "EndPostBattle03");
    }

    /// <summary>
    /// Restores saving, controls and cutscene skipping, closes this dialogue, and only then starts
    /// dialogue_krek_conclave_start.
    /// </summary>
    public static void EndPostBattle03()
    {
        ScriptShadows.enable_save();
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        Script.dialogue.endDialogue(true);
        ScriptShadows.start_dialogue("dialogue_krek_conclave_start", true);
    }
}
