/*
 * Plays the blind demon's arrival and a branching conversation with it. Start launches a coroutine
 * that shows a teleport effect, brings the demon in and fades it up, then hands off to Start01.
 * From there each dialogue step sets the follow target to whoever speaks, shows one line and adds
 * options whose second argument names the next method of this class to run. Quest helper states
 * set earlier decide where the talk begins; the Aye and Nye choices record nolies and pact, and
 * Continue06 settles main2_15 and main2_10 before End gives controls back and sends the demon
 * away.
 */
using System.Collections;
using System.Collections.Generic;

public class dialogue_blinddemon_start2
{
	#region Events, Subroutines, and Cutscenes
	/// <summary>
	/// Controls are taken away as soon as the cutscene starts and stay off through every dialogue
	/// step; within this class only End turns them back on.
	/// </summary>
	public static void Start ()
	{
		Game.DoCoroutine(CutsceneFadeIn());
		ScriptShadows.disable_controls();
	}

	/// <summary>
	/// Timing: the effect plays at 0 s, the demon appears at 0.5 s and fades in over 1.0 s, and the
	/// dialogue opens at 1.5 s, once the fade has had its full second.
	/// </summary>
	public static System.Collections.IEnumerator CutsceneFadeIn()
	{
		Script.fx.spawnFX("fx_blinddemon_teleport_spawner","ch2_bsp_blinddemon_spawner",false);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		// Reuses an existing blind_demon actor rather than spawning a second one with the same
		// name; either way the actor is enabled before fadeIn runs.
		if (Script.actor.getActor("blind_demon") == null)
		{
			Script.actor.spawner.spawn("ch2_bsp_blinddemon_spawner","blind_demon","blind_demon",0,-1);
		}
		else
		{
			Script.actor.enableActor(true,"blind_demon");
		}
		Script.actor.fadeIn("blind_demon",1.0f);
		yield return new UnityEngine.WaitForSeconds(1.0f);
		Start01();
	}
	
	/// <summary>
	/// Picks the entry point from earlier progress, first match wins: ch1smashphial 2 is checked
	/// before nolies 2. With nolies 2 the talk skips Main02's Aye/Nye choice and Continue01 and
	/// enters at Continue02; otherwise it opens with the same #5224 line Main01 shows and goes on
	/// to Main02.
	/// </summary>
	public static void Start01 ()
	{
		ScriptShadows.look_at_player("blind_demon");
		ScriptShadows.player_look_at("blind_demon");
		ScriptShadows.follow_actor("blind_demon");
		if (Script.quest.getQuestHelperState( "ch1smashphial") == 2)
		{
			ScriptShadows.dialogue_init("#100045","#5220");
			ScriptShadows.dialogue_add_question("#111","Smash02");
		}
		else if (Script.quest.getQuestHelperState( "nolies") == 2)
		{
			ScriptShadows.dialogue_init("#100045","#3920");
			ScriptShadows.dialogue_add_question("#111","Continue02");
		}
		else
		{
			ScriptShadows.dialogue_init("#100045","#5224");
			ScriptShadows.dialogue_add_question("#111","Main02");
		}
	}
	
	/// <summary>
	/// Only retargets the follow onto the demon; no line or option is added.
	/// </summary>
	public static void Look ()
	{
		ScriptShadows.follow_actor("blind_demon");
	}
	
