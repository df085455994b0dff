/*
 * Drives a branching cutscene conversation as a chain of static steps: each step points the
 * camera, shows one line through dialogue_init and offers answers through dialogue_add_question,
 * whose second argument matches the name of the step to run next, so renaming a step means
 * updating every string that names it. Start runs first, and Start_10 picks the Evia branch if
 * "eria" is enabled and the Carissa branch otherwise; the Evia branch can also fall through into
 * the Carissa one. Timed staging such as kicks, torture touches, character swaps and the soul tear
 * runs in coroutines that hide the dialogue, wait, and then call the next step directly, which
 * shows the dialogue again. Both branches meet in End, FadeIn and FadeOut, which clear the scene
 * and update the quests. Steps pass facts to later steps through quest helper states, and the
 * screen fade is shared through PostFX.sleepStrength.
 */
using UnityEngine;
using System.Collections;
using LorvoZa.ImageEffects;

/// <summary>
/// Holds only static methods; steps are reached by name from dialogue answers, or by direct calls
/// from the coroutines when their waits end.
/// </summary>
public static class dialogue_kyallisar_torture 
{
    static Game.MethodNoArgs alt;
    public static void Start()
    {
        // The four scene actors turn toward the player before the player is turned to face
        // valkarin_npc.
        ScriptShadows.look_at_player("ch4_mara");
		ScriptShadows.look_at_player("mara_devourer");
        ScriptShadows.look_at_player("valkarin_npc");
        ScriptShadows.look_at_player("valkarin_devourer");

        ScriptShadows.player_look_at("valkarin_npc");
		ScriptShadows.follow_actor("ch4_mara");

        // Each step replaces the shown line with dialogue_init and then adds its answers; a step
        // whose only answer is "#111" just advances to the step it names.
        ScriptShadows.dialogue_init("#100092", "#14800");
        ScriptShadows.dialogue_add_question("#111", "Start_01");
    }

    public static void Start_01()
    {
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14801");
        ScriptShadows.dialogue_add_question("#111", "Start_02");
    }

	public static void Start_02()
    {
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14802");
        ScriptShadows.dialogue_add_question("#111", "Start_03");
    }	

