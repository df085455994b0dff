/*
 * Runs the conversation with the actor "ch6_krenze", reading quest and helper states to choose
 * which branch to open and writing new states as branches finish. Each step method shows one line
 * and names the step that runs next, so control passes from method to method as the player clicks
 * through. Most topic branches return to Start, which rebuilds the topic menu, and End closes the
 * conversation. Four coroutines, started through Game.DoCoroutine, stage timed effects (tremor,
 * cenotaph rune, portal, attack) and then resume the chain themselves. A topic is offered only
 * while its "ch6krenzedial_*" helper state is 1, and the topic's first step sets it to 2, so each
 * topic can be picked once.
 */
using System.Collections;
using UnityEngine;

public class dialogue_krenze_oracle
{
	/// <summary>
	/// Entry point for every visit and for each return from a topic. The checks run in this order:
	/// the kill confrontation, then the first-visit introduction, then the topic menu. The chapter
	/// helper states are written on every non-confrontation call, so re-entering from a topic
	/// writes the same values again.
	/// </summary>
	public static void Start()
	{
		Script.actor.actorLookatPlayer("ch6_krenze");
		Script.actor.playerLookatActor("ch6_krenze");
		// When the double bluff is already settled (helper 2) but main6_7 is still 2, main6_7 is
		// failed first so that the check below no longer matches and the confrontation is skipped.
		if (Script.quest.getQuestHelperState("ch6doublebluff") == 2 && Script.quest.getQuestState("main6_7") == 2)
		{
			Script.quest.setQuestFailed("main6_7", 3);
		}
		// A main6_7 still at 2 here means the confrontation is pending. Control goes to
		// KillIntro01, with the carissa_meta form swapped out first if it is active.
		if (Script.quest.getQuestState("main6_7") == 2)
		{
			if (ScriptShadows.is_enabled_player("carissa_meta"))
			{
				ScriptShadows.switch_to_player("carissa_meta", false);
			}
			ScriptShadows.follow_actor("ch6_krenze");
			ScriptShadows.dialogue_init_add_question("#100042", "#61089", "#111", KillIntro01);
			return;
		}
		ScriptShadows.follow_actor("ch6_krenze");
		Script.quest.setQuestHelperState("currentchapter", 6);
		Script.quest.setQuestHelperState("cenotaph_fallen", 2);
		Script.quest.setQuestHelperState("travel_fallen", 2);
		// Start09 sets ch6krenze to 2 and End moves it to 3, so both values reach the menu;
		// anything lower means the introduction has not been seen.
		if (Script.quest.getQuestHelperState("ch6krenze") >= 2)
		{
			// Unity's integer Random.Range excludes the upper bound, so this yields 1, 2 or 3 and
			// every case is reachable. Each case picks a greeting from one of two sets, depending
			// on whether the double bluff happened.
			switch (Random.Range(1, 4))
			{
			case 1:
				if (Script.quest.getQuestHelperState("ch6doublebluff") == 2)
				{
					ScriptShadows.dialogue_init("#100042", "#61009");
				}
				else
				{
					ScriptShadows.dialogue_init("#100042", "#61012");
				}
				break;
			case 2:
				if (Script.quest.getQuestHelperState("ch6doublebluff") == 2)
				{
					ScriptShadows.dialogue_init("#100042", "#61010");
				}
				else
				{
					ScriptShadows.dialogue_init("#100042", "#61013");
				}
				break;
			case 3:
				if (Script.quest.getQuestHelperState("ch6doublebluff") == 2)
				{
					ScriptShadows.dialogue_init("#100042", "#61011");
				}
				else
				{
					ScriptShadows.dialogue_init("#100042", "#61014");
				}
				break;
			}
			// Each topic needs its own flag at 1 plus a story prerequisite. The string passed with
			// each option names the method here that runs when it is chosen.
			if (Script.quest.getQuestHelperState("ch6krenzedial_marahelp") == 1 && Script.quest.getQuestHelperState("ch6doublebluff") == 2)
			{
				ScriptShadows.dialogue_add_question("#201017", "MaraHelp01");
			}
			if (Script.quest.getQuestHelperState("ch6krenzedial_serpent") == 1 && Script.quest.getQuestState("main6_9") > 1)
			{
				ScriptShadows.dialogue_add_question("#201018", "Serpent01");
			}
			if (Script.quest.getQuestHelperState("ch6krenzedial_graabak") == 1 && Script.quest.getQuestHelperState("ch6graabakwaiting") == 2)
			{
				ScriptShadows.dialogue_add_question("#201019", "Graabak01");
			}
			// Kyallisar, Chalice and Evanger share the same gate: they stay available only while
			// main6_1 is below 9.
			if (Script.quest.getQuestHelperState("ch6krenzedial_kyallisar") == 1 && Script.quest.getQuestState("main6_1") < 9)
			{
				ScriptShadows.dialogue_add_question("#201015", "Kyallisar01");
			}
			if (Script.quest.getQuestHelperState("ch6krenzedial_mara") == 1 && Script.quest.getQuestState("main6_6") > 1)
			{
				ScriptShadows.dialogue_add_question("#201016", "Mara01");
			}
			if (Script.quest.getQuestHelperState("ch6krenzedial_demonknew") == 1 && Script.quest.getQuestHelperState("ch6blind") == 2)
			{
				ScriptShadows.dialogue_add_question("#201014", "DemonKnew01");
			}
			if (Script.quest.getQuestHelperState("ch6krenzedial_chalice") == 1 && Script.quest.getQuestState("main6_1") < 9)
			{
				ScriptShadows.dialogue_add_question("#201006", "Chalice01");
			}
			if (Script.quest.getQuestHelperState("ch6krenzedial_evanger") == 1 && Script.quest.getQuestState("main6_1") < 9)
			{
				ScriptShadows.dialogue_add_question("#201007", "Evanger01");
			}
			if (Script.quest.getQuestHelperState("ch6krenzedial_steel") == 1 && Script.quest.getQuestState("main3_11A") == 3)
			{
				ScriptShadows.dialogue_add_question("#201009", "Steel01");
			}
			if (Script.quest.getQuestHelperState("ch6krenzedial_demon") == 1 && Script.quest.getQuestState("main3_11A") == 4)
			{
				ScriptShadows.dialogue_add_question("#201010", "Demon01");
			}
			if (Script.quest.getQuestHelperState("ch6krenzedial_bonekey") == 1 && Script.quest.getQuestHelperState("ch5bonekey") == 2 && Script.quest.getQuestState("side5_101") < 4)
			{
				ScriptShadows.dialogue_add_question("#201011", "Bonekey01");
			}
			if (Script.quest.getQuestHelperState("ch6krenzedial_shadowhand") == 1 && Script.quest.getQuestHelperState("ch5shadowhands") == 2)
			{
				ScriptShadows.dialogue_add_question("#201012", "Shadowhand01");
			}
			if (Script.quest.getQuestHelperState("ch6krenzedial_kiri") == 1 && ScriptShadows.is_learned_player("jasker_meta") && Script.quest.getQuestState("main6_3C") == 1 && Script.quest.getQuestState("main2_12") == 11)
			{
				ScriptShadows.dialogue_add_question("#201013", "Kiri01");
			}
			// Depart is added unconditionally and last, so the menu always has a way out even when
			// every topic has been used.
			ScriptShadows.dialogue_add_question("#201005", "Depart01");
		}
		else
		{
			// First visit: the introduction chain starts here and runs Start02, then the tremor,
			// then Start03 through Start09.
			ScriptShadows.dialogue_init_add_question("#100042", "#61000", "#111", Start02);
		}
	}

