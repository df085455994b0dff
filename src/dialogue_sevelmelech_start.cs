/*
 * Scripts a branching dialogue scene that summons the actor ch2_sh_sevelmelech and ends in one of
 * three outcomes. Start opens the first line, and every later step is a static method that opens
 * one line with ScriptShadows.dialogue_init and registers its answers with dialogue_add_question,
 * whose second argument is a string equal to the name of the next method here, so the chain is
 * linked by those strings rather than by direct calls. Two timed gaps interrupt the chain: Main01
 * starts a coroutine that stages the summoning and then calls Main02, and Sacrifice01 waits two
 * seconds before Sacrifice02. Choices made at Main11 and Sacrifice19 lead to EndNye, EndChangeMind
 * or EndFamulusDie, which close the dialogue and set quest, world and fight state. No fields are
 * kept, so progress lives only in the dialogue system, quest states and actor state.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Has no state of its own; every step is a static method, so steps can be reached by name from
/// answers without an instance.
/// </summary>
public class dialogue_sevelmelech_start
{
	public dialogue_sevelmelech_start()
	{
	}

	public static void Start()
	{
		// Each step sets the gaze and camera target for its own line instead of relying on what
		// the previous step left behind.
		ScriptShadows.player_look_at("ch2_sh_famulus");
		ScriptShadows.follow_actor("ch2_sh_famulus");
		// The answer added next targets the string "Main01", which matches the method below, so
		// renaming any step means updating the string in the step that points to it.
		ScriptShadows.dialogue_init("#100053", "#5828");
		ScriptShadows.dialogue_add_question("#111", "Main01");
	}

	/// <summary>
	/// Stages the summoning on fixed waits: after the delay the camera moves, 0.3 s later the
	/// spawner effect plays and the sword fades over 1 s, and the boss then fades in over 0.5 s.
	/// With the delay of 0 passed by Main01, the boss is enabled at 1.8 s and Main02 runs 1 s
	/// later, at 2.8 s.
	/// </summary>
	private static IEnumerator spawnSevelmelech(float delay)
	{
		yield return new UnityEngine.WaitForSeconds(delay);
		Script.camera.cameraFollow("ch2_spawn_sevelmelech_camera");
		yield return new UnityEngine.WaitForSeconds(0.3f);
		Script.fx.spawnFX("fx_sevelmelech_spawn_from_reaper_spawner", "ch2_sh_altarhelper", false);
		Script.actor.fadeOut("sh_sword_main", 1f);
		// The wait equals the 1 s fade, so the sword is disabled only after its fade has had its
		// full time.
		yield return new UnityEngine.WaitForSeconds(1f);
		Script.actor.enableActor(false, "sh_sword_main");
		Script.fx.spawnFX("fx_sevelmelech_spawn", "sh_bossspawnpoint", false);
		Script.fx.spawnFX("sfx_sevelmelech_spawn", "sh_bossspawnpoint", false);
		Script.actor.fadeIn("ch2_sh_sevelmelech", 0.5f);
		// Same pattern for the boss: enableActor waits out the 0.5 s fade-in.
		yield return new UnityEngine.WaitForSeconds(0.5f);
		Script.actor.enableActor(true, "ch2_sh_sevelmelech");
		// Camera and gaze turn to the boss only once it is enabled.
		ScriptShadows.follow_actor("ch2_sh_sevelmelech");
		ScriptShadows.player_look_at("ch2_sh_sevelmelech");
		ScriptShadows.look_at_player("ch2_sh_sevelmelech");
		// Returns control to the dialogue chain; Main02 is the step that turns the dialogue,
		// controls and cutscene skip back on.
		Script.CallWithDelay(1f, Main02);
	}

	public static void Main01()
	{
		// Hides the dialogue and locks input and skipping while the coroutine plays, so the player
		// cannot act or skip during the summoning.
		Script.dialogue.hideDialogue();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		// Main01 returns as soon as the coroutine is started, so anything added after this call
		// would run before the summoning, not after it.
		Game.DoCoroutine(spawnSevelmelech(0.0f));
	}

	public static void Main02()
	{
		ScriptShadows.show_dialogue();
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		// Turns the famulus and the boss toward each other now that both are present.
		ScriptShadows.look_at("ch2_sh_sevelmelech", "ch2_sh_famulus");
		ScriptShadows.look_at("ch2_sh_famulus", "ch2_sh_sevelmelech");
		ScriptShadows.player_look_at("ch2_sh_sevelmelech");
		ScriptShadows.follow_actor("ch2_sh_sevelmelech");
		ScriptShadows.dialogue_init("#100077", "#5829");
		// From here on the steps run with controls restored, one line per step.
		ScriptShadows.dialogue_add_question("#111", "Main03");
	}

	public static void Main03()
	{
		ScriptShadows.look_at_player("ch2_sh_sevelmelech");
		ScriptShadows.follow_actor("ch2_sh_sevelmelech");
		ScriptShadows.dialogue_init("#100077", "#5847");
		ScriptShadows.dialogue_add_question("#111", "Main04");
	}

	public static void Main04()
	{
		// Moves the camera back to the player for this line; later steps switch between the player
		// and the boss in the same way.
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5848");
		ScriptShadows.dialogue_add_question("#111", "Main05");
	}

	public static void Main05()
	{
		ScriptShadows.follow_actor("ch2_sh_sevelmelech");
		ScriptShadows.dialogue_init("#100077", "#5849");
		ScriptShadows.dialogue_add_question("#111", "Main06");
	}

	public static void Main06()
	{
		ScriptShadows.follow_actor("ch2_sh_sevelmelech");
		ScriptShadows.dialogue_init("#100077", "#5850");
		ScriptShadows.dialogue_add_question("#111", "Main07");
	}

	public static void Main07()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5851");
		ScriptShadows.dialogue_add_question("#111", "Main08");
	}

	public static void Main08()
	{
		ScriptShadows.follow_actor("ch2_sh_sevelmelech");
		ScriptShadows.dialogue_init("#100077", "#5852");
		ScriptShadows.dialogue_add_question("#111", "Main09");
	}

	public static void Main09()
	{
		ScriptShadows.follow_actor("ch2_sh_sevelmelech");
		ScriptShadows.dialogue_init("#100077", "#5853");
		ScriptShadows.dialogue_add_question("#111", "Main10");
	}

	public static void Main10()
	{
		ScriptShadows.follow_actor("ch2_sh_sevelmelech");
		ScriptShadows.dialogue_init("#100077", "#5854");
		ScriptShadows.dialogue_add_question("#111", "Main11");
	}

	public static void Main11()
	{
		ScriptShadows.follow_actor("ch2_sh_sevelmelech");
		ScriptShadows.dialogue_init("#100077", "#5855");
		// First branch point: #5856 leads to the Aye chain, which ends in Sacrifice01, and #5857
		// leads to the Nye chain, which ends in the boss fight set up by EndNye.
		ScriptShadows.dialogue_add_question("#5856", "Aye01");
		ScriptShadows.dialogue_add_question("#5857", "Nye01");
	}

	public static void Aye01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5858");
		ScriptShadows.dialogue_add_question("#111", "Aye02");
		// Of the two answers, only this branch raises cruelty and sets the quest helper
		// ch2swordpact to 2; the Nye chain changes neither.
		Script.karma.increaseCruelty();
		Script.quest.setQuestHelperState("ch2swordpact", 2);
	}

	public static void Aye02()
	{
		ScriptShadows.look_at("ch2_sh_famulus", "ch2_sh_sevelmelech");
		ScriptShadows.follow_actor("ch2_sh_famulus");
		ScriptShadows.dialogue_init("#100053", "#5859");
		ScriptShadows.dialogue_add_question("#111", "Aye03");
	}

	public static void Aye03()
	{
		ScriptShadows.look_at("ch2_sh_sevelmelech", "ch2_sh_famulus");
		ScriptShadows.follow_actor("ch2_sh_sevelmelech");
		ScriptShadows.dialogue_init("#100077", "#5860");
		ScriptShadows.dialogue_add_question("#111", "Aye04");
	}

	public static void Aye04()
	{
		ScriptShadows.look_at_player("ch2_sh_sevelmelech");
		ScriptShadows.follow_actor("ch2_sh_sevelmelech");
		ScriptShadows.dialogue_init("#100077", "#5861");
		ScriptShadows.dialogue_add_question("#111", "Aye05");
	}

	public static void Aye05()
	{
		ScriptShadows.look_at_player("ch2_sh_sevelmelech");
		ScriptShadows.follow_actor("ch2_sh_sevelmelech");
		ScriptShadows.dialogue_init("#100077", "#5862");
		// Leaves the Aye chain for the sacrifice sequence.
		ScriptShadows.dialogue_add_question("#111", "Sacrifice01");
	}

	public static void Nye01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5863");
		ScriptShadows.dialogue_add_question("#111", "Nye02");
	}

	public static void Nye02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5864");
		ScriptShadows.dialogue_add_question("#111", "Nye03");
	}

	public static void Nye03()
	{
		ScriptShadows.follow_actor("ch2_sh_sevelmelech");
		ScriptShadows.dialogue_init("#100077", "#5865");
		// The Nye chain goes straight to the fight, skipping the sacrifice sequence and the
		// barrier changes made in Sacrifice02.
		ScriptShadows.dialogue_add_question("#111", "EndNye");
	}

	public static void Sacrifice01()
	{
		// Sets quest reaper_side2_104_1 to 7 before the pause; the endings later set it to 5, 8 or
		// 9.
		Script.quest.setQuestState("reaper_side2_104_1", 7);
		// Paired with fade_out at the start of Sacrifice02, with the 2 s delay between the two
		// calls.
		ScriptShadows.fade_in(0.0f, 1f);
		Script.dialogue.hideDialogue();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		// Sacrifice02 runs after 2 s and is the step that turns the dialogue, controls and skip
		// back on.
		Script.CallWithDelay(2f, Sacrifice02);
	}

	public static void Sacrifice02()
	{
		ScriptShadows.fade_out(0.0f, 1f);
		ScriptShadows.show_dialogue();
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		// Moves the famulus, the boss and the player to their box markers in one step, after the 2
		// s pause.
		ScriptShadows.teleport_to("ch2_sh_famulus", "ch2_sh_famulus_altarbox");
		ScriptShadows.teleport_to("ch2_sh_sevelmelech", "ch2_sh_famulus_sevelbox");
		ScriptShadows.teleport_player("ch2_sh_famulus_playerbox");
		ScriptShadows.look_at("ch2_sh_sevelmelech", "ch2_sh_famulus");
		ScriptShadows.look_at("ch2_sh_famulus", "ch2_sh_sevelmelech");
		ScriptShadows.player_look_at("ch2_sh_sevelmelech");
		// Hides the four prison barriers and sets helper ch2_shrine_barier to 2. EndNye repeats
		// the same set because the Nye route never passes through here, so both routes into a
		// fight end with these barriers hidden.
		ScriptShadows.hide_object("1004 prison_barrier");
		ScriptShadows.hide_object("976 prison_barrier");
		ScriptShadows.hide_object("203 prison_barrier");
		ScriptShadows.hide_object("1003 prison_barrier");
		Script.quest.setQuestHelperState("ch2_shrine_barier", 2);
		ScriptShadows.follow_actor("ch2_sh_famulus");
		ScriptShadows.follow_actor("ch2_sh_famulus");
		ScriptShadows.dialogue_init("#100053", "#5870");
		ScriptShadows.dialogue_add_question("#111", "Sacrifice03");
	}

	public static void Sacrifice03()
	{
		ScriptShadows.follow_actor("ch2_sh_sevelmelech");
		ScriptShadows.dialogue_init("#100077", "#5871");
		ScriptShadows.dialogue_add_question("#111", "Sacrifice04");
	}

	public static void Sacrifice04()
	{
		ScriptShadows.follow_actor("ch2_sh_famulus");
		ScriptShadows.dialogue_init("#100053", "#5872");
		ScriptShadows.dialogue_add_question("#111", "Sacrifice05");
	}

	public static void Sacrifice05()
	{
		ScriptShadows.follow_actor("ch2_sh_sevelmelech");
		ScriptShadows.dialogue_init("#100077", "#5873");
		ScriptShadows.dialogue_add_question("#111", "Sacrifice06");
	}

	public static void Sacrifice06()
	{
		ScriptShadows.follow_player();
		// Picks the line by party. When the current player is Zaar, only that line opens;
		// otherwise each of Kalig, eria and archer that is enabled opens its own line. The three
		// checks are separate ifs, not else-if, so two enabled characters both call dialogue_init
		// in the order Kalig, eria, archer, and with none enabled no line is opened before the
		// answer is added.
		if (ScriptShadows.is_player("Zaar"))
		{
			ScriptShadows.dialogue_init("#100049", "#5895");
		}
		else
		{
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.dialogue_init("#100027", "#5874");
			}

			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.dialogue_init("#100001", "#5881");
			}

			if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.dialogue_init("#100022", "#5888");
			}
		}

		ScriptShadows.dialogue_add_question("#111", "Sacrifice07");
	}

	public static void Sacrifice07()
	{
		ScriptShadows.follow_player();
		// Same party selection as Sacrifice06, but here every non-Zaar line uses the first id
		// #100000 and only the second id differs per character.
		if (ScriptShadows.is_player("Zaar"))
		{
			ScriptShadows.dialogue_init("#100049", "#5896");
		}
		else
		{
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.dialogue_init("#100000", "#5875");
			}

			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.dialogue_init("#100000", "#5882");
			}

			if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.dialogue_init("#100000", "#5889");
			}
		}

		ScriptShadows.dialogue_add_question("#111", "Sacrifice08");
	}

	public static void Sacrifice08()
	{
		ScriptShadows.follow_player();
		// Same selection; in this step the Zaar line is the one using #100000.
		if (ScriptShadows.is_player("Zaar"))
		{
			ScriptShadows.dialogue_init("#100000", "#5897");
		}
		else
		{
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.dialogue_init("#100027", "#5876");
			}

			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.dialogue_init("#100001", "#5883");
			}

			if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.dialogue_init("#100022", "#5890");
			}
		}

		ScriptShadows.dialogue_add_question("#111", "Sacrifice09");
	}

	public static void Sacrifice09()
	{
		ScriptShadows.follow_player();
		// Same selection; the eria and archer lines use #100000 while Kalig keeps #100027.
		if (ScriptShadows.is_player("Zaar"))
		{
			ScriptShadows.dialogue_init("#100049", "#5898");
		}
		else
		{
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.dialogue_init("#100027", "#5877");
			}

			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.dialogue_init("#100000", "#5884");
			}

			if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.dialogue_init("#100000", "#5891");
			}
		}

		ScriptShadows.dialogue_add_question("#111", "Sacrifice10");
	}

	public static void Sacrifice10()
	{
		ScriptShadows.follow_player();
		// Same selection and first-id pattern as Sacrifice08, with new line ids.
		if (ScriptShadows.is_player("Zaar"))
		{
			ScriptShadows.dialogue_init("#100049", "#5899");
		}
		else
		{
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.dialogue_init("#100027", "#5878");
			}

			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.dialogue_init("#100001", "#5885");
			}

			if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.dialogue_init("#100022", "#5892");
			}
		}

		ScriptShadows.dialogue_add_question("#111", "Sacrifice11");
	}

	public static void Sacrifice11()
	{
		ScriptShadows.follow_player();
		// Same selection; all three non-Zaar lines use #100000, as in Sacrifice07.
		if (ScriptShadows.is_player("Zaar"))
		{
			ScriptShadows.dialogue_init("#100049", "#5921");
		}
		else
		{
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.dialogue_init("#100000", "#5879");
			}

			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.dialogue_init("#100000", "#5886");
			}

			if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.dialogue_init("#100000", "#5893");
			}
		}

		ScriptShadows.dialogue_add_question("#111", "Sacrifice12");
	}

	public static void Sacrifice12()
	{
		ScriptShadows.follow_player();
		// Same selection; Zaar uses #100000 here, as in Sacrifice08.
		if (ScriptShadows.is_player("Zaar"))
		{
			ScriptShadows.dialogue_init("#100000", "#5922");
		}
		else
		{
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.dialogue_init("#100027", "#5880");
			}

			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.dialogue_init("#100001", "#5887");
			}

			if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.dialogue_init("#100022", "#5894");
			}
		}

		ScriptShadows.dialogue_add_question("#111", "Sacrifice13");
	}

	public static void Sacrifice13()
	{
		// The famulus and the player turn toward each other before the four steps that keep the
		// camera on the famulus.
		ScriptShadows.look_at_player("ch2_sh_famulus");
		ScriptShadows.player_look_at("ch2_sh_famulus");
		ScriptShadows.follow_actor("ch2_sh_famulus");
		ScriptShadows.dialogue_init("#100053", "#5923");
		ScriptShadows.dialogue_add_question("#111", "Sacrifice14");
	}

	public static void Sacrifice14()
	{
		ScriptShadows.follow_actor("ch2_sh_famulus");
		ScriptShadows.dialogue_init("#100053", "#5924");
		ScriptShadows.dialogue_add_question("#111", "Sacrifice15");
	}

	public static void Sacrifice15()
	{
		ScriptShadows.follow_actor("ch2_sh_famulus");
		ScriptShadows.dialogue_init("#100053", "#5925");
		ScriptShadows.dialogue_add_question("#111", "Sacrifice16");
	}

	public static void Sacrifice16()
	{
		ScriptShadows.follow_actor("ch2_sh_famulus");
		ScriptShadows.dialogue_init("#100053", "#5926");
		ScriptShadows.dialogue_add_question("#111", "Sacrifice17");
	}

	public static void Sacrifice17()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5927");
		ScriptShadows.dialogue_add_question("#111", "Sacrifice18");
	}

	public static void Sacrifice18()
	{
		ScriptShadows.follow_player();
		// Same party selection as Sacrifice06, with the Zaar line given by #5931.
		if (ScriptShadows.is_player("Zaar"))
		{
			ScriptShadows.dialogue_init("#100049", "#5931");
		}
		else
		{
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.dialogue_init("#100027", "#5928");
			}

			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.dialogue_init("#100001", "#5929");
			}

			if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.dialogue_init("#100022", "#5930");
			}
		}

		ScriptShadows.dialogue_add_question("#111", "Sacrifice19");
	}

	public static void Sacrifice19()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5932");
		// Second branch point: #5933 leads to FamulusDie01 and the EndFamulusDie outcome, and
		// #5934 leads to SpareLife01 and the boss fight set up by EndChangeMind.
		ScriptShadows.dialogue_add_question("#5933", "FamulusDie01");
		ScriptShadows.dialogue_add_question("#5934", "SpareLife01");
	}

	public static void FamulusDie01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5935");
		ScriptShadows.dialogue_add_question("#111", "FamulusDie02");
		// Like Aye01, this answer raises cruelty; the SpareLife answer does not.
		Script.karma.increaseCruelty();
	}

	public static void FamulusDie02()
	{
		ScriptShadows.follow_actor("ch2_sh_famulus");
		ScriptShadows.dialogue_init("#100053", "#5936");
		ScriptShadows.dialogue_add_question("#111", "FamulusDie03");
		// The effect is spawned on the famulus before kill is called. SpareLife03 runs the same
		// pair, so the famulus is killed on both sides of this choice.
		Script.fx.spawnFXOnActor("fx_famulus_after_dead", "ch2_sh_famulus", false);
		Script.actor.kill("ch2_sh_famulus");
	}

	public static void FamulusDie03()
	{
		ScriptShadows.follow_actor("ch2_sh_sevelmelech");
		ScriptShadows.dialogue_init("#100077", "#5937");
		ScriptShadows.dialogue_add_question("#111", "FamulusDie04");
	}

	public static void FamulusDie04()
	{
		ScriptShadows.follow_player();
		// Same party selection as Sacrifice06, leading to EndFamulusDie.
		if (ScriptShadows.is_player("Zaar"))
		{
			ScriptShadows.dialogue_init("#100049", "#5941");
		}
		else
		{
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.dialogue_init("#100027", "#5938");
			}

			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.dialogue_init("#100001", "#5939");
			}

			if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.dialogue_init("#100022", "#5940");
			}
		}

		ScriptShadows.dialogue_add_question("#111", "EndFamulusDie");
	}

	public static void SpareLife01()
	{
		// Turns the player and the boss toward each other first, then applies the same party
		// selection as Sacrifice06.
		ScriptShadows.player_look_at("ch2_sh_sevelmelech");
		ScriptShadows.look_at_player("ch2_sh_sevelmelech");
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Zaar"))
		{
			ScriptShadows.dialogue_init("#100049", "#5945");
		}
		else
		{
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.dialogue_init("#100027", "#5942");
			}

			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.dialogue_init("#100001", "#5943");
			}

			if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.dialogue_init("#100022", "#5944");
			}
		}

		ScriptShadows.dialogue_add_question("#111", "SpareLife02");
	}

	public static void SpareLife02()
	{
		ScriptShadows.follow_actor("ch2_sh_sevelmelech");
		ScriptShadows.dialogue_init("#100077", "#5946");
		ScriptShadows.dialogue_add_question("#111", "SpareLife03");
	}

	public static void SpareLife03()
	{
		ScriptShadows.look_at("ch2_sh_sevelmelech", "ch2_sh_famulus");
		ScriptShadows.follow_actor("ch2_sh_famulus");
		ScriptShadows.dialogue_init("#100053", "#5947");
		ScriptShadows.dialogue_add_question("#111", "EndChangeMind");
		// Same effect and kill as in FamulusDie02. EndChangeMind, reached after this kill, has no
		// disable_actor call for the famulus, while EndNye, reached without it, has one.
		Script.fx.spawnFXOnActor("fx_famulus_after_dead", "ch2_sh_famulus", false);
		Script.actor.kill("ch2_sh_famulus");
	}

	public static void EndNye()
	{
		// Sets up the boss fight: closes the dialogue, turns off saving and interaction with the
		// sword, and shows the magic field along with its obstacle before the boss is made
		// hostile.
		Script.dialogue.endDialogue(true);
		ScriptShadows.disable_save();
		ScriptShadows.disable_interaction("sh_sword_main");
		ScriptShadows.show_object("979 MagicFieldBlue");
		ScriptShadows.show_object("978 MagicFieldBlue");
		ScriptShadows.create_obstacle("sh_magicfield_barrier");
		ScriptShadows.hide_object("1004 prison_barrier");
		ScriptShadows.hide_object("976 prison_barrier");
		ScriptShadows.hide_object("203 prison_barrier");
		ScriptShadows.hide_object("1003 prison_barrier");
		Script.quest.setQuestHelperState("ch2_shrine_barier", 2);
		// State 5 marks the fight; EndChangeMind sets the same value.
		Script.quest.setQuestState("reaper_side2_104_1", 5);
		Script.actor.setNavMeshObstacleEnabled("obstacle_fight_sevelmelech", true);
		Script.fx.enableFX(true, "fx_barrier_magic_sevelmelech");
		Script.actor.makeHostile("ch2_sh_sevelmelech", true);
		// The mask holds only "player", and attackPlayer then starts the boss's attack.
		Script.actor.setAttackMask("ch2_sh_sevelmelech", new string[] {
		"player"
	});
		Script.actor.attackPlayer("ch2_sh_sevelmelech");
		ScriptShadows.disable_actor("ch2_sh_famulus");
		MusicPlayer.Play("bossfight_sevelmelech");
		// Pins the camera to the fight helper and adds the boss's GameObject as a second follower.
		// getActor is dereferenced without a check, so the boss must exist at this point.
		Script.camera.cameraPin("bossfight_camera_pin_helper", 50f, 0.6f, 0.0f, 0.3f);
		Script.camera.cameraSetOtherFollower((Script.actor.getActor("ch2_sh_sevelmelech")).gameObject);
		Script.camera.set_shake_enabled(false);
		// trap_podstavec is optional: when no actor by that name is returned the trap step is
		// skipped, and when one is found its SpinnerTrapController is switched on.
		Actor Actor1 = Game.Instance.GetActor("trap_podstavec");

		if (Actor1)
		{
			Actor1.GetComponent<SpinnerTrapController>().Active = true;
		}
	}

	public static void EndChangeMind()
	{
		// Same fight setup as EndNye, minus the barrier hiding, the ch2_shrine_barier helper state
		// and the disabling of the famulus; on this route Sacrifice02 has already hidden the
		// barriers and SpareLife03 has already killed the famulus.
		Script.dialogue.endDialogue(true);
		ScriptShadows.disable_save();
		ScriptShadows.disable_interaction("sh_sword_main");
		ScriptShadows.show_object("979 MagicFieldBlue");
		ScriptShadows.show_object("978 MagicFieldBlue");
		ScriptShadows.create_obstacle("sh_magicfield_barrier");
		Script.quest.setQuestState("reaper_side2_104_1", 5);
		Script.actor.setNavMeshObstacleEnabled("obstacle_fight_sevelmelech", true);
		Script.fx.enableFX(true, "fx_barrier_magic_sevelmelech");
		Script.actor.makeHostile("ch2_sh_sevelmelech", true);
		Script.actor.setAttackMask("ch2_sh_sevelmelech", new string[] {
		"player"
	});
		Script.actor.attackPlayer("ch2_sh_sevelmelech");
		MusicPlayer.Play("bossfight_sevelmelech");
		Script.camera.cameraPin("bossfight_camera_pin_helper", 50f, 0.6f, 0.0f, 0.3f);
		Script.camera.cameraSetOtherFollower((Script.actor.getActor("ch2_sh_sevelmelech")).gameObject);
		Script.camera.set_shake_enabled(false);
		Actor Actor1 = Game.Instance.GetActor("trap_podstavec");

		if (Actor1)
		{
			Actor1.GetComponent<SpinnerTrapController>().Active = true;
		}
	}

	public static void EndFamulusDie()
	{
		Script.dialogue.endDialogue(true);
		// The comparison is strict: with cargo_side2_104 at 3 or more the quest gets state 8, and
		// at exactly 2 or below it gets 9.
		if (Script.quest.getQuestState("cargo_side2_104") > 2)
		{
			Script.quest.setQuestState("reaper_side2_104_1", 8);
		}
		else
		{
			Script.quest.setQuestState("reaper_side2_104_1", 9);
		}

		// No fight follows. The boss is disabled, the skeleton shown, the sword hidden and the
		// item special_reaper added, and the fight obstacle and magic_barrier_1 are turned off.
		ScriptShadows.disable_actor("ch2_sh_sevelmelech");
		ScriptShadows.show_object("skeleton_f");
		ScriptShadows.hide_object("sh_sword_main");
		ScriptShadows.add_item("special_reaper", string.Empty, null, false);
		Script.actor.setNavMeshObstacleEnabled("obstacle_fight_sevelmelech", false);
		Script.enableGameObject(false, "magic_barrier_1");
		Script.quest.setQuestHelperState("ch2_shrine_sword", 2);
		// Sends THE_LORD_OF_SUFFERING with the Add operation and an empty value array, then
		// autosaves. Unlike the two fight endings, this ending does not call disable_save.
		ShadowNetwork.SendEvent(ShadowNetwork.EventType.THE_LORD_OF_SUFFERING, NetworkManager.EventValueOp.Add, new object[0]);
		ScriptShadows.autosave(false);
	}
}