	public static void Start_03()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14803");
        ScriptShadows.dialogue_add_question("#111", "Start_04");
	}

    public static void Start_04()
    {
        // FadeInCo runs alongside the dialogue rather than blocking it, so this line appears while
        // the screen is still clearing.
        Game.DoCoroutine(FadeInCo());
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14804");
        ScriptShadows.dialogue_add_question("#111", "Start_05");
    }
	/// <summary>
	/// Lowers PostFX.sleepStrength by 0.5 per second, one step per frame, until it reaches 0. From
	/// 1 this takes 2 seconds; at 0 or below the loop never runs and the coroutine ends at once. It
	/// is started here and again in FadeIn.
	/// </summary>
	public static IEnumerator FadeInCo()
	{
		while(PostFX.sleepStrength > 0)
		{
			// Mathf.Max keeps the last step from going below zero: at 0.01 with a 0.033 s frame,
			// 0.01 - 0.0165 would be negative, so 0 is stored and the loop ends.
			PostFX.sleepStrength = Mathf.Max(0f, PostFX.sleepStrength - Time.deltaTime * 0.5f);
			
			// Resuming once per frame and scaling by Time.deltaTime makes the fade take the same
			// time at any frame rate.
			yield return new WaitForEndOfFrame();
		}
	}
	
	public static void Start_05()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14805");
        ScriptShadows.dialogue_add_question("#111", "Start_06");
	}

	public static void Start_06()
	{
		ScriptShadows.follow_actor("valkarin_npc");
		// Only the first enabled character in the order Kalig, eria, archer picks the line. If
		// none of them is enabled, no dialogue_init runs and only the answer below is added.
		if(ScriptShadows.is_enabled_player("Kalig"))
		{
        	ScriptShadows.dialogue_init("#100061", "#14806");
		}
		else if(ScriptShadows.is_enabled_player("eria"))
		{
        	ScriptShadows.dialogue_init("#100061", "#14807");
		}
		else if(ScriptShadows.is_enabled_player("archer"))
		{
        	ScriptShadows.dialogue_init("#100061", "#14808");
		}
        ScriptShadows.dialogue_add_question("#111", "Start_07");
	}

	public static void Start_07()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14809");
        ScriptShadows.dialogue_add_question("#111", "Start_08");
	}

	public static void Start_08()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14810");
        ScriptShadows.dialogue_add_question("#111", "Start_09");
	}

	public static void Start_09()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100000", "#14811");
        ScriptShadows.dialogue_add_question("#111", "Start_10");
	}

	public static void Start_10()
	{
		ScriptShadows.follow_actor("ch4_mara");
		// The branch rests on whether "eria" is enabled at this moment; main4_10 records it as
		// state 2 for the Evia branch and 3 for the Carissa branch. EviaFinal_08 also stores 3
		// when the Evia branch hands over to Carissa.
		if(ScriptShadows.is_enabled_player("eria"))
		{
        	ScriptShadows.dialogue_init("#100092", "#14812");
        	ScriptShadows.dialogue_add_question("#111", "Evia_Start_00");
            Script.quest.setQuestState("main4_10", 2);
		}
		else
		{
        	ScriptShadows.dialogue_init("#100092", "#14813");
        	ScriptShadows.dialogue_add_question("#111", "Carissa_Start_00");
            Script.quest.setQuestState("main4_10", 3);
		}
	}

	public static void Evia_Start_00()
	{
		// Staging steps only start a coroutine and return; the coroutine calls the next step when
		// its waits are done, so no answer is added here.
		Game.DoCoroutine(SwitchToEvia());
	}

	/// <summary>
	/// Timeline: dialogue hidden, 0.5 s, kick cast at the player, 1.2 s, control switched to eria
	/// with weapon models hidden, 1.5 s, dialogue shown and Evia_Start_01 called; 3.2 s in total.
	/// </summary>
	public static IEnumerator SwitchToEvia()
	{
		ScriptShadows.follow_actor("valkarin_npc");
        Script.dialogue.hideDialogue();
		yield return new WaitForSeconds(0.5f);

		// valkarin_devourer casts here whatever world is active, unlike SwitchToCarissa, which
		// checks Game.isDreamworld.
		Script.actor.cast("valkarin_devourer", "valkarin_dream_kick", Game.player.gameObject, null);

		yield return new WaitForSeconds(1.2f);

		ScriptShadows.switch_to_player("eria", true);
		Game.player.SetWeaponModelsEnabled(false);
		yield return new WaitForSeconds(1.5f);

        // This undoes the hideDialogue above; Evia_Start_01 and the steps after it never call
        // showDialogue themselves.
        Script.dialogue.showDialogue();
		Evia_Start_01();
	}

	public static void Evia_Start_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100001", "#14814");
        ScriptShadows.dialogue_add_question("#111", "Evia_Start_02");
	}

	public static void Evia_Start_02()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14815");
        ScriptShadows.dialogue_add_question("#111", "Evia_Start_03");
	}

	public static void Evia_Start_03()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100001", "#14816");
        ScriptShadows.dialogue_add_question("#111", "Evia_Start_04");
	}

	public static void Evia_Start_04()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14817");
        // Release and escape lead to further questions, while EviaNothing_01 goes straight to
        // EviaFinal_01, the ending of the Evia branch that hands over to Carissa.
        ScriptShadows.dialogue_add_question("#14818", "EviaRelease_01");
        ScriptShadows.dialogue_add_question("#14819", "EviaEscape_01");
        ScriptShadows.dialogue_add_question("#14820", "EviaNothing_01");
	}

	public static void EviaRelease_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100001", "#14821");
        ScriptShadows.dialogue_add_question("#111", "EviaRelease_02");
	}

	public static void EviaRelease_02()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14822");
        ScriptShadows.dialogue_add_question("#111", "EviaRelease_03");
	}

	public static void EviaRelease_03()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14823");
        // EviaEscape_02 offers the same three answers, so the release and escape paths rejoin at
        // the same steps.
        ScriptShadows.dialogue_add_question("#14824", "EviaKrenze_01");
        ScriptShadows.dialogue_add_question("#14825", "EviaNoIdea_01");
        ScriptShadows.dialogue_add_question("#14820", "EviaNothing_01");
	}

	public static void EviaEscape_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100001", "#14826");
        ScriptShadows.dialogue_add_question("#111", "EviaEscape_02");
	}

	public static void EviaEscape_02()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14827");
        ScriptShadows.dialogue_add_question("#14824", "EviaKrenze_01");
        ScriptShadows.dialogue_add_question("#14825", "EviaNoIdea_01");
        ScriptShadows.dialogue_add_question("#14820", "EviaNothing_01");
	}

	public static void EviaKrenze_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100001", "#14828");
        ScriptShadows.dialogue_add_question("#111", "EviaKrenze_02");
	}

	public static void EviaKrenze_02()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14829");
        ScriptShadows.dialogue_add_question("#14830", "EviaWeeks_01");
        ScriptShadows.dialogue_add_question("#14825", "EviaNoIdea_01");
        ScriptShadows.dialogue_add_question("#14820", "EviaNothing_01");
	}

	public static void EviaWeeks_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100001", "#14831");
        ScriptShadows.dialogue_add_question("#111", "EviaWeeks_02");
	}

	public static void EviaWeeks_02()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14832");
        // EviaSummon_01 reaches Carissa02_01 after four lines, while EviaCarissa_01 leads into the
        // first lie sequence through EviaLie_01.
        ScriptShadows.dialogue_add_question("#14833", "EviaSummon_01");
		ScriptShadows.dialogue_add_question("#14834", "EviaCarissa_01");
        ScriptShadows.dialogue_add_question("#14820", "EviaNothing_01");
	}

	public static void EviaSummon_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100001", "#14835");
        ScriptShadows.dialogue_add_question("#111", "EviaSummon_02");
	}

	public static void EviaSummon_02()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14836");
        ScriptShadows.dialogue_add_question("#111", "EviaSummon_03");
	}

	public static void EviaSummon_03()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14837");
        ScriptShadows.dialogue_add_question("#111", "EviaSummon_04");
	}

	public static void EviaSummon_04()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14838");
        ScriptShadows.dialogue_add_question("#111", "Carissa02_01");
	}

	public static void EviaCarissa_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100001", "#14839");
		// This answer skips the ch4eviacrux test made in EviaNoIdea_01 and always starts the lie
		// sequence with its torture touch.
		ScriptShadows.dialogue_add_question("#111", "EviaLie_01");
	}

	/// <summary>
	/// Reached from EviaSummon_04 and again from EviaLie_04 after each lie sequence, so it can be
	/// shown more than once; writing the same helper state again leaves it unchanged.
	/// </summary>
	public static void Carissa02_01()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14840");
        // Only EviaCrucible_01 leads to the soul tear that closes the Evia branch; the other two
        // answers end in EviaFinal_01 and the hand-over to Carissa.
        ScriptShadows.dialogue_add_question("#14841", "EviaCrucible_01");
        ScriptShadows.dialogue_add_question("#14842", "EviaTaymuria_01");
        ScriptShadows.dialogue_add_question("#14820", "EviaNothing_01");

		// EviaNoIdea_01 reads this to choose between the full lie sequence and the shorter lie
		// lines.
		Script.quest.setQuestHelperState("ch4eviacrux", 2);
	}

	public static void EviaCrucible_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100001", "#14843");
        ScriptShadows.dialogue_add_question("#111", "EviaCrucible_02");
	}

	public static void EviaCrucible_02()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14844");
        ScriptShadows.dialogue_add_question("#111", "EviaCrucible_03");
	}

	public static void EviaCrucible_03()
	{		
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14845");
        ScriptShadows.dialogue_add_question("#111", "EviaCrucible_04");
	}

	public static void EviaCrucible_04()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14846");
        ScriptShadows.dialogue_add_question("#111", "EviaCrucible_05");
	}

	public static void EviaCrucible_05()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14847");
        ScriptShadows.dialogue_add_question("#111", "EviaCrucible_06");
	}

	public static void EviaCrucible_06()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14848");
        ScriptShadows.dialogue_add_question("#111", "EviaCrucible_07");
	}

	public static void EviaCrucible_07()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14849");
        ScriptShadows.dialogue_add_question("#111", "EviaCrucible_08");
	}

	public static void EviaCrucible_08()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14850");
        ScriptShadows.dialogue_add_question("#111", "EviaCrucible_09");
	}

	public static void EviaCrucible_09()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14851");
        ScriptShadows.dialogue_add_question("#111", "EviaCrucible_10");

		// main4_10 is finished and the 50000 exp granted once, in FadeOut, after the soul-tear
		// sequence.
		Script.quest.setQuestHelperState("ch4eviahelpful", 2);
	}

	public static void EviaCrucible_10()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100001", "#14852");
		// SoulTearEvia passes false, so after the soul tear this branch goes straight to End with
		// no closing line.
		ScriptShadows.dialogue_add_question("#111", "SoulTearEvia");
	}

	public static void EviaTaymuria_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100001", "#14853");
		// ch4lyingevia is 2 once a lie has been recorded by EviaLie_04 or EviaLieOnce_01; then
		// EviaLieSecond_01 runs, otherwise EviaLieOnce_01 runs and sets it. Both go on to
		// EviaFinal_01.
		if(Script.quest.getQuestHelperState("ch4lyingevia") == 2)
		{
			ScriptShadows.dialogue_add_question("#111", "EviaLieSecond_01");
		}
		else
		{
			ScriptShadows.dialogue_add_question("#111", "EviaLieOnce_01");
		}
	}

	public static void EviaNoIdea_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100001", "#14854");

		// While ch4eviacrux isn't 2, EviaLie_01 runs, with its torture touch and a return to
		// Carissa02_01; once it is 2, the same answer goes to EviaLieOnce_01 or EviaLieSecond_01
		// by the same ch4lyingevia test as EviaTaymuria_01.
		if(Script.quest.getQuestHelperState("ch4eviacrux") == 2)
		{
			if(Script.quest.getQuestHelperState("ch4lyingevia") == 2)
			{
				ScriptShadows.dialogue_add_question("#111", "EviaLieSecond_01");
			}
			else
			{
				ScriptShadows.dialogue_add_question("#111", "EviaLieOnce_01");
			}
		}
		else
		{
			ScriptShadows.dialogue_add_question("#111", "EviaLie_01");
		}	
	}

	public static void EviaNothing_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100001", "#14855");
        ScriptShadows.dialogue_add_question("#111", "EviaFinal_01");
	}

	public static void EviaLie_01()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14856");
        ScriptShadows.dialogue_add_question("#111", "EviaLie_02");
	}

	public static void EviaLie_02()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14857");
        ScriptShadows.dialogue_add_question("#111", "EviaLieFx");
	}

	public static void EviaLieFx()
	{
		Game.DoCoroutine(EviaLieFxCo());
	}

	/// <summary>
	/// Timeline: dialogue hidden, torture touch cast at the player, 1 s, special_index 5 with
	/// special_speed_mult 1.6, 0.1 s, special_index back to 0, 3 s, EviaLie_03; 4.1 s in total.
	/// EviaLieFinalFxCo, Carissa_Torture_01Co, CarissaTorture02FxCo and CarissaTorture03FxCo repeat
	/// this pattern, so a timing change has to be made in each copy.
	/// </summary>
	public static IEnumerator EviaLieFxCo()
	{
		ScriptShadows.follow_player();
		Script.dialogue.hideDialogue();

		Script.actor.cast("valkarin_npc", "valkarin_torture_touch", Game.player.gameObject);
		yield return new WaitForSeconds(1f);
        // special_index holds 5 only through the 0.1 s wait below before it is reset to 0, so the
        // value stays set for just a few frames.
        Game.player.animator.SetInteger("special_index", 5);
        // special_speed_mult stays at 1.6 after the pulse; nothing in these steps sets it back.
        Game.player.SetAnimatorFloat("special_speed_mult", 1.6f);

		yield return new WaitForSeconds(0.1f);
        Game.player.animator.SetInteger("special_index", 0);

		yield return new WaitForSeconds(3f);

		EviaLie_03();
	}

	public static void EviaLie_03()
	{
        // Undoes the hideDialogue from EviaLieFxCo, which calls this step when its waits are done.
        Script.dialogue.showDialogue();
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100001", "#14858");
        ScriptShadows.dialogue_add_question("#111", "EviaLie_04");
	}

	public static void EviaLie_04()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14859");
        ScriptShadows.dialogue_add_question("#111", "Carissa02_01");

		// Recording the lie here makes a later lie through EviaTaymuria_01 go to EviaLieSecond_01
		// instead of EviaLieOnce_01.
		Script.quest.setQuestHelperState("ch4lyingevia", 2);
	}

	public static void EviaLieOnce_01()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14860");
        ScriptShadows.dialogue_add_question("#111", "EviaFinal_01");
		Script.quest.setQuestHelperState("ch4lyingevia", 2);
	}

	/// <summary>
	/// Sets no helper state, since it only runs when ch4lyingevia is already 2.
	/// </summary>
	public static void EviaLieSecond_01()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14861");
        ScriptShadows.dialogue_add_question("#111", "EviaFinal_01");
	}

	public static void EviaFinal_01()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14862");
        ScriptShadows.dialogue_add_question("#111", "EviaLieFinalFx");
	}

	public static void EviaLieFinalFx()
	{
		Game.DoCoroutine(EviaLieFinalFxCo());
	}

	/// <summary>
	/// Same staging as EviaLieFxCo, with an extra follow_player after the pulse; it ends in
	/// EviaFinal_02, which shows the dialogue again.
	/// </summary>
	public static IEnumerator EviaLieFinalFxCo()
	{
		ScriptShadows.follow_player();
		Script.dialogue.hideDialogue();

		Script.actor.cast("valkarin_npc", "valkarin_torture_touch", Game.player.gameObject);
		yield return new WaitForSeconds(1f);
        Game.player.animator.SetInteger("special_index", 5);
        Game.player.SetAnimatorFloat("special_speed_mult", 1.6f);

		yield return new WaitForSeconds(0.1f);
        Game.player.animator.SetInteger("special_index", 0);
		ScriptShadows.follow_player();

		yield return new WaitForSeconds(3f);

		EviaFinal_02();
	}

	public static void EviaFinal_02()
	{
        Script.dialogue.showDialogue();
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100001", "#14863");
        ScriptShadows.dialogue_add_question("#111", "EviaFinal_03");
	}

	public static void EviaFinal_03()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14864");
        ScriptShadows.dialogue_add_question("#111", "EviaFinal_04");
	}

	public static void EviaFinal_04()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100001", "#14865");
        ScriptShadows.dialogue_add_question("#111", "EviaFinal_05");
	}

	public static void EviaFinal_05()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14866");
        ScriptShadows.dialogue_add_question("#111", "EviaFinal_06");
	}

	public static void EviaFinal_06()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14867");
        ScriptShadows.dialogue_add_question("#111", "EviaFinal_07");
	}

	public static void EviaFinal_07()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14868");
        ScriptShadows.dialogue_add_question("#111", "EviaFinal_08");
	}

	public static void EviaFinal_08()
	{		
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14869");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Start_00"); // to meta

        // State 3 is the value Start_10 stores for the Carissa branch, and it is set before
        // SwitchToCarissa runs, so main4_10 is the same whether that branch is entered directly or
        // through this hand-over.
        Script.quest.setQuestState("main4_10", 3);
	}

	public static void Carissa_Start_00()
	{
		Game.DoCoroutine(SwitchToCarissa());
	}

	/// <summary>
	/// Same 3.2 s timeline as SwitchToEvia, but it switches to carissa_meta and picks the caster by
	/// world: valkarin_devourer in the dreamworld, valkarin_npc otherwise.
	/// </summary>
	public static IEnumerator SwitchToCarissa()
	{
		ScriptShadows.follow_actor("valkarin_npc");
        Script.dialogue.hideDialogue();
		yield return new WaitForSeconds(0.5f);

		if(Game.isDreamworld)
		{
			Script.actor.cast("valkarin_devourer", "valkarin_dream_kick", Game.player.gameObject, null);
		}
		else
		{
			Script.actor.cast("valkarin_npc", "valkarin_dream_kick", Game.player.gameObject, null);
		}

		yield return new WaitForSeconds(1.2f);

		ScriptShadows.switch_to_player("carissa_meta", true);
		Game.player.SetWeaponModelsEnabled(false);
		yield return new WaitForSeconds(1.5f);

        Script.dialogue.showDialogue();
		Carissa_Start_01();
	}

	public static void Carissa_Start_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#14870");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Start_02");
	}

	public static void Carissa_Start_02()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14871");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Start_03");
	}

	public static void Carissa_Start_03()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#14872");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Start_04");
	}

	public static void Carissa_Start_04()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14873");
        // Carissa_Master_01, and the Lucky and Krenze answers of Carissa_Know_02, all lead to
        // Carissa_Torture_01, while Carissa_Never_01 skips the first two torture scenes and goes
        // to Carissa_Final_01.
        ScriptShadows.dialogue_add_question("#14874", "Carissa_Master_01");
        ScriptShadows.dialogue_add_question("#14875", "Carissa_Know_01");
        ScriptShadows.dialogue_add_question("#14876", "Carissa_Never_01");
	}

	public static void Carissa_Master_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#14877");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Torture_01");
	}

	public static void Carissa_Know_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#14878");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Know_02");
	}

	public static void Carissa_Know_02()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14879");
        ScriptShadows.dialogue_add_question("#14880", "Carissa_Lucky_01");
        ScriptShadows.dialogue_add_question("#14881", "Carissa_Krenze_01");
        ScriptShadows.dialogue_add_question("#14876", "Carissa_Never_01");
	}

	public static void Carissa_Lucky_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#14882");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Lucky_02");
	}

	public static void Carissa_Lucky_02()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14883");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Torture_01");
	}

	public static void Carissa_Krenze_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#14884");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Krenze_02");
	}

	public static void Carissa_Krenze_02()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14885");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Krenze_03");
	}

	public static void Carissa_Krenze_03()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14886");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Torture_01");
	}

	public static void Carissa_Torture_01()
	{
		Game.DoCoroutine(Carissa_Torture_01Co());
	}

	public static IEnumerator Carissa_Torture_01Co()
	{
		ScriptShadows.follow_player();
		Script.dialogue.hideDialogue();

		Script.actor.cast("valkarin_npc", "valkarin_torture_touch", Game.player.gameObject);
		yield return new WaitForSeconds(1f);
        Game.player.animator.SetInteger("special_index", 5);
        Game.player.SetAnimatorFloat("special_speed_mult", 1.6f);

		yield return new WaitForSeconds(0.1f);
        Game.player.animator.SetInteger("special_index", 0);
		ScriptShadows.follow_player();

		yield return new WaitForSeconds(3f);

		Carissa_Torture_01_01();
	}

	public static void Carissa_Torture_01_01()
	{
        Script.dialogue.showDialogue();
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#14887");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Torture_02");
	}

	public static void Carissa_Torture_02()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14888");
        ScriptShadows.dialogue_add_question("#111", "CarissaTortureFx");
	}

	/// <summary>
	/// Unlike the other staging steps, this uses Script.CallWithDelay instead of a coroutine and
	/// plays no animator pulse; Carissa_Torture_03 shows the dialogue again after 3 s.
	/// </summary>
	public static void CarissaTortureFx()
	{
		ScriptShadows.follow_actor("valkarin_npc");
		Script.dialogue.hideDialogue();

		Script.actor.cast("valkarin_npc", "valkarin_torture_touch", Game.player.gameObject);

		Script.CallWithDelay(3f, Carissa_Torture_03);
	}

	public static void Carissa_Torture_03()
	{
        Script.dialogue.showDialogue();
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14889");
        ScriptShadows.dialogue_add_question("#14890", "Carissa_Unpleasant_01");
        ScriptShadows.dialogue_add_question("#14891", "Carissa_Tickles_01");
        ScriptShadows.dialogue_add_question("#14876", "Carissa_Never_01");

		// ch4carissatorture is set here and again in Carissa_Final_08; every path into
		// Carissa_Post_01 passes through one of the two, so it is 2 by the time the soul tear
		// starts.
		Script.quest.setQuestHelperState("ch4carissatorture", 2);
	}

	public static void Carissa_Unpleasant_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#14892");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Joke_01");
	}

	public static void Carissa_Tickles_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#14893");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Joke_01");
	}

	public static void Carissa_Joke_01()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14894");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Joke_02");
	}

	public static void Carissa_Joke_02()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14895");
        // Plan goes on to Carissa_Post_01 with no further torture; Thumb and Never both go to
        // Carissa_Final_01 and its two further torture scenes.
        ScriptShadows.dialogue_add_question("#14896", "Carissa_Plan_01");
        ScriptShadows.dialogue_add_question("#14897", "Carissa_Thumb_01");
        ScriptShadows.dialogue_add_question("#14876", "Carissa_Never_01");
	}

	public static void Carissa_Plan_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#14898");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Plan_02");
	}

	public static void Carissa_Plan_02()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14899");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Plan_03");
	}

	public static void Carissa_Plan_03()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14900");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Post_01");
	}

	public static void Carissa_Thumb_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#14901");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Thumb_02");
	}

	public static void Carissa_Thumb_02()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14902");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Final_01");
	}

	public static void Carissa_Never_01()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#14903");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Never_02");
	}

	public static void Carissa_Never_02()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14904");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Final_01");
	}

	public static void Carissa_Final_01()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14905");
        ScriptShadows.dialogue_add_question("#111", "CarissaTorture02Fx");
	}

	public static void CarissaTorture02Fx()
	{
		Game.DoCoroutine(CarissaTorture02FxCo());
	}

	public static IEnumerator CarissaTorture02FxCo()
	{
		ScriptShadows.follow_player();
		Script.dialogue.hideDialogue();

		Script.actor.cast("valkarin_npc", "valkarin_torture_touch", Game.player.gameObject);
		yield return new WaitForSeconds(1f);
        Game.player.animator.SetInteger("special_index", 5);
        Game.player.SetAnimatorFloat("special_speed_mult", 1.6f);

		yield return new WaitForSeconds(0.1f);
        Game.player.animator.SetInteger("special_index", 0);
		ScriptShadows.follow_player();

		yield return new WaitForSeconds(3f);

		Carissa_Final_02();
	}

	public static void Carissa_Final_02()
	{
        Script.dialogue.showDialogue();
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#14906");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Final_03");
	}

	public static void Carissa_Final_03()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14907");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Final_04");
	}

	public static void Carissa_Final_04()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14908");
        ScriptShadows.dialogue_add_question("#111", "CarissaTorture03Fx");
	}

	public static void CarissaTorture03Fx()
	{
		Game.DoCoroutine(CarissaTorture03FxCo());
	}

	public static IEnumerator CarissaTorture03FxCo()
	{
		ScriptShadows.follow_player();
		Script.dialogue.hideDialogue();

		Script.actor.cast("valkarin_npc", "valkarin_torture_touch", Game.player.gameObject);
		yield return new WaitForSeconds(1f);
        Game.player.animator.SetInteger("special_index", 5);
        Game.player.SetAnimatorFloat("special_speed_mult", 1.6f);

		yield return new WaitForSeconds(0.1f);
        Game.player.animator.SetInteger("special_index", 0);
		ScriptShadows.follow_player();

		yield return new WaitForSeconds(3f);

		Carissa_Final_05();
	}

	public static void Carissa_Final_05()
	{
        Script.dialogue.showDialogue();
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#14909");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Final_06");
	}

	public static void Carissa_Final_06()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14910");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Final_07");
	}

	public static void Carissa_Final_07()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14911");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Final_08");
	}

	public static void Carissa_Final_08()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14912");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Post_01");

		Script.quest.setQuestHelperState("ch4carissatorture", 2);
	}

	public static void Carissa_Post_01()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14913");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Post_02");
	}

	public static void Carissa_Post_02()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14914");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Post_03");
	}

	public static void Carissa_Post_03()
	{
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100000", "#14915");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Post_04");
	}

	public static void Carissa_Post_04()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14916");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Post_05");
	}

	public static void Carissa_Post_05()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14917");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Post_06");
	}

	public static void Carissa_Post_06()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14918");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Post_07");
	}

	public static void Carissa_Post_07()
	{
		ScriptShadows.follow_actor("ch4_mara");

        ScriptShadows.dialogue_init("#100092", "#14919");
        ScriptShadows.dialogue_add_question("#111", "Carissa_Post_08");
	}

	public static void Carissa_Post_08()
	{
		ScriptShadows.follow_actor("valkarin_npc");

        ScriptShadows.dialogue_init("#100061", "#14920");
        // SoulTearCarissa passes true, so the soul tear ends in Carissa_Post_09 instead of going
        // straight to End.
        ScriptShadows.dialogue_add_question("#111", "SoulTearCarissa");
	}

	/// <summary>
	/// Called from SoulTearCo after the screen has faded; its "End" answer hands over to End, which
	/// hides the dialogue again.
	/// </summary>
	public static void Carissa_Post_09()
	{
        Script.dialogue.showDialogue();
		ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100000", "#14921");
        ScriptShadows.dialogue_add_question("#111", "End");

		// FadeIn repeats this devourer_meta and spirit setup, so it is applied on both endings;
		// here it runs before the closing line is answered.
		PlayerController meta = Game.Instance.GetUsablePlayer("devourer_meta");
		meta.switcherType = WorldType.DREAMWORLD;
        ScriptShadows.switch_to_player("spirit", false);
	}

	public static void SoulTearCarissa()
	{	
		Game.DoCoroutine(SoulTearCo(true));
	}

	public static void SoulTearEvia()
	{
		Game.DoCoroutine(SoulTearCo(false));
	}

	/// <summary>
	/// Timeline: dialogue hidden and switch to spirit, 1.5 s, soul tear cast, 0.5 s, FX spawned and
	/// special_index 2 pulsed for 0.1 s, 0.8 s, projectile spawned and followed by the camera, 1.5
	/// s, Fadeout started, 3 s, next step; about 7.4 s in total.
	/// </summary>
	public static IEnumerator SoulTearCo(bool endBark)
	{		
		Script.dialogue.hideDialogue();

		ScriptShadows.switch_to_player("spirit", false);
		yield return new WaitForSeconds(1.5f);

		// This cast names no target, unlike the kick and torture casts, which aim at
		// Game.player.gameObject.
		Script.actor.cast("valkarin_devourer", "valkarin_soul_tear");
		yield return new WaitForSeconds(0.5f);

		Script.fx.spawnFX("fx_soul_eat_alt_spawner", "fx_soul_tear_helper");

        Game.player.animator.SetInteger("special_index", 2);
        // This sets special_speed_mult2, not the special_speed_mult used by the torture pulses.
        Game.player.SetAnimatorFloat("special_speed_mult2", 0.4f);
		yield return new WaitForSeconds(0.1f);
        Game.player.animator.SetInteger("special_index", 0);

		yield return new WaitForSeconds(0.8f);

        Game.player.animator.SetInteger("special_index", 0);

		// mapScript is cast with as, so on a map whose script isn't a ch4_prison_mapscript the
		// cast yields null and reading soulEatProjectile throws a NullReferenceException; this
		// coroutine must run only on that map.
		Projectile proj = Script.fx.spawnFollowingProjectileFromHelper((Game.Instance.mapScript as ch4_prison_mapscript).soulEatProjectile, "fx_torture_helper", "fx_sout_to_valkarin_helper", 3f);
		// The camera stays on the projectile after this; Carissa_Post_09 points it back with
		// follow_player, while End sets no camera target.
		Script.camera._cameraFollow(proj.gameObject);
		yield return new WaitForSeconds(1.5f);

		// Fadeout isn't waited on and runs during the 3 s wait below; rising 0.7 per second from
		// 0, it reaches 1 after about 1.43 s, well inside that wait.
		Game.DoCoroutine(Fadeout());

		yield return new WaitForSeconds(3f);

		if(endBark)
		{
			Carissa_Post_09();
		}
		else
		{
			End();
		}
	}

	/// <summary>
	/// Mirror of FadeInCo: raises sleepStrength by 0.7 per second, capped at 1 by Mathf.Min, and
	/// ends at once if it is already 1 or more.
	/// </summary>
	public static IEnumerator Fadeout()
	{
		while(PostFX.sleepStrength < 1f)
		{
			PostFX.sleepStrength = Mathf.Min(1f, PostFX.sleepStrength + Time.deltaTime * 0.7f);
			
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// End, FadeIn and FadeOut are chained through ScriptShadows.wait, which takes the class and
	/// method names as strings, so those strings must match the methods. Controls stay disabled
	/// from here until FadeOut, after the 2 s and 0.5 s waits.
	/// </summary>
	public static void End()
	{
		Script.dialogue.hideDialogue();
		Script.fx.enableFX(false, "fx_prison");

		ScriptShadows.disable_controls();
		ScriptShadows.wait(2f, "dialogue_kyallisar_torture", "FadeIn");
	}

	/// <summary>
	/// Everything here happens in one frame, while the screen is still faded and FadeInCo has only
	/// begun to clear it.
	/// </summary>
	public static void FadeIn()
	{
        ScriptShadows.disable_actor("valkarin_npc");
        ScriptShadows.disable_actor("valkarin_devourer");
        ScriptShadows.disable_actor("ch4_mara");
		ScriptShadows.disable_actor("mara_devourer");

        Game.DoCoroutine(FadeInCo());

        // The party list is fixed here, so a character who is not listed stays enabled at the end
        // of the scene.
        ScriptShadows.disable_player("Kalig");
        ScriptShadows.disable_player("eria");
        ScriptShadows.disable_player("archer");
        ScriptShadows.disable_player("Zaar");
        ScriptShadows.disable_player("carissa");
        ScriptShadows.disable_player("ishkai");
        ScriptShadows.disable_player("ironclad");
        ScriptShadows.disable_player("sebekan");
        ScriptShadows.disable_player("wasp");
        ScriptShadows.disable_player("Woodman");
        ScriptShadows.disable_player("falon");
        ScriptShadows.disable_player("darius");
        ScriptShadows.disable_player("chromaton_meta");
        ScriptShadows.disable_player("necromancer_meta");

		PlayerController meta = Game.Instance.GetUsablePlayer("devourer_meta");
		meta.switcherType = WorldType.DREAMWORLD;
        ScriptShadows.switch_to_player("spirit", false);

        // FadeOut runs after 0.5 s, while FadeInCo may still be lowering sleepStrength; from 1 it
        // needs 2 s.
        ScriptShadows.wait(0.5f, "dialogue_kyallisar_torture", "FadeOut");
	}

	public static void FadeOut()
	{
		Script.dialogue.endDialogue(true);
		ScriptShadows.enable_controls();
		// This finishes main4_10 and grants 50000 exp on every ending.
		Script.quest.setQuestFinished("main4_10", 4);
		ScriptShadows.add_exp(50000);

		// main4_11 is set to state 2 and made active only after main4_10 is finished, and the
		// autosave comes last, after every quest and exp change above.
		Script.quest.setQuestState("main4_11", 2);
		Script.quest.setQuestActive("main4_11", true);
		ScriptShadows.autosave(false);
	}
}