	/// <summary>
	/// The Smash branch alternates speakers, with follow_player before each player line and
	/// follow_actor before each demon line, and ends in Smash04.
	/// </summary>
	public static void Smash02 ()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000","#5221");
		ScriptShadows.dialogue_add_question("#111","Smash03");
	}
	
	public static void Smash03 ()
	{
		ScriptShadows.follow_actor("blind_demon");
		ScriptShadows.dialogue_init("#100045","#5222");
		ScriptShadows.dialogue_add_question("#111","Smash04");
	}
	
	/// <summary>
	/// Closes the Smash branch by recording ch2blinddemon 2 and joins the main path: with nolies
	/// already 2 it skips Main02's choice through Continue01, otherwise Main01 leads into it.
	/// </summary>
	public static void Smash04 ()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000","#5223");
		if (Script.quest.getQuestHelperState( "nolies") == 2)
		{
			ScriptShadows.dialogue_add_question("#111","Continue01");
		}
		else
		{
			ScriptShadows.dialogue_add_question("#111","Main01");
		}
		Script.quest.setQuestHelperState("ch2blinddemon",2);
	}
	
	public static void Main01 ()
	{
		ScriptShadows.follow_actor("blind_demon");
		ScriptShadows.dialogue_init("#100045","#5224");
		ScriptShadows.dialogue_add_question("#111","Main02");
	}
	
	/// <summary>
	/// First Aye/Nye choice. Both answers rejoin at Continue01, but only the Aye path (through
	/// Aye02) sets nolies, which lets Start01 and Smash04 skip this choice later.
	/// </summary>
	public static void Main02 ()
	{
		ScriptShadows.follow_actor("blind_demon");
		ScriptShadows.dialogue_init("#100045","#5225");
		ScriptShadows.dialogue_add_question("#3922","Aye01");
		ScriptShadows.dialogue_add_question("#3923","Nye01");
	}
	
	public static void Aye01 ()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000","#3924");
		ScriptShadows.dialogue_add_question("#111","Aye02");
	}
	
	/// <summary>
	/// Writes both nolies and ch2nolies; Nye02 writes neither, so after a Nye answer Start01 leads
	/// back to this choice on a later run.
	/// </summary>
	public static void Aye02 ()
	{
		ScriptShadows.follow_actor("blind_demon");
		ScriptShadows.dialogue_init("#100045","#5226");
		ScriptShadows.dialogue_add_question("#111","Continue01");
		Script.quest.setQuestHelperState("nolies",2);
		Script.quest.setQuestHelperState("ch2nolies",2);
	}
	
	public static void Nye01 ()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000","#3937");
		ScriptShadows.dialogue_add_question("#111","Nye02");
	}
	
	public static void Nye02 ()
	{
		ScriptShadows.follow_actor("blind_demon");
		ScriptShadows.dialogue_init("#100045","#5227");
		ScriptShadows.dialogue_add_question("#111","Continue01");
	}
	
	/// <summary>
	/// Continue01 to Continue04 are a straight chain of demon lines with one option each, leading
	/// to the second choice in Continue05.
	/// </summary>
	public static void Continue01 ()
	{
		ScriptShadows.follow_actor("blind_demon");
		ScriptShadows.dialogue_init("#100045","#5228");
		ScriptShadows.dialogue_add_question("#111","Continue02");
	}
	
	public static void Continue02 ()
	{
		ScriptShadows.follow_actor("blind_demon");
		ScriptShadows.dialogue_init("#100045","#5229");
		ScriptShadows.dialogue_add_question("#111","Continue03");
	}
	
	public static void Continue03 ()
	{
		ScriptShadows.follow_actor("blind_demon");
		ScriptShadows.dialogue_init("#100045","#5230");
		ScriptShadows.dialogue_add_question("#111","Continue04");
	}
	
	public static void Continue04 ()
	{
		ScriptShadows.follow_actor("blind_demon");
		ScriptShadows.dialogue_init("#100045","#5231");
		ScriptShadows.dialogue_add_question("#111","Continue05");
	}
	
	/// <summary>
	/// Second Aye/Nye choice. It reuses the #3924 and #3937 player lines, but needs its own Aye01_2
	/// and Nye01_2 because those lead on to Aye03 and Nye03 rather than to Aye02 and Nye02.
	/// </summary>
	public static void Continue05 ()
	{
		ScriptShadows.follow_actor("blind_demon");
		ScriptShadows.dialogue_init("#100045","#5232");
		ScriptShadows.dialogue_add_question("#3922","Aye01_2");
		ScriptShadows.dialogue_add_question("#3923","Nye01_2");
	}
	
	public static void Aye01_2 ()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000","#3924");
		ScriptShadows.dialogue_add_question("#111","Aye03");
	}
	
	public static void Nye01_2 ()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000","#3937");
		ScriptShadows.dialogue_add_question("#111","Nye03");
	}
	
	public static void Aye03 ()
	{
		ScriptShadows.follow_actor("blind_demon");
		ScriptShadows.dialogue_init("#100045","#5233");
		ScriptShadows.dialogue_add_question("#111","Aye04");
	}
	
	/// <summary>
	/// Aye here records pact and ch2pact; Nye04 reaches the same Continue06 without them.
	/// </summary>
	public static void Aye04 ()
	{
		ScriptShadows.follow_actor("blind_demon");
		ScriptShadows.dialogue_init("#100045","#5234");
		ScriptShadows.dialogue_add_question("#111","Continue06");
		Script.quest.setQuestHelperState("pact",2);
		Script.quest.setQuestHelperState("ch2pact",2);
	}
	
	public static void Nye03 ()
	{
		ScriptShadows.follow_actor("blind_demon");
		ScriptShadows.dialogue_init("#100045","#5235");
		ScriptShadows.dialogue_add_question("#111","Nye04");
	}
	
	public static void Nye04 ()
	{
		ScriptShadows.follow_actor("blind_demon");
		ScriptShadows.dialogue_init("#100045","#5236");
		ScriptShadows.dialogue_add_question("#111","Continue06");
	}
	
	/// <summary>
	/// Sets main2_15 from how far main2_5 and main2_6 have got: main2_5 in 2..6 gives 3, otherwise
	/// main2_6 in 2..10 except 7 gives 4, and anything else gives 2. Example: main2_5 = 7 and
	/// main2_6 = 5 fail the first test, since 7 is not below 7, and yield 4. On every path main2_15
	/// is then made active and main2_10 set to 4.
	/// </summary>
	public static void Continue06 ()
	{
		ScriptShadows.follow_actor("blind_demon");
		ScriptShadows.dialogue_init("#100045","#5237");
		ScriptShadows.dialogue_add_question("#111","End");
		if (Script.quest.getQuestState("main2_5") > 1 && Script.quest.getQuestState("main2_5") < 7)
		{
			Script.quest.setQuestState("main2_15",3);
		}
		else if (Script.quest.getQuestState("main2_6") > 1 && Script.quest.getQuestState("main2_6") <= 10  && Script.quest.getQuestState("main2_6") != 7 )
		{
			Script.quest.setQuestState("main2_15",4);
		}
		else
		{
			Script.quest.setQuestState("main2_15",2);
		}
		Script.quest.setQuestActive("main2_15",true);
		Script.quest.setQuestState("main2_10",4);
	}
	
	/// <summary>
	/// Ends the dialogue and gives controls back before the exit effect. The two delayed calls go
	/// to dialogue_blinddemon_final at 0.5 s and 1.5 s after this call, which leaves 1.0 s between
	/// them.
	/// </summary>
	public static void End ()
	{
		Script.dialogue.endDialogue(true);
		ScriptShadows.enable_controls();
		Script.fx.spawnFX("fx_blinddemon_teleport_spawner","ch2_bsp_blinddemon_spawner",false);
		Script.CallWithDelay(0.5f, dialogue_blinddemon_final.Disappear);
		Script.CallWithDelay(1.5f, dialogue_blinddemon_final.Disappear2);
	}
	
	/// <summary>
	/// Fades the demon out over 1.0 s, the same span as the gap between End's two delays.
	/// </summary>
	public static void Disappear ()
	{
		Script.actor.fadeOut("blind_demon",1.0f);
	}
	
	/// <summary>
	/// Disables the demon actor, which CutsceneFadeIn reverses with enableActor when the actor
	/// already exists.
	/// </summary>
	public static void Disappear2 ()
	{
		ScriptShadows.disable_actor("blind_demon");
	}
	#endregion
}
