/*
 * Runs a branching conversation with the actor ch5_korshak as a chain of static callbacks. Start
 * chooses between a one-time intro and the main menu. Each later method sets the follow target,
 * opens one node and hands the next method to the dialogue system as the callback of an option.
 * Quest helper states, nearly always 1 or 2, are the shared state: 1 keeps an intro branch or menu
 * topic available, and writing 2 closes it or unlocks a follow-up. The intro funnels through a
 * fight choice into MainDialogue_2_0, and every topic chain returns either to it or to Start. Only
 * the Battles topic reaches End, and some steps also advance quests, grant experience or enable
 * world objects.
 */
using System;
using UnityEngine;

public class dialogue_korshak
{
	/// <summary>
	/// Actor id passed to follow_actor before each node that follows Korshak rather than the
	/// player.
	/// </summary>
	private static string KORSHAK_ACTOR = "ch5_korshak";

	private static string FALON_ACTOR = "falon";

	/// <summary>
	/// Entry point of the conversation. The two Bondchild chains also return here, so the sympathy
	/// check and the intro test below run again after those topics.
	/// </summary>
	public static void Start()
	{
		// Runs on every conversation start, not only the first. While all seven helpers stay at 1
		// and "ch5surasympathy" is not yet 2, the sympathy event is sent and "ch5surasympathy" is
		// set to 2, so the Add happens only once.
		if (Script.quest.getQuestHelperState("ch5surasympathy") != 2 && Script.quest.getQuestHelperState("ch5oldoneeye") == 1 && Script.quest.getQuestHelperState("ch5arukai") == 1 && Script.quest.getQuestHelperState("ch5raq") == 1 && Script.quest.getQuestHelperState("ch5kangshak") == 1 && Script.quest.getQuestHelperState("ch5hror") == 1 && Script.quest.getQuestHelperState("ch5angaak") == 1 && Script.quest.getQuestHelperState("ch5golg") == 1)
		{
			ShadowNetwork.SendEvent(ShadowNetwork.EventType.SYMPATHY_FOR_THE_SURA, NetworkManager.EventValueOp.Add);
			Script.quest.setQuestHelperState("ch5surasympathy", 2);
		}
		// ch5korshakIntro stays 1 until MainDialogue_2_0 writes 2. The intro chain therefore plays
		// until the menu is first reached, and every later start goes straight to the menu.
		if (Script.quest.getQuestHelperState("ch5korshakIntro") == 1)
		{
			// Mercy is raised here, on a start that takes the intro branch, whenever ch5kangshak
			// is still 1.
			if (Script.quest.getQuestHelperState("ch5kangshak") == 1)
			{
				Script.karma.increaseMercy();
			}
			ScriptShadows.follow_actor(KORSHAK_ACTOR);
			// Each dialogue_init_add_question call opens one node with a single option whose
			// callback is the method passed last. Choosing that option runs the next method, which
			// opens the next node.
			ScriptShadows.dialogue_init_add_question("#100079", "#11804", "#111", Intro_0_1_Falon);
		}
		else
		{
			ScriptShadows.follow_actor(KORSHAK_ACTOR);
			// The menu is built by a direct call here, not through an option callback, so it is
			// the first node shown on every start after the intro.
			MainDialogue_2_0();
		}
	}