	public static void Start02()
	{
		ScriptShadows.dialogue_init_add_question("#100042", "#61001", "#111", Start02Tremor);
	}

	/// <summary>
	/// Game.DoCoroutine runs the iterator over frames, so this method returns immediately and
	/// Tremors continues the chain itself.
	/// </summary>
	public static void Start02Tremor()
	{
		Game.DoCoroutine(Tremors());
	}

	/// <summary>
	/// The dialogue is hidden for the whole sequence: a 0.5 s pause, a camera shake, dust at three
	/// fixed spawn points, then 3 s more before the dialogue returns. Start03 is called only after
	/// showDialogue, so its line appears in a visible window.
	/// </summary>
	public static IEnumerator Tremors()
	{
		Script.dialogue.hideDialogue();
		yield return new WaitForSeconds(0.5f);
		Script.camera.shake(10f, 2f);
		Script.fx.spawnFX("fx_dust_falling_spawner", "dust_fall_point_01", false);
		Script.fx.spawnFX("fx_dust_falling_spawner", "dust_fall_point_02", false);
		Script.fx.spawnFX("fx_dust_falling_spawner", "dust_fall_point_03", false);
		yield return new WaitForSeconds(3f);
		ScriptShadows.show_dialogue();
		Start03();
	}

	public static void Start03()
	{
		ScriptShadows.dialogue_init_add_question("#100042", "#61002", "#111", Start04);
	}

