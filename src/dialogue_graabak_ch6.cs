/*
 * Runs the chapter six encounter with graabak_npc as a chain of dialogue steps. Start reads
 * animator and quest state to pick an entry point. After that, each step shows one line and passes
 * the next step as its callback, so control moves from method to method as the player advances.
 * Quest helper states written on earlier steps, such as ch6bargain, ch6graabakrescue and
 * ch3amusedgraabak, choose the branches taken later; these lead to the boss fight, a postponed
 * fight, or the Krenze scene after the fight. Timed parts run through coroutines started with
 * Game.DoCoroutine, or through ScriptShadows.wait calls that name this class and a method by
 * string. The rescue ending plays a video whose player is held in the static m_videoPlayer until
 * the credits handoff clears it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public static class dialogue_graabak_ch6
{
	/// <summary>
	/// WakeUp has no initializer, so it holds 0, giving WakeUp, Talk and BackingUp the values 0, 1
	/// and 2.
	/// </summary>
	private static readonly int WakeUp;

	private static readonly int Talk = 1;

	private static readonly int BackingUp = 2;

	/// <summary>
	/// Distance passed to Script.camera.cameraFollowOffset when BossFight frames graabak_npc.
	/// </summary>
	private static readonly float grabaakDialogueOffset = 7f;

	/// <summary>
	/// Shared by StartVideo, PlayVideo, PlayCreditsVideo and VideoFinishCredits. It is set only
	/// when a video instance exists and is set back to null at the end of VideoFinishCredits.
	/// </summary>
	private static SubtitleVideoPlayer m_videoPlayer;

	/// <summary>
	/// Picks where the conversation resumes. The wake-up check runs first. After it, the quest
	/// checks are tried in order and only the first match runs, so main6_9 being 3 wins over both
	/// helper states. If nothing matches, no dialogue is opened.
	/// </summary>
	public static void Start()
	{
		Script.actor.pinTo("graabak_npc", "graabak_pin_point", false);
		Script.actor.playerLookatActor("graabak_npc");
		// The as cast yields null when the actor is not an AIController, and the Unity bool check
		// then skips the animator test, so no wake-up is played.
		AIController graabakController = Script.actor.getActor("graabak_npc") as AIController;
		bool needsWakeup = false;
		if (graabakController)
		{
			Animator animator = graabakController.animator;
			// Only layer 0 is checked; an actor still in its initial state gets the wake-up
			// instead of any dialogue.
			if ((animator.GetCurrentAnimatorStateInfo(0).shortNameHash.Equals(Animator.StringToHash("initial"))))
			{
				needsWakeup = true;
			}
		}
		if (needsWakeup)
		{
			needsWakeup = false;
			// WakeupOnly schedules Start again three seconds later, so the quest branches below
			// are reached on that second pass.
			WakeupOnly();
		}
		else if (Script.quest.getQuestState("main6_9") == 3)
		{
			// State 3 is the first meeting; End moves it to 4 when the player postpones the fight.
			Script.actor.playerLookatActor("graabak_npc");
			ScriptShadows.follow_actor("graabak_npc");
			ScriptShadows.dialogue_init_add_question("#100059", "#18500", "#111", Start01);
			PlayGraabakTalkAnim();
		}
		else if (Script.quest.getQuestState("main6_9") >= 5)
		{
			// State 5 is written by FightStart05 just before the boss fight, so this branch runs
			// on any visit after that. The lines after FightWon01 refill souls and health, then
			// undo BossFight_02: the barrier rock is hidden, its obstacle is disabled and the
			// roots are opened.
			FightWon01();
			GameStats.SetSouls(GameStats.maxSouls);
			ScriptShadows.heal_players();
			Script.actor.playerLookatActor("graabak_npc");
			Script.actor.enableObjects(enable: false, "ch3_r_barrierrock");
			Script.actor.setNavMeshObstacleEnabled("ch3_r_barrierrock_kolizia", enabled: false);
			Script.playHelperAnimation("bf_roots_2_helper", "open");
			Script.fx.spawnFX("fx_vines_appear_spawner", "boss", false);
		}
		else if (Script.quest.getQuestHelperState("ch6graabakrescue") == 2)
		{
			Script.actor.playerLookatActor("graabak_npc");
			// A rescue helper state of 2 skips the choice and resumes at FightStart02.
			FightStart02();
		}
		else if (Script.quest.getQuestHelperState("ch6graabakwaiting") == 2)
		{
			Script.actor.playerLookatActor("graabak_npc");
			// After a postponed fight, main6_9 is 4 (set by End) and ch6graabakwaiting is 2 (set
			// by FightDelay02), so a later visit lands here and offers the fight choice again.
			FightChoice();
		}
	}

	/// <summary>
	/// Sets the talk trigger only when layer 0 is not already in the talk state, so back-to-back
	/// Graabak lines do not keep re-firing it. Does nothing when graabak_npc is not an
	/// AIController.
	/// </summary>
	public static void PlayGraabakTalkAnim()
	{
		AIController graabakController = Script.actor.getActor("graabak_npc") as AIController;
		if (graabakController)
		{
			Animator animator = graabakController.animator;
			if (!(animator.GetCurrentAnimatorStateInfo(0).shortNameHash.Equals(Animator.StringToHash("talk"))))
			{
				graabakController.SetAnimatorTrigger("talk");
			}
		}
	}

	/// <summary>
	/// Hides dialogue, locks controls and cutscene skip, and fires the wakeup trigger. The two
	/// waits name this class and its methods by string, so renaming GraabakWakeUp or Start breaks
	/// them. Timeline: the FX spawns at 1 second and Start is re-entered at 3 seconds.
	/// </summary>
	public static void WakeupOnly()
	{
		Script.dialogue.hideDialogue();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		Script.actor.setTrigger("graabak_npc", "wakeup");
		ScriptShadows.wait(1f, "dialogue_graabak_ch6", "GraabakWakeUp");
		ScriptShadows.wait(3f, "dialogue_graabak_ch6", "Start");
	}

	public static void GraabakWakeUp()
	{
		AIController graabakController = Script.actor.getActor("graabak_npc") as AIController;
		// The aggro FX is attached to the ItemA1 body marker so it moves with the actor.
		FX.Spawn(graabakController.onAgroFX, graabakController.GetBodyMarker(Actor.BodyMarker.ItemA1), attach: true);
	}
	/////////////////////
	// dialogue second step - Graabak - Hostile or just bargain//
	/////////////////////
	public static void Start01()
	{
		// With ch3amusedgraabak at 2, the Bargain/Boon choice is offered at once with text #18501.
		// Otherwise Start02 shows one more line before the same choice. The two options name their
		// target methods by string.
		ScriptShadows.follow_actor("graabak_npc");
		Script.actor.playerLookatActor("graabak_npc");
		if (Script.quest.getQuestHelperState("ch3amusedgraabak") == 2)
		{
			ScriptShadows.dialogue_init("#100059", "#18501");
			ScriptShadows.dialogue_add_question("#18504", "Bargain01");
			ScriptShadows.dialogue_add_question("#18505", "Boon01");
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100059", "#18502", "#111", Start02);
			PlayGraabakTalkAnim();
		}
	}

	public static void Start02()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init("#100059", "#18503");
		PlayGraabakTalkAnim();
		ScriptShadows.dialogue_add_question("#18504", "Bargain01");
		ScriptShadows.dialogue_add_question("#18505", "Boon01");
	}

	/// <summary>
	/// Bargain01 to Bargain06 alternate cameras. Steps that follow the player use speaker key
	/// #100000. Steps that follow graabak_npc use #100059 and play the talk animation.
	/// </summary>
	public static void Bargain01()
	{
		ScriptShadows.follow_player();
		Script.actor.playerLookatActor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100000", "#18506", "#111", Bargain02);
	}

	public static void Bargain02()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#18507", "#111", Bargain03);
		PlayGraabakTalkAnim();
	}

	public static void Bargain03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100000", "#18508", "#111", Bargain04);
	}

	public static void Bargain04()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#18509", "#111", Bargain05);
		PlayGraabakTalkAnim();
	}

	public static void Bargain05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100000", "#18510", "#111", Bargain06);
	}

	public static void Bargain06()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#18511", "#111", Puppets01);
		// ch6bargain is read after the fight by FightWon02, FightWon03, FightWon04 and
		// FightWonUltimate01 to pick their lines.
		Script.quest.setQuestHelperState("ch6bargain", 2);
		PlayGraabakTalkAnim();
	}

	public static void Boon01()
	{
		ScriptShadows.follow_player();
		Script.actor.playerLookatActor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100000", "#18512", "#111", Boon02);
	}

	public static void Boon02()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#18513", "#111", Puppets01);
		// Records the Boon choice; this path and the Bargain path both continue at Puppets01.
		Script.quest.setQuestHelperState("ch6boon", 2);
		PlayGraabakTalkAnim();
	}

	public static void Puppets01()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#18514", "#111", Puppets02);
		PlayGraabakTalkAnim();
	}

	/// <summary>
	/// The Bargain and Boon paths meet before this step, which leads on to FightChoice.
	/// </summary>
	public static void Puppets02()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#18515", "#111", FightChoice);
		PlayGraabakTalkAnim();
	}

	/////////////////////
	// Fight choice //
	/////////////////////

	public static void FightChoice()
	{
		// Reached from Puppets02, or directly from Start on a return visit. The two options call
		// FightStart01 or FightDelay01 by name.
		ScriptShadows.follow_actor("graabak_npc");
		Script.actor.playerLookatActor("graabak_npc");
		ScriptShadows.dialogue_init("#100059", "#18516");
		ScriptShadows.dialogue_add_question("#18517", "FightStart01");
		ScriptShadows.dialogue_add_question("#18518", "FightDelay01");
		PlayGraabakTalkAnim();
	}

	public static void FightDelay01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100000", "#18520", "#111", FightDelay02);
	}

	public static void FightDelay02()
	{
		// Together with End moving main6_9 from 3 to 4, this flag makes Start open at FightChoice
		// on the next visit.
		Script.quest.setQuestHelperState("ch6graabakwaiting", 2);
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#18521", "#111", End);
		PlayGraabakTalkAnim();
	}
	public static void FightStart01()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#18519", "#111", FightStart02);
		PlayGraabakTalkAnim();
	}

	/// <summary>
	/// Also the entry point from Start when ch6graabakrescue is 2. FightStart02 to FightStart04
	/// each pick one of two lines by ch3amusedgraabak, but always continue to the same next step.
	/// </summary>
	public static void FightStart02()
	{
		ScriptShadows.follow_actor("graabak_npc");
		PlayGraabakTalkAnim();

		if (Script.quest.getQuestHelperState("ch3amusedgraabak") == 2)
		{
			ScriptShadows.dialogue_init_add_question("#100059", "#18522", "#111", FightStart03);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100059", "#18525", "#111", FightStart03);
		}
	}

	public static void FightStart03()
	{
		ScriptShadows.follow_actor("graabak_npc");
		PlayGraabakTalkAnim();
		
		if (Script.quest.getQuestHelperState("ch3amusedgraabak") == 2)
		{
			ScriptShadows.dialogue_init_add_question("#100059", "#18523", "#111", FightStart04);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100059", "#18526", "#111", FightStart04);
		}
	}
	public static void FightStart04()
	{
		ScriptShadows.follow_actor("graabak_npc");
		// Player switching is turned on here, one step before the line whose callback starts the
		// fight.
		ScriptShadows.enable_playerswitch(enabled: true);

		if (Script.quest.getQuestHelperState("ch3amusedgraabak") == 2)
		{
			ScriptShadows.dialogue_init_add_question("#100059", "#18524", "#111", FightStart05);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100059", "#18527", "#111", FightStart05);
		}
	}

	public static void FightStart05()
	{
		ScriptShadows.follow_player();

		// Both the speaker key and the text depend on whether darius_meta has been learned; both
		// lead to EndFight.
		if (ScriptShadows.is_learned_player("darius_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100057", "#18528", "#111", EndFight);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100058", "#18529", "#111", EndFight);
		}

		// Runs as soon as this line is set up, before EndFight starts the fight, so any later
		// Start call takes the state-5 branch.
		Script.quest.setQuestState("main6_9", 5);
	}	

	/// <summary>
	/// Marks Graabak as defeated and splits on ch6graabakrescue: 2 leads to the FightWonUltimate
	/// chain, anything else to FightWon02. The shown text is the same either way.
	/// </summary>
	public static void FightWon01()
	{
		ScriptShadows.follow_actor("graabak_npc");
		Script.actor.playerLookatActor("graabak_npc");
		Script.quest.setQuestHelperState("ch6graabakdefeated", 2);
		PlayGraabakTalkAnim();

		if (Script.quest.getQuestHelperState("ch6graabakrescue") == 2)
		{
			ScriptShadows.dialogue_init_add_question("#100059", "#18530", "#111", FightWonUltimate01);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100059", "#18530", "#111", FightWon02);
		}
	}

	/// <summary>
	/// FightWon02 to FightWon04 choose lines by ch6bargain. With it at 2, FightWon04 jumps straight
	/// to Krenze01 and skips FightWon05 and FightWon06; otherwise those two run first.
	/// </summary>
	public static void FightWon02()
	{
		ScriptShadows.follow_actor("graabak_npc");
		Script.actor.playerLookatActor("graabak_npc");
		PlayGraabakTalkAnim();

		if (Script.quest.getQuestHelperState("ch6bargain") == 2)
		{
			ScriptShadows.dialogue_init_add_question("#100059", "#18531", "#111", FightWon03);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100059", "#18534", "#111", FightWon03);
		}
	}

	public static void FightWon03()
	{
		ScriptShadows.follow_player();
		if (Script.quest.getQuestHelperState("ch6bargain") == 2)
		{
			ScriptShadows.dialogue_init_add_question("#100000", "#18532", "#111", FightWon04);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100000", "#18535", "#111", FightWon04);
		}
	}

	public static void FightWon04()
	{
		ScriptShadows.follow_actor("graabak_npc");
		PlayGraabakTalkAnim();

		if (Script.quest.getQuestHelperState("ch6bargain") == 2)
		{
			ScriptShadows.dialogue_init_add_question("#100059", "#18533", "#111", Krenze01);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100059", "#18536", "#111", FightWon05);
		}
	}

	public static void FightWon05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100000", "#18537", "#111", FightWon06);
	}

	public static void FightWon06()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#18538", "#111", Krenze01);
		PlayGraabakTalkAnim();
	}

	/// <summary>
	/// Picks its line by ch6bargain, but continues to FightWonUltimate02 in both cases.
	/// </summary>
	public static void FightWonUltimate01()
	{
		ScriptShadows.follow_actor("graabak_npc");
		Script.actor.playerLookatActor("graabak_npc");
		PlayGraabakTalkAnim();

		if (Script.quest.getQuestHelperState("ch6bargain") == 2)
		{
			ScriptShadows.dialogue_init_add_question("#100059", "#18539", "#111", FightWonUltimate02);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100059", "#18540", "#111", FightWonUltimate02);
		}
	}

	public static void FightWonUltimate02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100000", "#18541", "#111", FightWonUltimate03);
	}

	public static void FightWonUltimate03()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#18542", "#111", FightWonUltimate04);
		PlayGraabakTalkAnim();
	}

	public static void FightWonUltimate04()
	{
		ScriptShadows.follow_player();
		// This continues the rescue path at FightWonUltimate05, which then rejoins the normal
		// path at Krenze01.
		ScriptShadows.dialogue_init_add_question("#100000", "#18543", "#111", FightWonUltimate05);
	}

	public static void FightWonUltimate05()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#18544", "#111", Krenze01);
		PlayGraabakTalkAnim();
	}

	/////////////////////
	// Krenze //
	/////////////////////

	public static void Krenze01()
	{
		// Both post-fight paths meet here; the callback hides the dialogue and starts Krenze's
		// entrance.
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100000", "#61200", "#111", KrenzeAppear);
	}

	public static void KrenzeAppear()
	{
		Script.dialogue.hideDialogue();
		// The coroutine resumes the conversation at Krenze02 once the entrance has played.
		Game.DoCoroutine(KrenzeAppearCo());
	}

	/// <summary>
	/// Timeline: wait 1 second, spawn the teleport FX, enable ch6_krenze, move it to
	/// krenze_teleport_helper and start a 1 second fade-in. Krenze02 follows 1.5 seconds later, 2.5
	/// seconds in all.
	/// </summary>
	public static IEnumerator KrenzeAppearCo()
	{
		yield return new WaitForSeconds(1f);
		Script.fx.spawnFX("fx_krenze_teleport_spawner", "krenze_teleport_helper", false);
		Script.actor.enableActor(enable: true, "ch6_krenze");
		Script.actor.actorTeleport("ch6_krenze", "krenze_teleport_helper");
		Script.actor.fadeIn("ch6_krenze", 1f);
		yield return new WaitForSeconds(1.5f);
		Krenze02();
	}

	public static void Krenze02()
	{
		// Krenze02 to Krenze10 alternate speakers. ch6_krenze steps use #100042. graabak_npc steps
		// use #100059 and play the talk animation.
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61201", "#111", Krenze03);
	}

	public static void Krenze03()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#61202", "#111", Krenze04);
		PlayGraabakTalkAnim();
	}

	public static void Krenze04()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61203", "#111", Krenze05);
	}

	public static void Krenze05()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#61204", "#111", Krenze06);
		PlayGraabakTalkAnim();
	}

	public static void Krenze06()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61205", "#111", Krenze07);
	}

	public static void Krenze07()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#61206", "#111", Krenze08);
		PlayGraabakTalkAnim();
	}

	public static void Krenze08()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61207", "#111", Krenze09);
	}

	public static void Krenze09()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#61208", "#111", Krenze10);
		PlayGraabakTalkAnim();
	}

	public static void Krenze10()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61209", "#111", Krenze11);
	}

	public static void Krenze11()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		// fx_spellball is the same string GraabakFreeCo later passes to enableFX to turn this
		// effect off. The FX is moved to Krenze's ItemA1 marker and parented to Krenze's transform
		// so it follows the actor.
		FX spellBall = Script.fx.spawnFX("spellball_casting_spawner", "fx_spawn_place_casting", "fx_spellball");
		spellBall.transform.position = Script.actor.getActor("ch6_krenze").GetBodyMarker(Actor.BodyMarker.ItemA1).position;
		spellBall.transform.parent = Script.actor.getActor("ch6_krenze").transform;
		// Krenze16 resets this trigger and MagicLoopToFreeze together.
		Script.actor.setTrigger("ch6_krenze", "MagicLoopStart");
		ScriptShadows.dialogue_init_add_question("#100042", "#61210", "#111", Krenze12);
	}

	public static void Krenze12()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61211", "#111", Krenze13);
	}

	public static void Krenze13()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61212", "#111", Krenze14);
	}

	public static void Krenze14()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#61213", "#111", Krenze15);
	}

	public static void Krenze15()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		Script.actor.setTrigger("ch6_krenze", "MagicLoopToFreeze");
		// dialogue_init gets no callback here; GraabakFree's coroutine advances the scene instead.
		ScriptShadows.dialogue_init("#100042", "#61214");
		GraabakFree();
	}

	public static void GraabakFree()
	{
		Game.DoCoroutine(GraabakFreeCo());
	}

	/// <summary>
	/// Timeline: after 4 seconds the dialogue is hidden, the spellball from Krenze11 is disabled,
	/// the release FX spawns and the camera moves to Graabak. Krenze16 runs 4 seconds later, 8
	/// seconds in all.
	/// </summary>
	public static IEnumerator GraabakFreeCo()
	{
		yield return new WaitForSeconds(4f);
		Script.dialogue.hideDialogue();
		Script.fx.enableFX(enable: false, "fx_spellball");
		Script.fx.spawnFX("fx_graabak_free_spawner", "fx_graabak_free_helper", false);
		ScriptShadows.follow_actor("graabak_npc");
		yield return new WaitForSeconds(4f);
		Krenze16();
	}

	public static void Krenze16()
	{
		ScriptShadows.follow_actor("graabak_npc");
		// Both casting triggers are cleared before Stand_Breath is set, leaving only the idle
		// trigger active.
		Script.actor.resetTrigger("ch6_krenze", "MagicLoopStart");
		Script.actor.resetTrigger("ch6_krenze", "MagicLoopToFreeze");
		Script.actor.setTrigger("ch6_krenze", "Stand_Breath");
		Script.fx.enableFX(enable: false, "fx_krenze_casting");
		ScriptShadows.dialogue_init_add_question("#100059", "#61215", "#111", Krenze17);
		PlayGraabakTalkAnim();
	}

	public static void Krenze17()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#61216", "#111", Krenze18);
		PlayGraabakTalkAnim();
	}

	public static void Krenze18()
	{
		ScriptShadows.follow_actor("graabak_npc");
		PlayGraabakTalkAnim();

		// Same text either way: ch6graabakrescue at 2 leads to the Ultimate chain, anything else
		// to KillMara01.
		if (Script.quest.getQuestHelperState("ch6graabakrescue") == 2)
		{
			ScriptShadows.dialogue_init_add_question("#100059", "#61217", "#111", Ultimate01);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100059", "#61217", "#111", KillMara01);
		}
	}

	public static void KillMara01()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#61218", "#111", KillMara02);
		PlayGraabakTalkAnim();
	}

	public static void KillMara02()
	{
		ScriptShadows.follow_actor("graabak_npc");
		// This last line uses answer key #21001 rather than #111 before EndKillMara.
		ScriptShadows.dialogue_init_add_question("#100059", "#61219", "#21001", EndKillMara);
		PlayGraabakTalkAnim();
	}


	/////////////////////
	// Ultimate //
	/////////////////////
	
	public static void Ultimate01()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#60300", "#111", Ultimate02);
		PlayGraabakTalkAnim();
	}

	public static void Ultimate02()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#60301", "#111", Ultimate03);
		PlayGraabakTalkAnim();
	}

	public static void Ultimate03()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#60302", "#111", CauldronDestroy);
		PlayGraabakTalkAnim();
	}

	public static void CauldronDestroy()
	{
		// Hides the dialogue for the cauldron cutscene; the coroutine calls Ultimate04 when it is
		// done.
		Script.dialogue.hideDialogue();
		Game.DoCoroutine(CauldronDestroyCo());
	}

	/// <summary>
	/// Timeline of waits: 2, 1, 1, 1, 0.5, 2, 1.5 and 2 seconds, so Ultimate04 starts 11 seconds
	/// after the backup trigger.
	/// </summary>
	public static IEnumerator CauldronDestroyCo()
	{
		Script.actor.setTrigger("graabak_npc", "backup");
		ScriptShadows.follow_actor("ch6_crucible_cam_helper");
		yield return new WaitForSeconds(2f);
		Script.fx.spawnFX("fx_crucible_summon_spawner", "ch6_crucible_helper", false);
		Script.actor.enableActor(enable: true, "graabak_enemy_dummy");
		// The dummy is enabled as non-hostile, placed on the crucible helper, casts
		// graabak_underground_attack_lite at ch6_crucible_dummy, and is disabled again near the
		// end.
		Script.actor.makeHostile("graabak_enemy_dummy", hostile: false);
		ScriptShadows.follow_actor("ch6_crucible_cam_helper");
		Script.actor.enableActor(enable: true, "ch6_crucible");
		Script.actor.fadeIn("ch6_crucible", 1f);
		yield return new WaitForSeconds(1f);
		Vector3 castPosition = Script.getHelper("ch6_crucible_helper").transform.position;
		Script.actor.actorTeleport("graabak_enemy_dummy", "ch6_crucible_helper");
		Script.fx.spawnFX("fx_graabak_mighty_power_spawner", "ch6_crucible_helper", false);
		yield return new WaitForSeconds(1f);
		Script.actor.cast("graabak_enemy_dummy", "graabak_underground_attack_lite", "ch6_crucible_dummy");
		yield return new WaitForSeconds(1f);
		Script.fx.spawnFX("fx_cauldron_destruction", "ch6_crucible_helper", false);
		yield return new WaitForSeconds(0.5f);
		Script.actor.fadeOut("ch6_crucible", 1f);
		yield return new WaitForSeconds(2f);
		Script.actor.enableActor(enable: false, "ch6_crucible");
		// arrive is set once the crucible is disabled, pairing with the backup trigger at the
		// start; the talk animation follows for Ultimate04.
		Script.actor.setTrigger("graabak_npc", "arrive");
		PlayGraabakTalkAnim();
		yield return new WaitForSeconds(1.5f);
		Script.actor.enableActor(enable: false, "graabak_enemy_dummy");
		yield return new WaitForSeconds(2f);
		Ultimate04();
	}

	public static void Ultimate04()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#60303", "#111", Ultimate05);
		PlayGraabakTalkAnim();
	}

	public static void Ultimate05()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#60304", "#111", Ultimate06);
		PlayGraabakTalkAnim();
		// Both quests are finished with value 6 as soon as this line is set up, before the rest of
		// the Ultimate conversation.
		Script.quest.setQuestFinished("main6_9", 6);
		Script.quest.setQuestFinished("main6_10", 6);
	}

	public static void Ultimate06()
	{
		ScriptShadows.follow_player();
		Script.actor.playerLookatActor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100000", "#60305", "#111", Ultimate07);
	}

	public static void Ultimate07()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		Script.actor.actorLookatPlayer("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#60306", "#111", Ultimate08);
	}

	public static void Ultimate08()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100000", "#60307", "#111", Ultimate09);
	}

	public static void Ultimate09()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#60308", "#111", Ultimate10);
	}

	public static void Ultimate10()
	{
		ScriptShadows.follow_actor("ch6_krenze");
		ScriptShadows.dialogue_init_add_question("#100042", "#60309", "#111", Ultimate11);
	}

	public static void Ultimate11()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100000", "#60310", "#111", Ultimate12);
	}

	public static void Ultimate12()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#60311", "#111", Ultimate13);
		PlayGraabakTalkAnim();
	}

	public static void Ultimate13()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#60312", "#111", Ultimate14);
		PlayGraabakTalkAnim();
	}

	public static void Ultimate14()
	{
		ScriptShadows.follow_player();
		Script.actor.playerLookatActor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100000", "#60313", "#111", Ultimate15);
	}

	public static void Ultimate15()
	{
		ScriptShadows.follow_player();

		// A tie counts as mercy: mercy 4 and cruelty 4 picks #60314, while mercy 2 and cruelty 5
		// picks #60315. Both continue to Ultimate16.
		if (Script.karma.getMercy() >= Script.karma.getCruelty())
		{
			ScriptShadows.dialogue_init_add_question("#100000", "#60314", "#111", Ultimate16);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100000", "#60315", "#111", Ultimate16);
		}
	}

	public static void Ultimate16()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#60316", "#111", Ultimate17);
		PlayGraabakTalkAnim();
	}

	public static void Ultimate17()
	{
		ScriptShadows.follow_actor("graabak_npc");
		ScriptShadows.dialogue_init_add_question("#100059", "#60317", "#111", Ultimate18);
		PlayGraabakTalkAnim();
	}

	public static void Ultimate18()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100000", "#60318", "#111", EndUltimate);
	}

	public static void EndUltimate()
	{
		Script.dialogue.endDialogue();
		Script.actor.unpin("graabak_npc");

		// The OR sets only the bit worth 8 and keeps the others. A stored value of 5 is sent as
		// 13, and a value that already has that bit is sent unchanged.
		int eventValue = ShadowNetwork.GetEventValue(ShadowNetwork.EventType.THE_EYE_OF_WORLDS);
		ShadowNetwork.SendEvent(ShadowNetwork.EventType.THE_EYE_OF_WORLDS, NetworkManager.EventValueOp.Replace, eventValue | 8);
		// ProcessEndGame runs before StartVideo, which then plays the end video or goes straight
		// to the credits handoff.
		ShadowNetwork.ProcessEndGame();

		StartVideo();
	}


	///////////////////////////
	// End Graabak VS Malykriss//
	///////////////////////////


	public static void EndKillMara()
	{
		// Records ch6_graabak_killmara before loading ch6_civil_mage_villa_des at
		// ch6_umbra_bf_player_helper, with a loading screen and autosave.
		Script.dialogue.endDialogue();
		Script.actor.unpin("graabak_npc");
		Script.quest.setQuestHelperState("ch6_graabak_killmara", 2);

		Game.Instance.ChangeScene("ch6_civil_mage_villa_des", "ch6_umbra_bf_player_helper", showLoadingInfo: true, autoSave: true, string.Empty, continueCutscene: false, autoLoad: false);
	}

	///////////////////////////
	// Begin Graabak VS Player//
	///////////////////////////

	public static void EndFight()
	{
		// Only forwards to BossFight; it is the callback of FightStart05.
		BossFight();
	}
	
	public static void End()
	{
		// Closing step of the postponed-fight path. The move from 3 to 4 only happens from the
		// first-meeting state, so other states are left as they are.
		Script.dialogue.endDialogue();
		Script.actor.unpin("graabak_npc");

		if (Script.quest.getQuestState("main6_9") == 3)
		{
			Script.quest.setQuestState("main6_9", 4);
		}

		ScriptShadows.enable_save();
	}

	/// <summary>
	/// Starts a timed chain in which each ScriptShadows.wait names the next method by string.
	/// BossFight_01 runs after 1 second, BossFight_02 a second later and BossFight_03 a second
	/// after that. Controls and cutscene skip are locked here and restored in BossFight_03.
	/// </summary>
	public static void BossFight()
	{
		Script.actor.setTrigger("graabak_npc", "backup");
		Script.actor.enableActor(enable: false, "ch3_tr_travelpoint_ealgepass");
		Script.fx.enableFX(enable: false, "fx_kya_portal");
		Script.dialogue.hideDialogue();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
		ScriptShadows.wait(1f, "dialogue_graabak_ch6", "BossFight_01");
	}

	public static void BossFight_01()
	{
		// The actor swap and arena setup in BossFight_02 happen between this fade_in and the
		// fade_out in BossFight_03.
		ScriptShadows.fade_in(0f, 1f);
		ScriptShadows.wait(1f, "dialogue_graabak_ch6", "BossFight_02");
	}

	public static void BossFight_02()
	{
		ScriptShadows.teleport_player("ch3_r_playerhelperbossfight");
		Script.actor.unpin("graabak_npc");
		// The dialogue actor graabak_npc is swapped for the combat actor graabak, whose graabak
		// component BossFight_03 starts.
		ScriptShadows.disable_actor("graabak_npc");
		ScriptShadows.enable_actor("graabak");
		// Barrier, obstacle and closed roots seal the arena; Start's state-5 branch undoes these
		// three.
		ScriptShadows.show_object("ch3_r_barrierrock");
		ScriptShadows.create_obstacle("ch3_r_barrierrock_kolizia");
		Script.playHelperAnimation("bf_roots_2_helper", "close");
		Script.fx.spawnFX("fx_vines_appear_spawner", "boss", false);
		Script.quest.setQuestHelperState("ch3_graabak_bossfight_active", 2);
		ScriptShadows.wait(1f, "dialogue_graabak_ch6", "BossFight_03");
	}

	public static void BossFight_03()
	{
		ScriptShadows.fade_out(0f, 1f);
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		Script.dialogue.endDialogue();
		Script.camera.cameraPin("boss_camera_pin", 50f, 0.4f, 0f, 0.35f);
		// GetComponent<graabak> is called on the actor enabled in BossFight_02.
		Script.actor.getActor("graabak").GetComponent<graabak>().StartFight();
	}

	/////////
	// video //
	////////

	private static void StartVideo()
	{
		// If GuiResources has no video instance, m_videoPlayer keeps its previous value, which
		// VideoFinishCredits leaves null, so the else branch goes straight to VideoFinish.
		if (GuiResources.Instance.videoInstance) 
			m_videoPlayer = GuiResources.Instance.videoInstance.GetComponent<SubtitleVideoPlayer>();

		if (m_videoPlayer != null)
		{
			// Music, reverb, mixer snapshot, menu opening, input and cutscene GUI are switched off
			// here and switched back in VideoFinishCredits.
			MusicPlayer.Pause(0.5f);
			Game.Instance.EnableReverbZones(false);
			AudioManager.TransitionToAudioMixerSnapshot("video", 0.01f, -80f);

			GuiMain.Instance.disableMenuOpening = true;
			Game.player.SetIgnoreInput(true);
			GuiMain.Instance.HideGuiCutscene();
			
			m_videoPlayer.skippable = true;

			m_videoPlayer.gameObject.SetActive(true);
			m_videoPlayer.Initialized();

			// Cleared on both branches before VideoFinish can run.
			GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;

			// Both skip and normal end route to VideoFinish; PlayCreditsVideo then removes these
			// listeners so neither fires it a second time.
			m_videoPlayer.onSkip.AddListener(VideoFinish);
			m_videoPlayer.onFinish.AddListener(VideoFinish);
			Game.DoCoroutine(PlayVideo());
		}
		else
		{
			GuiFakeLoading.Instance.onGuiFakeLoadingFadeTriggered = null;
			VideoFinish();
		}
	}

	public static IEnumerator PlayVideo()
	{
		// WaitForSecondsRealtime counts unscaled time, so this 0.7 second delay passes regardless
		// of the time scale.
		yield return new WaitForSecondsRealtime(0.7f);
		m_videoPlayer.Play("travel_6d");	
	}
	
	/// <summary>
	/// Waits 0.1 seconds of scaled time, drops every skip and finish listener, queues the credits
	/// for the main menu and hands off to VideoFinishCredits.
	/// </summary>
	public static IEnumerator PlayCreditsVideo()
	{
		yield return new WaitForSeconds(0.1f);
		if (m_videoPlayer != null)
		{
			m_videoPlayer.onFinish.RemoveAllListeners();
			m_videoPlayer.onSkip.RemoveAllListeners();
		}
		GuiMainMenu.CreditsQueued = true;
		VideoFinishCredits();
	}

	public static void VideoFinishCredits()
	{
		// Restores the video object, input, GUI and menu only when a player was set. The audio
		// restore, exit to the main menu and immediate fade run either way.
		if (m_videoPlayer != null) 
		{
			m_videoPlayer.gameObject.SetActive(false);
			Game.player.SetIgnoreInput(false);
			GuiMain.Instance.ShowGuiCutscene();
			GuiMain.Instance.disableMenuOpening = false;
			m_videoPlayer.onFinish.RemoveAllListeners();
			m_videoPlayer = null;
		}

		AudioManager.TransitionToAudioMixerSnapshot("main", 0.5f, -80f);
		MusicPlayer.Resume(0.5f);
		AudioManager.Restore(0.5f);
		Game.Instance.EnableReverbZones(true);

		Game.Instance.ExitToMainMenu();
		GuiFaderController.Instance.FadeInImmediately();
	}

	public static void VideoFinish()
	{
		// The handoff runs as a coroutine started from the skip or finish event, rather than
		// inside the event call itself.
		Game.DoCoroutine(PlayCreditsVideo());
	}
}