	public static void Intro_0_1_Falon()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11805", "#111", Intro_0_2_Korshak);
	}

	public static void Intro_0_2_Korshak()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11806", "#111", Intro_0_3_Korshak);
	}

	public static void Intro_0_3_Korshak()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11807", "#111", Intro_0_4_Korshak);
	}

	/// <summary>
	/// The last shared intro node, offering the player two or three answers instead of a single
	/// continue.
	/// </summary>
	public static void Intro_0_4_Korshak()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		// dialogue_init opens the node without options, and each dialogue_add_question after it
		// appends one choice, so this node can branch.
		ScriptShadows.dialogue_init("#100079", "#11808");
		ScriptShadows.dialogue_add_question("#11809", Intro_1_1_0_Falon);
		ScriptShadows.dialogue_add_question("#11810", Intro_1_2_0_Falon);
		// The third answer appears only while ch5surasympathyDialog is 1, and both of its branches
		// write 2 to it. ch5surasympathy picks the wording: 1 leads to Intro_1_3_0_Falon, and any
		// other value leads to Intro_1_4_0_Falon. That includes the 2 that Start writes once all
		// seven helpers are 1.
		if (Script.quest.getQuestHelperState("ch5surasympathyDialog") == 1)
		{
			if (Script.quest.getQuestHelperState("ch5surasympathy") == 1)
			{
				ScriptShadows.dialogue_add_question("#11811", Intro_1_3_0_Falon);
			}
			else
			{
				ScriptShadows.dialogue_add_question("#11812", Intro_1_4_0_Falon);
			}
		}
	}

	/// <summary>
	/// First answer branch: a three-node exchange that joins the shared continuation.
	/// </summary>
	public static void Intro_1_1_0_Falon()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100058", "#11813", "#111", Intro_1_1_1_Korshak);
	}

	public static void Intro_1_1_1_Korshak()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11814", "#111", Intro_1_1_2_Korshak);
	}

	public static void Intro_1_1_2_Korshak()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		// All intro answer branches converge on ContinueIntro_1_5_0_Falon.
		ScriptShadows.dialogue_init_add_question("#100079", "#11815", "#111", ContinueIntro_1_5_0_Falon);
	}

	/// <summary>
	/// Second answer branch, the shortest route to the shared continuation.
	/// </summary>
	public static void Intro_1_2_0_Falon()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11816", "#111", Intro_1_2_1_Korshak);
	}

	public static void Intro_1_2_1_Korshak()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11817", "#111", ContinueIntro_1_5_0_Falon);
	}

	/// <summary>
	/// Sympathy branch, reached when ch5surasympathy is 1.
	/// </summary>
	public static void Intro_1_3_0_Falon()
	{
		// Written on the first node of the branch, so the sympathy answer is not offered again.
		Script.quest.setQuestHelperState("ch5surasympathyDialog", 2);
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11818", "#111", Intro_1_3_1_Korshak);
	}

	public static void Intro_1_3_1_Korshak()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11819", "#111", Intro_1_3_2_Korshak);
	}

	public static void Intro_1_3_2_Korshak()
	{
		// Among the methods here, only this step sets ch5kinslayer to 2. Battles_2_1_1 and
		// Eliminate_1_5_4 later read it to choose which of two Korshak lines to show.
		Script.quest.setQuestHelperState("ch5kinslayer", 2);
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11820", "#111", ContinueIntro_1_5_0_Falon);
	}

	/// <summary>
	/// Alternative to the sympathy branch, taken when ch5surasympathy is any value other than 1.
	/// </summary>
	public static void Intro_1_4_0_Falon()
	{
		Script.quest.setQuestHelperState("ch5surasympathyDialog", 2);
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11821", "#111", Intro_1_4_1_Falon);
	}

	public static void Intro_1_4_1_Falon()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11822", "#111", Intro_1_4_2_Korshak);
	}

	public static void Intro_1_4_2_Korshak()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11823", "#111", ContinueIntro_1_5_0_Falon);
	}

	/// <summary>
	/// Shared continuation: five single-option nodes leading to the fight question.
	/// </summary>
	public static void ContinueIntro_1_5_0_Falon()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11824", "#111", ContinueIntro_1_5_1_Korshak);
	}

	public static void ContinueIntro_1_5_1_Korshak()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11825", "#111", ContinueIntro_1_5_2_Korshak);
	}

	public static void ContinueIntro_1_5_2_Korshak()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11826", "#111", ContinueIntro_1_5_3_Korshak);
	}

	public static void ContinueIntro_1_5_3_Korshak()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11827", "#111", ContinueIntro_1_5_4_Falon);
	}

	public static void ContinueIntro_1_5_4_Falon()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11828", "#111", ContinueIntro_1_5_5_Korshak);
	}

	public static void ContinueIntro_1_5_5_Korshak()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init("#100079", "#11829");
		// main5_2Y becomes 2 when the fight question is asked. FightUnprepared_1_9_1_Korshak later
		// writes 3 and Duel_1_10_2_Korshak writes 4, so the final value records which outcome
		// ended the intro.
		Script.quest.setQuestState("main5_2Y", 2);
		ScriptShadows.dialogue_add_question("#11830", FightAlone_1_6_0_Falon);
		ScriptShadows.dialogue_add_question("#11831", FightTogether_1_7_0_Falon);
	}

	/// <summary>
	/// Fight-alone branch. It ends in a node that can offer the fight-together branch or the duel
	/// in return.
	/// </summary>
	public static void FightAlone_1_6_0_Falon()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11832", "#111", FightAlone_1_6_1_Korshak);
	}

	public static void FightAlone_1_6_1_Korshak()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11833", "#111", FightAlone_1_6_2_Korshak);
	}

	public static void FightAlone_1_6_2_Korshak()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100058", "#11834");
		// Marks that the fight-alone line was heard. FightTogether_1_7_4_Korshak reads this before
		// offering this branch back.
		Script.quest.setQuestHelperState("ch5lone", 2);
		ScriptShadows.dialogue_add_question("#11835", FightUnprepared_1_9_0_Falon);
		// Cross-link back to fighting together, offered only while that branch has not run yet
		// (ch5duel still 1). Example: picking alone first leaves ch5duel at 1 and
		// ch5fightTogetherSeen at 1, so the option is added and its flag set to 2.
		if (Script.quest.getQuestHelperState("ch5fightTogetherSeen") == 1 && Script.quest.getQuestHelperState("ch5duel") == 1)
		{
			ScriptShadows.dialogue_add_question("#11837", FightTogether_1_7_0_Falon);
			// Written when the option is added, not when it is chosen, so the cross-link is
			// offered at most once.
			Script.quest.setQuestHelperState("ch5fightTogetherSeen", 2);
		}
		// Covers the reverse order. Together first sets ch5duel to 2 and offers alone; choosing
		// alone then finds ch5duel at 2, so the duel option appears here instead of the together
		// one.
		if (Script.quest.getQuestHelperState("ch5fightTogetherSeen2") == 1 && Script.quest.getQuestHelperState("ch5duel") == 2)
		{
			ScriptShadows.dialogue_add_question("#11836", Duel_1_10_0_Falon);
			Script.quest.setQuestHelperState("ch5fightTogetherSeen2", 2);
		}
	}

	/// <summary>
	/// Fight-together branch. It ends in a node offering the duel, the unprepared fight and
	/// possibly the fight-alone branch.
	/// </summary>
	public static void FightTogether_1_7_0_Falon()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11837", "#111", FightTogether_1_7_1_Korshak);
	}

	public static void FightTogether_1_7_1_Korshak()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11838", "#111", FightTogether_1_7_2_Korshak);
	}

	public static void FightTogether_1_7_2_Korshak()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11839", "#111", FightTogether_1_7_3_Falon);
	}

	public static void FightTogether_1_7_3_Falon()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11840", "#111", FightTogether_1_7_4_Korshak);
	}

	public static void FightTogether_1_7_4_Korshak()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init("#100079", "#11841");
		// ch5duel at 2 records that this branch ran. FightAlone_1_6_2_Korshak uses it to swap its
		// together option for a direct duel option.
		Script.quest.setQuestHelperState("ch5duel", 2);
		ScriptShadows.dialogue_add_question("#11842", Duel_1_10_0_Falon);
		ScriptShadows.dialogue_add_question("#11843", FightUnprepared_1_9_0_Falon);
		// Fight alone is offered back only if it has not run yet (ch5lone still 1) and this
		// cross-link has not been shown before. Example: after alone then together, ch5lone is 2
		// and nothing is added.
		if (Script.quest.getQuestHelperState("ch5fightAloneSeen") == 1 && Script.quest.getQuestHelperState("ch5lone") == 1)
		{
			ScriptShadows.dialogue_add_question("#11844", FightAlone_1_6_0_Falon);
			Script.quest.setQuestHelperState("ch5fightAloneSeen", 2);
		}
	}

	/// <summary>
	/// Unprepared outcome of the fight question. It returns to the menu and updates the chapter
	/// quests.
	/// </summary>
	public static void FightUnprepared_1_9_0_Falon()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11845", "#111", FightUnprepared_1_9_1_Korshak);
	}

	public static void FightUnprepared_1_9_1_Korshak()
	{
		ScriptShadows.follow_player();
		// The node is queued first, and the quest writes below run in the same call. The writes
		// therefore land before the option leading to MainDialogue_2_0 can be chosen.
		ScriptShadows.dialogue_init_add_question("#100058", "#11846", "#111", MainDialogue_2_0);
		// main5_2Y moves to 3 and main5_3Y is started at 2 and made active. The duel path writes 4
		// and main5_4Y instead.
		Script.quest.setQuestState("main5_2Y", 3);
		Script.quest.setQuestState("main5_3Y", 2);
		Script.quest.setQuestActive("main5_3Y", true);
	}

	/// <summary>
	/// Duel outcome of the fight question, reachable from either fight branch.
	/// </summary>
	public static void Duel_1_10_0_Falon()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11847", "#111", Duel_1_10_1_Korshak);
	}

	public static void Duel_1_10_1_Korshak()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11848", "#111", Duel_1_10_2_Korshak);
	}

	public static void Duel_1_10_2_Korshak()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11849", "#111", MainDialogue_2_0);
		// main5_2Y moves to 4 and main5_4Y is started at 2 and made active, as the counterpart of
		// the unprepared path.
		Script.quest.setQuestState("main5_2Y", 4);
		Script.quest.setQuestState("main5_4Y", 2);
		Script.quest.setQuestActive("main5_4Y", true);
	}

	/// <summary>
	/// Menu hub. Every topic chain except the Bondchild ones returns here, and the node is rebuilt
	/// from the current quest states on each return.
	/// </summary>
	public static void MainDialogue_2_0()
	{
		// Written on every visit. The first write ends the intro for good, since Start takes the
		// intro only when it reads 1.
		Script.quest.setQuestHelperState("ch5korshakIntro", 2);
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		// With int arguments Range excludes the upper bound, so the roll is 0 to 3 and picks one
		// of the four greetings with equal odds.
		switch (UnityEngine.Random.Range(0, 4))
		{
		case 0:
			ScriptShadows.dialogue_init("#100079", "#11850");
			break;
		case 1:
			ScriptShadows.dialogue_init("#100079", "#11851");
			break;
		case 2:
			ScriptShadows.dialogue_init("#100079", "#11852");
			break;
		case 3:
			ScriptShadows.dialogue_init("#100079", "#11853");
			break;
		default:
			ScriptShadows.dialogue_init("#100079", "#11854");
			break;
		}
		// Each topic needs its own seen flag at 1 plus a prerequisite at 2, and its chain writes 2
		// to the flag, so a topic can be completed once. Several chains write another topic's
		// prerequisite: OldEye and Angaak open Moonchalice, Golg opens Slaves, Burried opens
		// Armory, and Armory opens ShadowHand.
		if (Script.quest.getQuestHelperState("ch5oldEyeDialogSeen") == 1 && Script.quest.getQuestHelperState("ch5oldoneeye") == 2)
		{
			ScriptShadows.dialogue_add_question("#11855", OldEye_2_2_0);
		}
		if (Script.quest.getQuestHelperState("ch5arukaiDialogSeen") == 1 && Script.quest.getQuestHelperState("ch5arukai") == 2)
		{
			ScriptShadows.dialogue_add_question("#11856", Arukai_2_3_0);
		}
		if (Script.quest.getQuestHelperState("ch5raqDialogSeen") == 1 && Script.quest.getQuestHelperState("ch5raq") == 2)
		{
			ScriptShadows.dialogue_add_question("#11857", Raq_2_4_0);
		}
		if (Script.quest.getQuestHelperState("ch5kangshakDialogSeen") == 1 && Script.quest.getQuestHelperState("ch5kangshak") == 2)
		{
			ScriptShadows.dialogue_add_question("#11858", Son_2_5_0);
		}
		if (Script.quest.getQuestHelperState("ch5hrorDialogSeen") == 1 && Script.quest.getQuestHelperState("ch5hror") == 2)
		{
			ScriptShadows.dialogue_add_question("#11859", Hror_2_6_0);
		}
		if (Script.quest.getQuestHelperState("ch5angaakDialogSeen") == 1 && Script.quest.getQuestHelperState("ch5angaak") == 2)
		{
			ScriptShadows.dialogue_add_question("#11860", Angaak_2_7_0);
		}
		if (Script.quest.getQuestHelperState("ch5golgDialogSeen") == 1 && Script.quest.getQuestHelperState("ch5golg") == 2)
		{
			ScriptShadows.dialogue_add_question("#11861", Golg_2_8_0);
		}
		if (Script.quest.getQuestHelperState("ch5slavesDialogSeen") == 1 && Script.quest.getQuestHelperState("ch5slaves") == 2)
		{
			ScriptShadows.dialogue_add_question("#11862", Slaves_2_9_0);
		}
		// OldEye_2_2_4 and Angaak_2_7_5 both set ch5moonchalice to 2, so finishing either topic
		// unlocks this one.
		if (Script.quest.getQuestHelperState("ch5moonchaliceDialogSeen") == 1 && Script.quest.getQuestHelperState("ch5moonchalice") == 2)
		{
			ScriptShadows.dialogue_add_question("#11863", Moonchalice_2_10_0);
		}
		if (Script.quest.getQuestHelperState("ch5burriedDialogSeen") == 1 && Script.quest.getQuestHelperState("ch5_it5_found") == 2)
		{
			ScriptShadows.dialogue_add_question("#11864", Burried_2_11_0);
		}
		// Needs two prerequisites: ch5wardragon from Arukai_2_3_4 and ch5armorytombs from
		// Burried_2_11_3. The Burried topic alone also unlocks Armory below.
		if (Script.quest.getQuestHelperState("ch5wardragonDialogSeen") == 1 && Script.quest.getQuestHelperState("ch5wardragon") == 2 && Script.quest.getQuestHelperState("ch5armorytombs") == 2)
		{
			ScriptShadows.dialogue_add_question("#11865", Wardragon_2_12_0);
		}
		if (Script.quest.getQuestHelperState("ch5armoryDialogSeen") == 1 && Script.quest.getQuestHelperState("ch5armorytombs") == 2)
		{
			ScriptShadows.dialogue_add_question("#11866", Armory_2_13_0);
		}
		if (Script.quest.getQuestHelperState("ch5shadowHandDialogSeen") == 1 && Script.quest.getQuestHelperState("ch5shadowhands") == 2)
		{
			ScriptShadows.dialogue_add_question("#11867", ShadowHand_2_14_0);
		}
		// Quiet checks only its own flag. Its chain sets ch5lost to 2, which the Surka and Vassals
		// topics below need.
		if (Script.quest.getQuestHelperState("ch5koshakQuietDialogSeen") == 1)
		{
			ScriptShadows.dialogue_add_question("#11947", Quiet_1_1_1);
		}
		if (Script.quest.getQuestHelperState("ch5koshakSurkaDialogSeen") == 1 && Script.quest.getQuestHelperState("ch5lost") == 2)
		{
			ScriptShadows.dialogue_add_question("#11948", Surka_1_2_1);
		}
		if (Script.quest.getQuestHelperState("ch5koshakVassalsDialogSeen") == 1 && Script.quest.getQuestHelperState("ch5lost") == 2)
		{
			ScriptShadows.dialogue_add_question("#11949", Vassals_1_3_1);
		}
		if (Script.quest.getQuestHelperState("ch5koshakBetrayedDialogSeen") == 1 && Script.quest.getQuestHelperState("ch5betrayal") == 2)
		{
			ScriptShadows.dialogue_add_question("#11950", Betrayed_1_4_1);
		}
		// Waits for side5_103Y to read 8. Vassals_1_3_5 starts that quest at 2, and Betrayed_1_4_7
		// passes 8 to setQuestFinished for it.
		if (Script.quest.getQuestHelperState("ch5koshakEliminateDialogSeen") == 1 && Script.quest.getQuestState("side5_103Y") == 8)
		{
			ScriptShadows.dialogue_add_question("#11951", Eliminate_1_5_1);
		}
		// Waits for side5_104 to read 6. Eliminate_1_5_6 starts that quest at 2.
		if (Script.quest.getQuestHelperState("ch5koshakFallenDialogSeen") == 1 && Script.quest.getQuestState("side5_104") == 6)
		{
			ScriptShadows.dialogue_add_question("#11952", Fallen_1_6_1);
		}
		// Waits for side5_105 to read 7. Aknush_1_7_3 passes 8 to setQuestFinished for it, the
		// value Fallen_1_6_2 compares against.
		if (Script.quest.getQuestHelperState("ch5koshakAknushDialogSeen") == 1 && Script.quest.getQuestState("side5_105") == 7)
		{
			ScriptShadows.dialogue_add_question("#11953", Aknush_1_7_1);
		}
		// The two Bondchild chains end by calling Start rather than MainDialogue_2_0.
		if (Script.quest.getQuestHelperState("ch6koshakBondchildDialogSeen") == 1 && Script.quest.getQuestState("main6_4C") == 4)
		{
			ScriptShadows.dialogue_add_question("#11935", Bondchild_4_1_1);
		}
		if (Script.quest.getQuestHelperState("ch6koshakBondchildAskDialogSeen") == 1 && Script.quest.getQuestState("main6_5C") == 3)
		{
			ScriptShadows.dialogue_add_question("#11935", BondchildAsk_4_2_1);
		}
		// Added last and with no condition, so the menu always has at least this option. It is the
		// only route from the menu to End.
		ScriptShadows.dialogue_add_question("#11868", Battles_2_1_0);
	}

	/// <summary>
	/// Exit topic: one exchange, then End.
	/// </summary>
	public static void Battles_2_1_0()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11869", "#111", Battles_2_1_1);
	}

	public static void Battles_2_1_1()
	{
		// ch5kinslayer at 2, written only in the sympathy intro branch, selects the first of the
		// two closing lines.
		if (Script.quest.getQuestHelperState("ch5kinslayer") == 2)
		{
			ScriptShadows.follow_actor(KORSHAK_ACTOR);
			ScriptShadows.dialogue_init_add_question("#100079", "#11870", "#111", End);
		}
		else
		{
			ScriptShadows.follow_actor(KORSHAK_ACTOR);
			ScriptShadows.dialogue_init_add_question("#100079", "#11871", "#111", End);
		}
	}

	/// <summary>
	/// OldEye topic. Its last node unlocks Moonchalice and closes the topic.
	/// </summary>
	public static void OldEye_2_2_0()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11872", "#111", OldEye_2_2_1);
	}

	public static void OldEye_2_2_1()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11873", "#111", OldEye_2_2_2);
	}

	public static void OldEye_2_2_2()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11874", "#111", OldEye_2_2_3);
	}

	public static void OldEye_2_2_3()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11875", "#111", OldEye_2_2_4);
	}

	public static void OldEye_2_2_4()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11876", "#111", MainDialogue_2_0);
		// The topic's seen flag is written only on this last node, together with the Moonchalice
		// unlock.
		Script.quest.setQuestHelperState("ch5moonchalice", 2);
		Script.quest.setQuestHelperState("ch5oldEyeDialogSeen", 2);
	}

	/// <summary>
	/// Arukai topic. Its last node sets ch5wardragon, one of the two prerequisites of the Wardragon
	/// topic.
	/// </summary>
	public static void Arukai_2_3_0()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11877", "#111", Arukai_2_3_1);
	}

	public static void Arukai_2_3_1()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11878", "#111", Arukai_2_3_2);
	}

	public static void Arukai_2_3_2()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11879", "#111", Arukai_2_3_3);
	}

	public static void Arukai_2_3_3()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11880", "#111", Arukai_2_3_4);
	}

	public static void Arukai_2_3_4()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11881", "#111", MainDialogue_2_0);
		Script.quest.setQuestHelperState("ch5wardragon", 2);
		Script.quest.setQuestHelperState("ch5arukaiDialogSeen", 2);
	}

	/// <summary>
	/// Raq topic. It closes itself on its last node and unlocks nothing.
	/// </summary>
	public static void Raq_2_4_0()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11882", "#111", Raq_2_4_1);
	}

	public static void Raq_2_4_1()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11883", "#111", Raq_2_4_2);
	}

	public static void Raq_2_4_2()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11884", "#111", Raq_2_4_3);
	}

	public static void Raq_2_4_3()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11885", "#111", MainDialogue_2_0);
		Script.quest.setQuestHelperState("ch5raqDialogSeen", 2);
	}

	/// <summary>
	/// Son topic, offered once ch5kangshak is 2.
	/// </summary>
	public static void Son_2_5_0()
	{
		// ch5kangshakbow at 2 selects the first of two opening lines, and both continue to
		// Son_2_5_1.
		if (Script.quest.getQuestHelperState("ch5kangshakbow") == 2)
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init_add_question("#100058", "#11886", "#111", Son_2_5_1);
		}
		else
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init_add_question("#100058", "#11887", "#111", Son_2_5_1);
		}
	}

	public static void Son_2_5_1()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11888", "#111", Son_2_5_2);
	}

	public static void Son_2_5_2()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11889", "#111", Son_2_5_3);
	}

	public static void Son_2_5_3()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11890", "#111", Son_2_5_4);
	}

	public static void Son_2_5_4()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11891", "#111", MainDialogue_2_0);
		Script.quest.setQuestHelperState("ch5kangshakDialogSeen", 2);
	}

	/// <summary>
	/// Hror topic. It closes itself on its last node and unlocks nothing.
	/// </summary>
	public static void Hror_2_6_0()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11892", "#111", Hror_2_6_1);
	}

	public static void Hror_2_6_1()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11893", "#111", Hror_2_6_2);
	}

	public static void Hror_2_6_2()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11894", "#111", Hror_2_6_3);
	}

	public static void Hror_2_6_3()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11895", "#111", Hror_2_6_4);
	}

	public static void Hror_2_6_4()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11896", "#111", MainDialogue_2_0);
		Script.quest.setQuestHelperState("ch5hrorDialogSeen", 2);
	}

	/// <summary>
	/// Angaak topic. Like OldEye, its last node unlocks Moonchalice.
	/// </summary>
	public static void Angaak_2_7_0()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11897", "#111", Angaak_2_7_1);
	}

	public static void Angaak_2_7_1()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11898", "#111", Angaak_2_7_2);
	}

	public static void Angaak_2_7_2()
	{
		ScriptShadows.dialogue_init_add_question("#100058", "#11899", "#111", Angaak_2_7_3);
	}

	public static void Angaak_2_7_3()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11900", "#111", Angaak_2_7_4);
	}

	public static void Angaak_2_7_4()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11901", "#111", Angaak_2_7_5);
	}

	public static void Angaak_2_7_5()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11902", "#111", MainDialogue_2_0);
		Script.quest.setQuestHelperState("ch5moonchalice", 2);
		Script.quest.setQuestHelperState("ch5angaakDialogSeen", 2);
	}

	/// <summary>
	/// Golg topic. Its last node sets ch5slaves, which unlocks the Slaves topic.
	/// </summary>
	public static void Golg_2_8_0()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11903", "#111", Golg_2_8_1);
	}

	public static void Golg_2_8_1()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11904", "#111", Golg_2_8_2);
	}

	public static void Golg_2_8_2()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11905", "#111", Golg_2_8_3);
	}

	public static void Golg_2_8_3()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11906", "#111", Golg_2_8_4);
	}

	public static void Golg_2_8_4()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11907", "#111", Golg_2_8_5);
	}

	public static void Golg_2_8_5()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11908", "#111", MainDialogue_2_0);
		Script.quest.setQuestHelperState("ch5slaves", 2);
		Script.quest.setQuestHelperState("ch5golgDialogSeen", 2);
	}

	/// <summary>
	/// Slaves topic, reachable only after Golg_2_8_5.
	/// </summary>
	public static void Slaves_2_9_0()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11909", "#111", Slaves_2_9_1);
	}

	public static void Slaves_2_9_1()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11910", "#111", Slaves_2_9_2);
	}

	public static void Slaves_2_9_2()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11911", "#111", Slaves_2_9_3);
	}

	public static void Slaves_2_9_3()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11912", "#111", Slaves_2_9_4);
	}

	public static void Slaves_2_9_4()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11913", "#111", MainDialogue_2_0);
		Script.quest.setQuestHelperState("ch5slavesDialogSeen", 2);
	}

	/// <summary>
	/// Moonchalice topic. Seven alternating nodes, then back to the menu.
	/// </summary>
	public static void Moonchalice_2_10_0()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11914", "#111", Moonchalice_2_10_1);
	}

	public static void Moonchalice_2_10_1()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11915", "#111", Moonchalice_2_10_2);
	}

	public static void Moonchalice_2_10_2()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11916", "#111", Moonchalice_2_10_3);
	}

	public static void Moonchalice_2_10_3()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11917", "#111", Moonchalice_2_10_4);
	}

	public static void Moonchalice_2_10_4()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11918", "#111", Moonchalice_2_10_5);
	}

	public static void Moonchalice_2_10_5()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11919", "#111", Moonchalice_2_10_6);
	}

	public static void Moonchalice_2_10_6()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11920", "#111", MainDialogue_2_0);
		Script.quest.setQuestHelperState("ch5moonchaliceDialogSeen", 2);
	}

	/// <summary>
	/// Burried topic, gated on ch5_it5_found. Its last node sets ch5armorytombs, which both
	/// Wardragon and Armory need.
	/// </summary>
	public static void Burried_2_11_0()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11921", "#111", Burried_2_11_1);
	}

	public static void Burried_2_11_1()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11922", "#111", Burried_2_11_2);
	}

	public static void Burried_2_11_2()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11923", "#111", Burried_2_11_3);
	}

	public static void Burried_2_11_3()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11924", "#111", MainDialogue_2_0);
		Script.quest.setQuestHelperState("ch5armorytombs", 2);
		Script.quest.setQuestHelperState("ch5burriedDialogSeen", 2);
	}

	/// <summary>
	/// Wardragon topic, offered only after both Arukai and Burried.
	/// </summary>
	public static void Wardragon_2_12_0()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11925", "#111", Wardragon_2_12_1);
	}

	public static void Wardragon_2_12_1()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11926", "#111", Wardragon_2_12_2);
	}

	public static void Wardragon_2_12_2()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11927", "#111", Wardragon_2_12_3);
	}

	public static void Wardragon_2_12_3()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11928", "#111", MainDialogue_2_0);
		Script.quest.setQuestHelperState("ch5wardragonDialogSeen", 2);
	}

	/// <summary>
	/// Armory topic. Its last node sets ch5shadowhands, which unlocks ShadowHand.
	/// </summary>
	public static void Armory_2_13_0()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11929", "#111", Armory_2_13_1);
	}

	public static void Armory_2_13_1()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11930", "#111", Armory_2_13_2);
	}

	public static void Armory_2_13_2()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11931", "#111", MainDialogue_2_0);
		Script.quest.setQuestHelperState("ch5shadowhands", 2);
		Script.quest.setQuestHelperState("ch5armoryDialogSeen", 2);
	}

	/// <summary>
	/// ShadowHand topic. Its last node writes ch5necromancer, which no menu condition here reads.
	/// </summary>
	public static void ShadowHand_2_14_0()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11932", "#111", ShadowHand_2_14_1);
	}

	public static void ShadowHand_2_14_1()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11933", "#111", ShadowHand_2_14_2);
	}

	public static void ShadowHand_2_14_2()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11934", "#111", MainDialogue_2_0);
		Script.quest.setQuestHelperState("ch5necromancer", 2);
		Script.quest.setQuestHelperState("ch5shadowHandDialogSeen", 2);
	}

	/// <summary>
	/// Quiet side topic. Its length depends on ch5surasympathy.
	/// </summary>
	public static void Quiet_1_1_1()
	{
		ScriptShadows.follow_player();
		// The opening line is the same either way. With ch5surasympathy at 2 the chain skips
		// Quiet_1_1_2 and goes straight to Quiet_1_1_3.
		if (Script.quest.getQuestHelperState("ch5surasympathy") == 2)
		{
			ScriptShadows.dialogue_init_add_question("#100058", "#11954", "#111", Quiet_1_1_3);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100058", "#11954", "#111", Quiet_1_1_2);
		}
		// These side topics close their flag on the first node, whereas the main topics above
		// close it on the last.
		Script.quest.setQuestHelperState("ch5koshakQuietDialogSeen", 2);
	}

	public static void Quiet_1_1_2()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11955", "#111", Quiet_1_1_3);
	}

	public static void Quiet_1_1_3()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11956", "#111", Quiet_1_1_4);
	}

	public static void Quiet_1_1_4()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11957", "#111", Quiet_1_1_5);
	}

	public static void Quiet_1_1_5()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11958", "#111", MainDialogue_2_0);
		// ch5lost at 2 unlocks both the Surka and Vassals topics in the menu.
		Script.quest.setQuestHelperState("ch5lost", 2);
	}

	/// <summary>
	/// Surka side topic, gated on ch5lost. Its flag is closed on the first node.
	/// </summary>
	public static void Surka_1_2_1()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11959", "#111", Surka_1_2_2);
		Script.quest.setQuestHelperState("ch5koshakSurkaDialogSeen", 2);
	}

	public static void Surka_1_2_2()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11960", "#111", Surka_1_2_3);
	}

	public static void Surka_1_2_3()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11961", "#111", MainDialogue_2_0);
	}

	/// <summary>
	/// Vassals side topic. Its last node starts side5_103Y and opens access to a travel point.
	/// </summary>
	public static void Vassals_1_3_1()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11962", "#111", Vassals_1_3_2);
		Script.quest.setQuestHelperState("ch5koshakVassalsDialogSeen", 2);
	}

	public static void Vassals_1_3_2()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11963", "#111", Vassals_1_3_3);
	}

	public static void Vassals_1_3_3()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11964", "#111", Vassals_1_3_4);
	}

	public static void Vassals_1_3_4()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11965", "#111", Vassals_1_3_5);
	}

	public static void Vassals_1_3_5()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11966", "#111", MainDialogue_2_0);
		// Starting side5_103Y at 2 begins the quest that Betrayed finishes and Eliminate waits on.
		// The travel point is made interactable and its helper enabled in the same step.
		Script.quest.setQuestState("side5_103Y", 2);
		Script.obj.makeInteractable("ch5_rsm_travelpoint_st", true);
		Script.enableHelper("ch5_rsm_st_helper", true);
	}

	/// <summary>
	/// Betrayed side topic, gated on ch5betrayal. It finishes side5_103Y.
	/// </summary>
	public static void Betrayed_1_4_1()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11967", "#111", Betrayed_1_4_2);
		Script.quest.setQuestHelperState("ch5koshakBetrayedDialogSeen", 2);
	}

	public static void Betrayed_1_4_2()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11968", "#111", Betrayed_1_4_3);
	}

	public static void Betrayed_1_4_3()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11969", "#111", Betrayed_1_4_4);
	}

	public static void Betrayed_1_4_4()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11970", "#111", Betrayed_1_4_5);
	}

	public static void Betrayed_1_4_5()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11971", "#111", Betrayed_1_4_6);
	}

	public static void Betrayed_1_4_6()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11972", "#111", Betrayed_1_4_7);
	}

	public static void Betrayed_1_4_7()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11973", "#111", MainDialogue_2_0);
		// 8 is passed to setQuestFinished, matching the value the Eliminate menu condition reads.
		// 300000 experience is granted in the same call.
		Script.quest.setQuestFinished("side5_103Y", 8);
		ScriptShadows.add_exp(300000uL);
	}

	/// <summary>
	/// Eliminate side topic. Its last node starts side5_104, the quest the Fallen topic waits on.
	/// </summary>
	public static void Eliminate_1_5_1()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11974", "#111", Eliminate_1_5_2);
		Script.quest.setQuestHelperState("ch5koshakEliminateDialogSeen", 2);
	}

	public static void Eliminate_1_5_2()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11975", "#111", Eliminate_1_5_3);
	}

	public static void Eliminate_1_5_3()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11976", "#111", Eliminate_1_5_4);
	}

	public static void Eliminate_1_5_4()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		// The same ch5kinslayer check as Battles_2_1_1 picks one of two lines, and both continue
		// to Eliminate_1_5_5.
		if (Script.quest.getQuestHelperState("ch5kinslayer") == 2)
		{
			ScriptShadows.dialogue_init_add_question("#100079", "#11977", "#111", Eliminate_1_5_5);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100079", "#11978", "#111", Eliminate_1_5_5);
		}
	}

	public static void Eliminate_1_5_5()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11979", "#111", Eliminate_1_5_6);
	}

	public static void Eliminate_1_5_6()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11980", "#111", MainDialogue_2_0);
		// Starts side5_104 at 2. The Fallen topic appears once this quest reaches 6.
		Script.quest.setQuestState("side5_104", 2);
	}

	/// <summary>
	/// Fallen side topic. Its length depends on how far side5_105 has advanced.
	/// </summary>
	public static void Fallen_1_6_1()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11981", "#111", Fallen_1_6_2);
		Script.quest.setQuestHelperState("ch5koshakFallenDialogSeen", 2);
	}

	public static void Fallen_1_6_2()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		// Same line either way, but the next step differs. Example: side5_105 at 7 continues to
		// Fallen_1_6_3, while at 8, the value Aknush_1_7_3 finishes it with, the chain returns
		// straight to the menu.
		if (Script.quest.getQuestState("side5_105") < 8)
		{
			ScriptShadows.dialogue_init_add_question("#100079", "#11982", "#111", Fallen_1_6_3);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100079", "#11982", "#111", MainDialogue_2_0);
		}
	}

	public static void Fallen_1_6_3()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11983", "#111", MainDialogue_2_0);
	}

	/// <summary>
	/// Aknush side topic. It finishes side5_105, which also shortens the Fallen chain.
	/// </summary>
	public static void Aknush_1_7_1()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11984", "#111", Aknush_1_7_2);
		Script.quest.setQuestHelperState("ch5koshakAknushDialogSeen", 2);
	}

	public static void Aknush_1_7_2()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11985", "#111", Aknush_1_7_3);
	}

	public static void Aknush_1_7_3()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11986", "#111", MainDialogue_2_0);
		// Passes 8 to setQuestFinished and grants 600000 experience.
		Script.quest.setQuestFinished("side5_105", 8);
		ScriptShadows.add_exp(600000uL);
	}

	/// <summary>
	/// Bondchild topic for chapter six. It finishes main6_4C and moves main6_3C on.
	/// </summary>
	public static void Bondchild_4_1_1()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11937", "#111", Bondchild_4_1_2);
		Script.quest.setQuestHelperState("ch6koshakBondchildDialogSeen", 2);
	}

	public static void Bondchild_4_1_2()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11938", "#111", Bondchild_4_1_3);
	}

	public static void Bondchild_4_1_3()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11939", "#111", Bondchild_4_1_4);
	}

	public static void Bondchild_4_1_4()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11940", "#111", Bondchild_4_1_5);
	}

	public static void Bondchild_4_1_5()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11941", "#111", Bondchild_4_1_6);
	}

	public static void Bondchild_4_1_6()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11942", "#111", Bondchild_4_1_7);
	}

	public static void Bondchild_4_1_7()
	{
		ScriptShadows.follow_player();
		// Returning to Start reruns the sympathy check. Because ch5korshakIntro is already 2, it
		// then rebuilds the menu.
		ScriptShadows.dialogue_init_add_question("#100058", "#11943", "#111", Start);
		// Runs before main6_4C is finished, so it tests the active quest as it stood when the
		// topic closed. If main6_4C was active, main6_3C is made active in its place.
		if (QuestManager.activeQuest != null && QuestManager.activeQuest.id == "main6_4C")
		{
			Script.quest.setQuestActive("main6_3C", true);
		}
		// main6_4C is finished with 5 and main6_3C is set to 6, then 1500000 experience is
		// granted.
		Script.quest.setQuestFinished("main6_4C", 5);
		Script.quest.setQuestState("main6_3C", 6);
		ScriptShadows.add_exp(1500000uL);
	}

	/// <summary>
	/// Follow-up Bondchild topic, gated on main6_5C at 3. It has no quest changes and returns to
	/// Start.
	/// </summary>
	public static void BondchildAsk_4_2_1()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100058", "#11944", "#111", BondchildAsk_4_2_2);
		Script.quest.setQuestHelperState("ch6koshakBondchildAskDialogSeen", 2);
	}

	public static void BondchildAsk_4_2_2()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11945", "#111", BondchildAsk_4_2_3);
	}

	public static void BondchildAsk_4_2_3()
	{
		ScriptShadows.follow_actor(KORSHAK_ACTOR);
		ScriptShadows.dialogue_init_add_question("#100079", "#11946", "#111", Start);
	}

	public static void End()
	{
		// Closes the conversation. It is reached only from Battles_2_1_1.
		Script.dialogue.endDialogue(true);
	}
}