	public static void Start04()
	{
		ScriptShadows.dialogue_init_add_question("#100042", "#61003", "#111", Start05);
	}

	public static void Start05()
	{
		ScriptShadows.dialogue_init_add_question("#100042", "#61004", "#111", Start06);
	}

	public static void Start06()
	{
		ScriptShadows.dialogue_init_add_question("#100042", "#61005", "#111", Start07);
	}

	/// <summary>
	/// The two cenotaph helper states are set before the coroutine starts, so they are already in
	/// place while the rune scene plays.
	/// </summary>
	public static void Start07()
	{
		Script.quest.setQuestHelperState("cenotaph_kyallisar", 3);
		Script.quest.setQuestHelperState("cenotaph_fallen_fef", 3);
		Game.DoCoroutine(RuneCenotaph());
	}

	/// <summary>
	/// The control form switches to devourer_meta for the cast. After the 0.5 s pause and 2.5 s
	/// into the camera transition, the travel point is enabled and made interactable. After another
	/// 3.5 s, control returns to the main character before Start08 continues the talk.
	/// </summary>
	public static IEnumerator RuneCenotaph()
	{
		Script.dialogue.hideDialogue();
		ScriptShadows.switch_to_player("devourer_meta", true);
		ScriptShadows.follow_actor("ch6_krenze");
		yield return new WaitForSeconds(0.5f);
		Script.showBark("ch6_krenze", 61006, 2f, VoiceoverManager.Priority.High);
		Script.actor.setTrigger("ch6_krenze", "MagicStart");
		Script.fx.spawnFXOnActor("fx_krenze_cast_spawner", "ch6_krenze", false);
		Script.camera.cameraTransition("ch5_oracle_travelpoint_cenotaph_flag", 2f, 3f, 1f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(2.5f);
		Script.actor.enableActor(true, "ch6_oracle_travelpoint_cenotaph");
		Script.obj.makeInteractable("ch6_oracle_travelpoint_cenotaph", true);
		yield return new WaitForSeconds(3.5f);
		Script.dialogue.showDialogue();
		ScriptShadows.switch_to_main_char();
		Start08();
	}

	public static void Start08()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61007", "#111", Start09);
	}

	/// <summary>
	/// Gives the rune scroll and sets ch6krenze to 2. The next Start therefore shows the topic menu
	/// instead of the introduction. The chain then leads straight into the Kyallisar topic, which
	/// Kyallisar01 marks as used.
	/// </summary>
	public static void Start09()
	{
		ScriptShadows.dialogue_init_add_question("#100042", "#61008", "#111", Kyallisar01);
		ScriptShadows.add_item("special_runescroll", string.Empty, null, false);
		Script.quest.setQuestHelperState("ch6krenze", 2);
	}

	public static void Depart01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100000", "#61015", "#111", Depart02);
	}

	/// <summary>
	/// The farewell is chosen from three lines; Random.Range(1, 4) gives 1 to 3, so one of the
	/// branches always runs. End is reached through the named option.
	/// </summary>
	public static void Depart02()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		int farewellIndex = Random.Range(1, 4);
		if (farewellIndex == 1)
		{
			ScriptShadows.dialogue_init("#100042", "#61016");
		}
		else if (farewellIndex == 2)
		{
			ScriptShadows.dialogue_init("#100042", "#61017");
		}
		else if (farewellIndex == 3)
		{
			ScriptShadows.dialogue_init("#100042", "#61018");
		}
		ScriptShadows.dialogue_add_question("#21001", "End");
	}

	/// <summary>
	/// Marks the topic used before any line is shown, so leaving the dialogue part-way still
	/// removes the topic from the menu.
	/// </summary>
	public static void Chalice01()
	{
		Script.quest.setQuestHelperState("ch6krenzedial_chalice", 2);
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100043", "#61019", "#111", Chalice02);
	}

	public static void Chalice02()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61020", "#111", Chalice03);
	}

	public static void Chalice03()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61021", "#111", Chalice04);
	}

	public static void Chalice04()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61022", "#111", Start);
	}

	/// <summary>
	/// Only the speaker and line differ depending on whether evia_meta has been learned; both
	/// branches lead to Evanger02.
	/// </summary>
	public static void Evanger01()
	{
		Script.quest.setQuestHelperState("ch6krenzedial_evanger", 2);
		ScriptShadows.follow_player();
		if (ScriptShadows.is_learned_player("evia_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100001", "#61023", "#111", Evanger02);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100043", "#61024", "#111", Evanger02);
		}
	}

	/// <summary>
	/// Both branches show the same line #61025; the flags only decide whether Evanger03 and
	/// Evanger04 play or the chain skips ahead to Evanger05.
	/// </summary>
	public static void Evanger02()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		if (Script.quest.getQuestHelperState("ch4drinkdone") == 2 || Script.quest.getQuestHelperState("ch4evangerfriend") == 2)
		{
			ScriptShadows.dialogue_init_add_question("#100042", "#61025", "#111", Evanger03);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100042", "#61025", "#111", Evanger05);
		}
	}

	public static void Evanger03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100043", "#61026", "#111", Evanger04);
	}

	public static void Evanger04()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61027", "#111", Evanger05);
	}

	public static void Evanger05()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61028", "#111", Start);
	}

	public static void Steel01()
	{
		Script.quest.setQuestHelperState("ch6krenzedial_steel", 2);
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100027", "#6942", "#111", Steel02);
	}

	public static void Steel02()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#6943", "#111", Steel03);
	}

	/// <summary>
	/// The extra exchange in Steel04 plays only when both blind-demon helper states are 2;
	/// otherwise the chain goes directly to Steel05.
	/// </summary>
	public static void Steel03()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init("#100042", "#6944");
		if (Script.quest.getQuestHelperState("ch1blinddemon") == 2 && Script.quest.getQuestHelperState("ch2blinddemon") == 2)
		{
			ScriptShadows.dialogue_add_question("#111", "Steel04");
		}
		else
		{
			ScriptShadows.dialogue_add_question("#111", "Steel05");
		}
	}

	public static void Steel04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100027", "#6945", "#111", Steel05);
	}

	/// <summary>
	/// Setting main3_11A to 4 closes the Steel topic, which needs 3, and opens the Demon topic,
	/// which needs 4, the next time Start builds the menu.
	/// </summary>
	public static void Steel05()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#6946", "#111", Start);
		Script.quest.setQuestState("main3_11A", 4);
	}

	public static void Cenotaph01()
	{
		Script.quest.setQuestHelperState("ch6krenzedial_cenotaph", 2);
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100043", "#61029", "#111", Cenotaph02);
	}

	/// <summary>
	/// Sets main6_1 to 2. While main6_1 stays below 9, the Kyallisar, Chalice and Evanger topics
	/// remain eligible.
	/// </summary>
	public static void Cenotaph02()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61030", "#111", Start);
		Script.quest.setQuestState("main6_1", 2);
	}

	public static void Demon01()
	{
		Script.quest.setQuestHelperState("ch6krenzedial_demon", 2);
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100027", "#61031", "#111", Demon02);
	}

	public static void Demon02()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61032", "#111", Demon03);
	}

	public static void Demon03()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61033", "#111", Demon04);
	}

	public static void Demon04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100027", "#61034", "#111", Start);
	}

	/// <summary>
	/// The Bonekey and Shadowhand topics both continue into the shared LychCrag chain. Each one
	/// only clears its own flag, so taking one does not hide the other.
	/// </summary>
	public static void Bonekey01()
	{
		Script.quest.setQuestHelperState("ch6krenzedial_bonekey", 2);
		ScriptShadows.follow_player();
		if (ScriptShadows.is_learned_player("evia_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100001", "#61035", "#111", Bonekey02);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100057", "#61036", "#111", Bonekey02);
		}
	}

	public static void Bonekey02()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61037", "#111", LychCrag01);
	}

	public static void Shadowhand01()
	{
		Script.quest.setQuestHelperState("ch6krenzedial_shadowhand", 2);
		ScriptShadows.follow_player();
		if (ScriptShadows.is_learned_player("evia_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100001", "#61038", "#111", Shadowhand02);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100058", "#61039", "#111", Shadowhand02);
		}
	}

	public static void Shadowhand02()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61040", "#111", LychCrag01);
	}

	public static void LychCrag01()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61041", "#111", LychCrag02);
	}

	public static void LychCrag02()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61042", "#111", LychCrag03);
	}

	public static void LychCrag03()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61043", "#111", Start);
	}

	public static void Kiri01()
	{
		Script.quest.setQuestHelperState("ch6krenzedial_kiri", 2);
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100022", "#61044", "#111", Kiri02);
	}

	public static void Kiri02()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61045", "#111", Kiri03);
	}

	public static void Kiri03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100022", "#61046", "#111", Kiri04);
	}

	/// <summary>
	/// Moving main6_3C from 1 to 2 also closes the Kiri topic, because the menu requires main6_3C
	/// to be 1.
	/// </summary>
	public static void Kiri04()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61047", "#111", Start);
		Script.quest.setQuestState("main6_3C", 2);
	}

	public static void DemonKnew01()
	{
		Script.quest.setQuestHelperState("ch6krenzedial_demonknew", 2);
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100027", "#61048", "#111", DemonKnew02);
	}

	public static void DemonKnew02()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61049", "#111", DemonKnew03);
	}

	public static void DemonKnew03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100027", "#61050", "#111", DemonKnew04);
	}

	public static void DemonKnew04()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61051", "#111", DemonKnew05);
	}

	public static void DemonKnew05()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61052", "#111", Start);
	}

	public static void Kyallisar01()
	{
		Script.quest.setQuestHelperState("ch6krenzedial_kyallisar", 2);
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100043", "#61053", "#111", Kyallisar02);
	}

	/// <summary>
	/// Raising main6_6 to 3 makes the Mara topic, which needs main6_6 above 1, eligible on the next
	/// Start.
	/// </summary>
	public static void Kyallisar02()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61054", "#111", Start);
		Script.quest.setQuestState("main6_6", 3);
	}

	public static void Mara01()
	{
		Script.quest.setQuestHelperState("ch6krenzedial_mara", 2);
		ScriptShadows.follow_player();
		if (ScriptShadows.is_learned_player("evia_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100001", "#61055", "#111", Mara02);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100043", "#61056", "#111", Mara02);
		}
	}

	public static void Mara02()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61057", "#111", Mara03);
	}

	public static void Mara03()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61058", "#111", Mara04);
	}

	public static void Mara04()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61059", "#111", Mara05);
	}

	public static void Mara05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100049", "#61060", "#111", Mara06);
	}

	public static void Mara06()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61061", "#111", Mara07);
	}

	public static void Mara07()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61062", "#111", Start);
	}

	public static void MaraHelp01()
	{
		Script.quest.setQuestHelperState("ch6krenzedial_marahelp", 2);
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100043", "#61063", "#111", MaraHelp02);
	}

	/// <summary>
	/// Four outcomes. If ch6graabak is 2 and shadowhand_meta or draconite_meta is learned, the
	/// player gets #61065 and then the MaraHelpGra chain. If ch6graabak is 2 but neither is
	/// learned, MaraHelpGra02 is called directly and its line replaces the current one. If
	/// ch6graabak is not 2 but one of them is learned, the player gets #61065 and then MaraHelp04.
	/// If neither condition holds, the player gets #61064, then MaraHelp03, then MaraHelp04.
	/// </summary>
	public static void MaraHelp02()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		if (Script.quest.getQuestHelperState("ch6graabak") == 2)
		{
			if (ScriptShadows.is_learned_player("shadowhand_meta") || ScriptShadows.is_learned_player("draconite_meta"))
			{
				ScriptShadows.dialogue_init("#100042", "#61065");
				ScriptShadows.dialogue_add_question("#111", "MaraHelpGra01");
			}
			else
			{
				MaraHelpGra02();
			}
		}
		else if (ScriptShadows.is_learned_player("shadowhand_meta") || ScriptShadows.is_learned_player("draconite_meta"))
		{
			ScriptShadows.dialogue_init("#100042", "#61065");
			ScriptShadows.dialogue_add_question("#111", "MaraHelp04");
		}
		else
		{
			ScriptShadows.dialogue_init("#100042", "#61064");
			ScriptShadows.dialogue_add_question("#111", "MaraHelp03");
		}
	}

	public static void MaraHelp03()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init("#100042", "#61066");
		ScriptShadows.dialogue_add_question("#111", "MaraHelp04");
	}

	/// <summary>
	/// Sets main6_6 to 10, the same value the epilogue writes.
	/// </summary>
	public static void MaraHelp04()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61076", "#111", Start);
		Script.quest.setQuestState("main6_6", 10);
	}

	public static void MaraHelpGra01()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61067", "#111", MaraHelpGra02);
	}

	public static void MaraHelpGra02()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61068", "#111", MaraHelpGra03);
	}

	public static void MaraHelpGra03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100000", "#61069", "#111", MaraHelpGra04);
	}

	public static void MaraHelpGra04()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61070", "#111", MaraHelpGra05);
	}

	public static void MaraHelpGra05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100000", "#61071", "#111", MaraHelpGra06);
	}

	public static void MaraHelpGra06()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61072", "#111", MaraHelpGra07);
	}

	public static void MaraHelpGra07()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61073", "#111", MaraHelpGra08);
	}

	public static void MaraHelpGra08()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100000", "#61074", "#111", MaraHelpGra09);
	}

	/// <summary>
	/// Setting main6_9 to 2 and making it active fulfils the Serpent topic's prerequisite (main6_9
	/// above 1) for the next menu.
	/// </summary>
	public static void MaraHelpGra09()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61075", "#111", Start);
		Script.quest.setQuestState("main6_9", 2);
		Script.quest.setQuestActive("main6_9", true);
	}

	public static void Serpent01()
	{
		Script.quest.setQuestHelperState("ch6krenzedial_serpent", 2);
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100000", "#61077", "#111", Serpent02);
	}

	public static void Serpent02()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61078", "#111", Serpent03);
	}

	public static void Serpent03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100049", "#61079", "#111", Serpent04);
	}

	public static void Serpent04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100043", "#61080", "#111", Serpent05);
	}

	public static void Serpent05()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61081", "#111", Serpent06);
	}

	public static void Serpent06()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61082", "#111", Serpent07);
	}

	/// <summary>
	/// The line is shown with no option attached; the player can move on only once RootsPortalOpen
	/// adds Serpent08.
	/// </summary>
	public static void Serpent07()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init("#100042", "#61083");
		Game.DoCoroutine(RootsPortalOpen());
	}

	/// <summary>
	/// Timeline from the start: 3 s wait, then the cast trigger; at 3.5 s the cast effect; at 4.5 s
	/// the portal actor is enabled, the camera follows it and its opened state is recorded; at 5.5
	/// s the init effect; at 5.8 s the portal effect and the option that continues to Serpent08.
	/// </summary>
	public static IEnumerator RootsPortalOpen()
	{
		yield return new WaitForSeconds(3f);
		Script.actor.setTrigger("ch6_krenze", "MagicStart");
		yield return new WaitForSeconds(0.5f);
		Script.fx.spawnFXOnActor("fx_krenze_cast_spawner", "ch6_krenze", false);
		yield return new WaitForSeconds(1f);
		Script.actor.enableActor(true, "ch5_oracle_portal");
		ScriptShadows.follow_actor("ch5_oracle_portal");
		Script.quest.setQuestHelperState("ch5_oracle_portal_opened", 2);
		yield return new WaitForSeconds(1f);
		Script.fx.spawnFX("fx_portal_init_spawner", "ch5_oracle_portal_helper", false);
		yield return new WaitForSeconds(0.3f);
		Script.fx.spawnFX("fx_portal_spawner", "ch5_oracle_portal_helper", false);
		ScriptShadows.dialogue_add_question("#111", "Serpent08");
	}

	public static void Serpent08()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61084", "#111", Serpent09);
	}

	/// <summary>
	/// Records the portal helper state as 2 when the explanation finishes, then returns to the
	/// menu.
	/// </summary>
	public static void Serpent09()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61085", "#111", Start);
		Script.quest.setQuestHelperState("ch6portal", 2);
	}

	public static void Graabak01()
	{
		Script.quest.setQuestHelperState("ch6krenzedial_graabak", 2);
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100000", "#61086", "#111", Graabak02);
	}

	public static void Graabak02()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61087", "#111", Graabak03);
	}

	public static void Graabak03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100000", "#61088", "#111", Start);
	}

	public static void KillIntro01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100043", "#61090", "#111", KillIntro02);
	}

	public static void KillIntro02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100043", "#61091", "#111", KillIntro03);
	}

	/// <summary>
	/// Offers the two answers of the confrontation: KillAttack leads to the attack scene, and
	/// KillNothing leads to a second choice.
	/// </summary>
	public static void KillIntro03()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init("#100042", "#61092");
		ScriptShadows.dialogue_add_question("#201027", "KillAttack");
		ScriptShadows.dialogue_add_question("#201028", "KillNothing");
	}

	/// <summary>
	/// Text keys serve as option labels here. KillCannotDo01 is the spared path that returns to the
	/// menu, and KillNotHere01 leads to Krenze leaving and the epilogue.
	/// </summary>
	public static void KillNothing()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init("#100042", "#61094");
		ScriptShadows.dialogue_add_question("#61095", "KillCannotDo01");
		ScriptShadows.dialogue_add_question("#61096", "KillNotHere01");
	}

	public static void KillAttack()
	{
		Script.dialogue.hideDialogue();
		Game.DoCoroutine(KillAttackCo());
	}

	/// <summary>
	/// Steps: a 1 s pause; the player turns to Krenze; 0.5 s later the player attacks ranged or
	/// melee, matching Game.player.ranged; after 0.7 s movement stops; 0.3 s later a 1 s fade
	/// starts. Two seconds after that the actor is disabled and KillAttack01 resumes the dialogue.
	/// </summary>
	public static IEnumerator KillAttackCo()
	{
		yield return new WaitForSeconds(1f);
		Script.actor.playerLookatActor("ch6_krenze");
		yield return new WaitForSeconds(0.5f);
		if (Game.player.ranged)
		{
			Game.player.Attack(PawnController.AttackType.Ranged);
		}
		else
		{
			Game.player.Attack(PawnController.AttackType.Melee);
		}
		yield return new WaitForSeconds(0.7f);
		Game.player.StopMovement(false);
		yield return new WaitForSeconds(0.3f);
		Script.actor.fadeOut("ch6_krenze", 1f);
		yield return new WaitForSeconds(2f);
		Script.actor.enableActor(false, "ch6_krenze");
		KillAttack01();
	}

	/// <summary>
	/// Cruelty is added when the aftermath line is set up; Epilog01 then brings Krenze back for the
	/// shared ending.
	/// </summary>
	public static void KillAttack01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100043", "#61093", "#111", Epilog01);
		Script.karma.increaseCruelty();
	}

	public static void KillCannotDo01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100043", "#61097", "#111", KillCannotDo02);
	}

	public static void KillCannotDo02()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61098", "#111", KillCannotDo03);
	}

	/// <summary>
	/// Setting ch6doublebluff to 2 and failing main6_7 ensures that later calls to Start skip the
	/// confrontation and open the menu with the double-bluff greetings and the MaraHelp topic. An
	/// ally or equality outcome (g3ally or g4equal at 2) also sets ch6graabak, which MaraHelp02
	/// later uses to choose the Graabak chain.
	/// </summary>
	public static void KillCannotDo03()
	{
		Script.quest.setQuestHelperState("ch6doublebluff", 2);
		ScriptShadows.follow_actor("ch6_krenze");
		Script.quest.setQuestFailed("main6_7", 3);
		Script.quest.setQuestState("main6_6", 9);
		if (Script.quest.getQuestHelperState("g3ally") == 2 || Script.quest.getQuestHelperState("g4equal") == 2)
		{
			ScriptShadows.dialogue_init_add_question("#100042", "#61099", "#111", Start);
			Script.quest.setQuestHelperState("ch6graabak", 2);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100042", "#61124", "#111", Start);
		}
		Script.karma.increaseMercy();
	}

	public static void KillNotHere01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100043", "#61134", "#111", KillNotHere02);
	}

	public static void KillNotHere02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100049", "#61135", "#111", KillNotHereFadeout);
	}

	/// <summary>
	/// CallWithDelay waits 1.5 s, longer than the 1.3 s fade, so KillNotHere03 shows the next line
	/// only after Krenze has faded.
	/// </summary>
	public static void KillNotHereFadeout()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		Script.dialogue.hideDialogue();
		Script.actor.fadeOut("ch6_krenze", 1.3f);
		Script.CallWithDelay(1.5f, KillNotHere03);
	}

	public static void KillNotHere03()
	{
		Script.dialogue.showDialogue();
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100043", "#61143", "#111", Epilog01);
	}

	/// <summary>
	/// Both the attack path, which disabled the actor, and the leave path, which faded it out,
	/// arrive here. The actor is re-enabled, moved to the epilogue point and faded back in before
	/// facing is set.
	/// </summary>
	public static void Epilog01()
	{
		Script.actor.enableActor(true, "ch6_krenze");
		Script.actor.actorTeleport("ch6_krenze", "krenze_epilog_helper");
		Script.actor.fadeIn("ch6_krenze", 1f);
		Script.actor.actorLookatPlayer("ch6_krenze");
		Script.actor.playerLookatActor("ch6_krenze");
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61125", "#111", Epilog02);
	}

	public static void Epilog02()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61126", "#111", Epilog03);
	}

	public static void Epilog03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100000", "#61127", "#111", Epilog04);
	}

	/// <summary>
	/// Marks Krenze as fled with ch6krenzefled at 2, which End reads to remove the actor once the
	/// dialogue closes.
	/// </summary>
	public static void Epilog04()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61128", "#111", End);
		Script.quest.setQuestFailed("main6_7", 3);
		Script.quest.setQuestState("main6_6", 10);
		Script.quest.setQuestHelperState("ch6krenzefled", 2);
	}

	/// <summary>
	/// Every path that leaves the conversation runs this.
	/// </summary>
	public static void End()
	{
		Script.dialogue.endDialogue(true);
		// Any main4_5 state from 2 to 5 is failed with 6 whenever this conversation ends; other
		// states are left untouched.
		if (Script.quest.getQuestState("main4_5") > 1 && Script.quest.getQuestState("main4_5") < 6)
		{
			Script.quest.setQuestFailed("main4_5", 6);
		}
		// Fades the actor for 1 s, then disables it through DisableKrenze at the same delay, so it
		// disappears only after the fade.
		if (Script.quest.getQuestHelperState("ch6krenzefled") == 2)
		{
			Script.actor.fadeOut("ch6_krenze", 1f);
			Script.CallWithDelay(1f, DisableKrenze);
		}
		// Moving from 2 to 3 keeps the menu available (it requires 2 or more), while the autosave
		// runs only on the first End after the introduction.
		if (Script.quest.getQuestHelperState("ch6krenze") == 2)
		{
			Script.quest.setQuestHelperState("ch6krenze", 3);
			ScriptShadows.autosave(false);
		}
	}

	/// <summary>
	/// Serves as the delayed callback for End, which needs a method with no parameters to pass to
	/// CallWithDelay.
	/// </summary>
	public static void DisableKrenze()
	{
		Script.actor.enableActor(false, "ch6_krenze");
	}
}
