/*
 * Drives a branching conversation with the actor "ch4_jebel". Each public static method shows one
 * line and registers the reply options that name the method to run next, either as a string or, in
 * the chapter-six steps, as a delegate. Start picks the entry point from quest state, and the
 * intro and Darius chains lead into MainChoice. MainChoice builds a topic menu from helper flags:
 * a topic is offered while its flag reads 1, and its chain writes 2 so it is not offered again.
 * Chains return to MainChoice or finish at End, which fades the actor out and closes the dialogue
 * one second later.
 */
using System;
using UnityEngine;

/// <summary>
/// Holds no fields; all progress lives in the quest state read and written through Script.quest, so
/// a later visit resumes from those flags.
/// </summary>
public class dialogue_kyallisar_jebel
{
	/// <summary>
	/// Entry point: turns the actor and player toward each other, then picks the first line. The
	/// bare brace blocks after follow_actor and follow_player here and below only group statements;
	/// they add no condition.
	/// </summary>
	public static void Start()
	{
		ScriptShadows.look_at_player("ch4_jebel");
		ScriptShadows.player_look_at("ch4_jebel");
		// Flag 1 means the introduction has not been played. It is set to 2 right after the first
		// line is queued, so leaving during the intro chain still skips it on the next visit.
		if(Script.quest.getQuestHelperState("dialogue_jebel_intro") == 1)
		{
			ScriptShadows.follow_actor("ch4_jebel");
			{
				ScriptShadows.dialogue_init("#100085", "#12400");
				// With "Kalig" enabled the player first gets the extra Intro01 exchange, which
				// then joins Intro02; otherwise the conversation starts at Intro02.
				if(ScriptShadows.is_enabled_player("Kalig"))
				{
					ScriptShadows.dialogue_add_question("#111", "Intro01");
				}
				else
				{
					ScriptShadows.dialogue_add_question("#111", "Intro02");
				}
			}
			Script.quest.setQuestHelperState("dialogue_jebel_intro", 2);
		}
		else
		{
			ScriptShadows.follow_actor("ch4_jebel");
			{
				ScriptShadows.dialogue_init("#100085", "#12400");
				// The Darius exchange is offered only while "ch4dariusjebel" is 1. IntroDarius05
				// writes 2 to it, so later visits open at MainChoice.
				if(ScriptShadows.is_learned_player("darius") && Script.quest.getQuestHelperState("ch4dariusjebel") == 1)
				{
					ScriptShadows.dialogue_add_question("#111", "IntroDarius01");
				}
				else
				{
					ScriptShadows.dialogue_add_question("#111", "MainChoice");
				}
			}
			// Only states 2, 3 and 4 move to 5; for example 3 becomes 5, while 1 or 6 stay as they
			// are. The MainChoice mausoleum topic needs exactly 5, and Intro05 repeats this step
			// so both entry paths advance the quest.
			if(Script.quest.getQuestState("main4_8") >= 2 && Script.quest.getQuestState("main4_8") <= 4)
			{
				Script.quest.setQuestState("main4_8", 5);
			}
		}
	}

	public static void Intro01()
	{
		ScriptShadows.follow_player();
		{
			ScriptShadows.dialogue_init("#100027", "#12401");
		}
		ScriptShadows.dialogue_add_question("#111", "Intro02");
	}

	/// <summary>
	/// Jebel's reply; whether Darius has been learned decides whether Intro03 is inserted before
	/// Intro04.
	/// </summary>
	public static void Intro02()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12402");
			if(ScriptShadows.is_learned_player("darius"))
			{
				ScriptShadows.dialogue_add_question("#111", "Intro03");
			}
			else
			{
				ScriptShadows.dialogue_add_question("#111", "Intro04");
			}
		}
	}

	public static void Intro03()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12403");
		}
		ScriptShadows.dialogue_add_question("#111", "Intro04");
	}

	public static void Intro04()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12404");
		}
		ScriptShadows.dialogue_add_question("#111", "Intro05");
	}

	/// <summary>
	/// Last shared intro step, branching in priority order: learned Darius goes to the Darius
	/// exchange, else an enabled archer goes to Intro06, else straight to MainChoice.
	/// </summary>
	public static void Intro05()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12405");
			if(ScriptShadows.is_learned_player("darius"))
			{
				ScriptShadows.dialogue_add_question("#111", "IntroDarius01");
			}
			else if(ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.dialogue_add_question("#111", "Intro06");
			}
			else
			{
				ScriptShadows.dialogue_add_question("#111", "MainChoice");
			}
		}
		if(Script.quest.getQuestState("main4_8") >= 2 && Script.quest.getQuestState("main4_8") <= 4)
		{
			Script.quest.setQuestState("main4_8", 5);
		}
	}

	/// <summary>
	/// Archer side branch, alternating the "#100022" speaker with Jebel until Intro09 returns to
	/// MainChoice.
	/// </summary>
	public static void Intro06()
	{
		ScriptShadows.follow_player();
		{
			ScriptShadows.dialogue_init("#100022", "#12406");
		}
		ScriptShadows.dialogue_add_question("#111", "Intro07");
	}

	public static void Intro07()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12407");
		}
		ScriptShadows.dialogue_add_question("#111", "Intro08");
	}

	public static void Intro08()
	{
		ScriptShadows.follow_player();
		{
			ScriptShadows.dialogue_init("#100022", "#12408");
		}
		ScriptShadows.dialogue_add_question("#111", "Intro09");
	}

	public static void Intro09()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12409");
		}
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
	}

	/// <summary>
	/// Darius exchange, alternating the "#100060" speaker with Jebel over five steps.
	/// </summary>
	public static void IntroDarius01()
	{
		ScriptShadows.follow_player();
		{
			ScriptShadows.dialogue_init("#100060", "#12410");
		}
		ScriptShadows.dialogue_add_question("#111", "IntroDarius02");
	}

	public static void IntroDarius02()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12411");
		}
		ScriptShadows.dialogue_add_question("#111", "IntroDarius03");
	}

	public static void IntroDarius03()
	{
		ScriptShadows.follow_player();
		{
			ScriptShadows.dialogue_init("#100060", "#12412");
		}
		ScriptShadows.dialogue_add_question("#111", "IntroDarius04");
	}

	public static void IntroDarius04()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12413");
		}
		ScriptShadows.dialogue_add_question("#111", "IntroDarius05");
	}

	public static void IntroDarius05()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12414");
		}
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Both flags are written together. Once this exchange finishes, Start stops offering it,
		// and the Cyrene topic in MainChoice, which needs "ch4cyrenejebel" at 1, is not offered
		// either.
		Script.quest.setQuestHelperState("ch4dariusjebel", 2);
		Script.quest.setQuestHelperState("ch4cyrenejebel", 2);
	}

	/// <summary>
	/// Topic menu, reached again at the end of most chains. It is rebuilt from the current flags
	/// each time, so a finished topic drops out.
	/// </summary>
	public static void MainChoice()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		// Unity's integer Random.Range excludes the upper bound, so rand is 1 to 5 and one of the
		// five greeting lines below is always chosen.
		int rand = UnityEngine.Random.Range(1, 6);
		if(rand == 1)
		{
			ScriptShadows.dialogue_init("#100085", "#12415");
		}
		else if(rand == 2)
		{
			ScriptShadows.dialogue_init("#100085", "#12416");
		}
		else if(rand == 3)
		{
			ScriptShadows.dialogue_init("#100085", "#12417");
		}
		else if(rand == 4)
		{
			ScriptShadows.dialogue_init("#100085", "#12418");
		}
		else if(rand == 5)
		{
			ScriptShadows.dialogue_init("#100085", "#12419");
		}
		
		// The mausoleum topic needs its own flag at 1 and main4_8 at exactly 5, the value Start
		// and Intro05 set.
		if(Script.quest.getQuestHelperState("dial_jebel_mausoleum") == 1 && Script.quest.getQuestState("main4_8") == 5)
		{
			ScriptShadows.dialogue_add_question("#12420", "JebMausoleum42_01");
		}
		// This topic needs "ch4revenants" at 2, which JebMausoleum42_06 writes. If the player took
		// the JebEnd44 exit there, the revenants topic shows up here on the next visit instead.
		if(Script.quest.getQuestHelperState("dial_jebel_revenants") == 1 && Script.quest.getQuestHelperState("ch4revenants") == 2)
		{
			ScriptShadows.dialogue_add_question("#12421", "JebRevenants43_01");
		}
		// All three Cyrene flags must match. The topic closes once "ch4cyrenejebel" becomes 2 at
		// JebCyrene45_03 or IntroDarius05.
		if(Script.quest.getQuestHelperState("ch4cyrenemausoleum") == 2 && Script.quest.getQuestHelperState("ch4cyrenenecromancer") == 2 && Script.quest.getQuestHelperState("ch4cyrenejebel") == 1)
		{
			ScriptShadows.dialogue_add_question("#12422", "JebCyrene45_01");
		}
		if(Script.quest.getQuestHelperState("dial_jebel_undo") == 1 && ScriptShadows.is_learned_player("darius"))
		{
			ScriptShadows.dialogue_add_question("#12423", "JebUndo48_01");
		}
		
		if(Script.quest.getQuestHelperState("dial_jebel_master") == 1)
		{
			ScriptShadows.dialogue_add_question("#12424", "JebMaster46_01");
		}
		if(Script.quest.getQuestHelperState("dial_jebel_necromancer") == 1)
		{
			ScriptShadows.dialogue_add_question("#12425", "JebNecromancer47_01");
		}
		// No step in this class writes "ch4mausoleum", so the topic is offered on every visit
		// while it is 2, letting the player reopen the portal.
		if(Script.quest.getQuestHelperState("ch4mausoleum") == 2)
		{
			ScriptShadows.dialogue_add_question("#12426", "JebMausReturn49_01");
		}
		// All five conditions must hold; once side5_101 reaches 14 or more, the topic stops
		// showing even if its flag is still 1.
		if(Script.quest.getQuestHelperState("dial_jebel_ch5tombs") == 1 && Script.quest.getQuestHelperState("ch5_it5_found") == 2 && Script.quest.getQuestState("side5_101") < 14 && Script.quest.getQuestHelperState("ch5bonekey") == 1 && Script.quest.getQuestHelperState("ch5shadowhands") == 1)
		{
			ScriptShadows.dialogue_add_question("#12465", "JebCh5Tombs121_01");
		}
		if(Script.quest.getQuestHelperState("dial_jebel_ch5wardragon") == 1 && Script.quest.getQuestHelperState("ch5wardragon") == 2)
		{
			ScriptShadows.dialogue_add_question("#12466", "JebCh5Wardragon122_01");
		}
		
		// Both chapter-six topics need main6_6 above 1. Their flags are cleared in the first step
		// of each chain rather than the last.
		if(Script.quest.getQuestHelperState("dial_jebel_ch6demons") == 1 && Script.quest.getQuestState("main6_6") > 1)
		{
			ScriptShadows.dialogue_add_question("#12488", "JebCh6Demons61_01");
		}
		if(Script.quest.getQuestHelperState("dial_jebel_ch6mara") == 1 && Script.quest.getQuestState("main6_6") > 1)
		{
			ScriptShadows.dialogue_add_question("#12489", "JebCh6Mara62_01");
		}
		
		// Always added last, so the leave option is present whatever topics are shown; its chain
		// ends in End.
		ScriptShadows.dialogue_add_question("#12428", "JebGoing41_01");
	}

	public static void JebGoing41_01()
	{
		ScriptShadows.follow_player();
		{
			ScriptShadows.dialogue_init("#100043", "#12429");
		}
		ScriptShadows.dialogue_add_question("#111", "JebGoing41_02");
	}

	public static void JebGoing41_02()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12430");
		}
		ScriptShadows.dialogue_add_question("#111", "End");
	}

	public static void JebMausoleum42_01()
	{
		ScriptShadows.follow_player();
		{
			ScriptShadows.dialogue_init("#100043", "#12431");
		}
		ScriptShadows.dialogue_add_question("#111", "JebMausoleum42_02");
	}

	public static void JebMausoleum42_02()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12432");
		}
		ScriptShadows.dialogue_add_question("#111", "JebMausoleum42_03");
	}

	public static void JebMausoleum42_03()
	{
		ScriptShadows.follow_player();
		{
			ScriptShadows.dialogue_init("#100043", "#12433");
		}
		ScriptShadows.dialogue_add_question("#111", "JebMausoleum42_04");
	}

	public static void JebMausoleum42_04()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12434");
		}
		ScriptShadows.dialogue_add_question("#111", "JebMausoleum42_05");
	}

	public static void JebMausoleum42_05()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12435");
		}
		ScriptShadows.dialogue_add_question("#111", "JebMausoleum42_06");
	}

	/// <summary>
	/// The final mausoleum step offers two exits: straight into the revenants chain, or JebEnd44,
	/// which closes the conversation.
	/// </summary>
	public static void JebMausoleum42_06()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12436");
			ScriptShadows.dialogue_add_question("#12437", "JebRevenants43_01");
			ScriptShadows.dialogue_add_question("#12438", "JebEnd44_01");
		}
		// Clearing the mausoleum flag and setting "ch4revenants" to 2 together swap the mausoleum
		// topic for the revenants topic in MainChoice.
		Script.quest.setQuestHelperState("dial_jebel_mausoleum", 2);
		Script.quest.setQuestHelperState("ch4revenants", 2);
	}

	public static void JebEnd44_01()
	{
		ScriptShadows.follow_player();
		{
			ScriptShadows.dialogue_init("#100043", "#12443");
		}
		ScriptShadows.dialogue_add_question("#111", "JebEnd44_02");
	}

	public static void JebEnd44_02()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12444");
		}
		ScriptShadows.dialogue_add_question("#111", "End");
	}

	public static void JebRevenants43_01()
	{
		ScriptShadows.follow_player();
		{
			ScriptShadows.dialogue_init("#100043", "#12439");
		}
		ScriptShadows.dialogue_add_question("#111", "JebRevenants43_02");
	}

	public static void JebRevenants43_02()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12440");
		}
		ScriptShadows.dialogue_add_question("#111", "JebRevenants43_03");
	}

	public static void JebRevenants43_03()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12441");
		}
		ScriptShadows.dialogue_add_question("#111", "JebRevenants43_SpawnPortal");
	}

	/// <summary>
	/// Hides the dialogue box and plays the portal start effect at "ch4_portal_helper". It resumes
	/// one second later in JebRevenants43_04, which must show the dialogue again.
	/// </summary>
	public static void JebRevenants43_SpawnPortal()
	{
		Script.dialogue.hideDialogue();
		Script.fx.spawnFX("fx_portal_init_spawner", "ch4_portal_helper", false);
		Script.CallWithDelay(1f, JebRevenants43_04);
	}

	/// <summary>
	/// Reopens the dialogue and opens the mausoleum portal. It sets the portal flag, enables the
	/// travel point actor, makes it interactable, spawns the lasting portal effect and enables its
	/// helper. JebMausReturn49_02 performs the same steps.
	/// </summary>
	public static void JebRevenants43_04()
	{
		Script.dialogue.showDialogue();
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12442");
		}
		ScriptShadows.dialogue_add_question("#111", "End");
		// Marks the revenants topic done so MainChoice stops offering it.
		Script.quest.setQuestHelperState("dial_jebel_revenants", 2);
		Script.quest.setQuestHelperState("ch4_kya_mausoleumportalopen", 2);
		ScriptShadows.enable_actor("ch4_kya_travelpoint_mausoleum");
		Script.obj.makeInteractable("ch4_kya_travelpoint_mausoleum", true);
		Script.fx.spawnFX("fx_portal_spawner", "ch4_portal_helper", "fx_mausoleum_portal", false);
		Script.enableHelper("ch4_kya_travelpoint_mausoleum_helper", true);
	}

	/// <summary>
	/// Cyrene topic chain; its last step returns to MainChoice and closes the topic.
	/// </summary>
	public static void JebCyrene45_01()
	{
		ScriptShadows.follow_player();
		{
			ScriptShadows.dialogue_init("#100043", "#12445");
		}
		ScriptShadows.dialogue_add_question("#111", "JebCyrene45_02");
	}

	public static void JebCyrene45_02()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12446");
		}
		ScriptShadows.dialogue_add_question("#111", "JebCyrene45_03");
	}

	public static void JebCyrene45_03()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12447");
		}
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		Script.quest.setQuestHelperState("ch4cyrenejebel", 2);
	}

	/// <summary>
	/// Each of the three steps checks separately whether the archer is enabled and picks a line
	/// set. With the archer, the lines run 12448 to 12450 and the first is spoken by "#100022".
	/// Without it, they run 12451 to 12453 and the first speaker is "#100043".
	/// </summary>
	public static void JebMaster46_01()
	{
		ScriptShadows.follow_player();
		if(ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#12448");
		}
		else
		{
			ScriptShadows.dialogue_init("#100043", "#12451");
		}
		ScriptShadows.dialogue_add_question("#111", "JebMaster46_02");
	}

	public static void JebMaster46_02()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		if(ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100085", "#12449");
		}
		else
		{
			ScriptShadows.dialogue_init("#100085", "#12452");
		}
		ScriptShadows.dialogue_add_question("#111", "JebMaster46_03");
	}

	public static void JebMaster46_03()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		if(ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100085", "#12450");
		}
		else
		{
			ScriptShadows.dialogue_init("#100085", "#12453");
		}
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		Script.quest.setQuestHelperState("dial_jebel_master", 2);
	}

	/// <summary>
	/// With "eria" enabled, the opening line comes from "#100001", otherwise from "#100043". The
	/// same choice opens the chapter-five chains below.
	/// </summary>
	public static void JebNecromancer47_01()
	{
		ScriptShadows.follow_player();
		if(ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#12454");
		}
		else
		{
			ScriptShadows.dialogue_init("#100043", "#12455");
		}
		ScriptShadows.dialogue_add_question("#111", "JebNecromancer47_02");
	}

	public static void JebNecromancer47_02()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12456");
		}
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		Script.quest.setQuestHelperState("dial_jebel_necromancer", 2);
	}

	/// <summary>
	/// Undo topic, shown only once Darius is learned; its last step clears its flag.
	/// </summary>
	public static void JebUndo48_01()
	{
		ScriptShadows.follow_player();
		{
			ScriptShadows.dialogue_init("#100060", "#12457");
		}
		ScriptShadows.dialogue_add_question("#111", "JebUndo48_02");
	}

	public static void JebUndo48_02()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12458");
		}
		ScriptShadows.dialogue_add_question("#111", "JebUndo48_03");
	}

	public static void JebUndo48_03()
	{
		ScriptShadows.follow_player();
		{
			ScriptShadows.dialogue_init("#100043", "#12459");
		}
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		Script.quest.setQuestHelperState("dial_jebel_undo", 2);
	}

	/// <summary>
	/// Portal return chain: the same hide, delay and reopen sequence as the revenants chain. It
	/// clears no topic flag, so it can be repeated.
	/// </summary>
	public static void JebMausReturn49_01()
	{
		ScriptShadows.follow_player();
		{
			ScriptShadows.dialogue_init("#100060", "#12460");
		}
		ScriptShadows.dialogue_add_question("#111", "JebMausReturn49_SpawnPortal");
	}
	
	public static void JebMausReturn49_SpawnPortal()
	{
		Script.dialogue.hideDialogue();
		Script.fx.spawnFX("fx_portal_init_spawner", "ch4_portal_helper", false);
		Script.CallWithDelay(1f, JebMausReturn49_02);
	}
	
	public static void JebMausReturn49_02()
	{
		Script.dialogue.showDialogue();
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12461");
		}
		ScriptShadows.dialogue_add_question("#111", "End");
		Script.quest.setQuestHelperState("ch4_kya_mausoleumportalopen", 2);
		Script.obj.makeInteractable("ch4_kya_travelpoint_mausoleum", true);
		ScriptShadows.enable_actor("ch4_kya_travelpoint_mausoleum");
		Script.fx.spawnFX("fx_portal_spawner", "ch4_portal_helper", "fx_mausoleum_portal", false);
		Script.enableHelper("ch4_kya_travelpoint_mausoleum_helper", true);
	}

	/// <summary>
	/// Chapter-five tombs topic; its second step clears its flag and flows into the shared
	/// JebMergeCh5 chain.
	/// </summary>
	public static void JebCh5Tombs121_01()
	{
		ScriptShadows.follow_player();
		if(ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#12469");
		}
		else
		{
			ScriptShadows.dialogue_init("#100043", "#12470");
		}
		ScriptShadows.dialogue_add_question("#111", "JebCh5Tombs121_02");
	}

	public static void JebCh5Tombs121_02()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12471");
		}
		ScriptShadows.dialogue_add_question("#111", "JebMergeCh5_01");
		Script.quest.setQuestHelperState("dial_jebel_ch5tombs", 2);
	}

	/// <summary>
	/// Wardragon topic: five steps ending back at MainChoice with its flag cleared.
	/// </summary>
	public static void JebCh5Wardragon122_01()
	{
		ScriptShadows.follow_player();
		if(ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#12472");
		}
		else
		{
			ScriptShadows.dialogue_init("#100043", "#12473");
		}
		ScriptShadows.dialogue_add_question("#111", "JebCh5Wardragon122_02");
	}

	public static void JebCh5Wardragon122_02()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12474");
		}
		ScriptShadows.dialogue_add_question("#111", "JebCh5Wardragon122_03");
	}

	public static void JebCh5Wardragon122_03()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12475");
		}
		ScriptShadows.dialogue_add_question("#111", "JebCh5Wardragon122_04");
	}

	public static void JebCh5Wardragon122_04()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12476");
		}
		ScriptShadows.dialogue_add_question("#111", "JebCh5Wardragon122_05");
	}

	public static void JebCh5Wardragon122_05()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12477");
		}
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		Script.quest.setQuestHelperState("dial_jebel_ch5wardragon", 2);
	}

	/// <summary>
	/// Leads into the shared JebMergeCh5 chain and writes 2 to "dial_jebel_ch5bonekey" on its
	/// second step.
	/// </summary>
	public static void JebCh5Bonekey123_01()
	{
		ScriptShadows.follow_player();
		if(ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#12478");
		}
		else
		{
			ScriptShadows.dialogue_init("#100043", "#12479");
		}
		ScriptShadows.dialogue_add_question("#111", "JebCh5Bonekey123_02");
	}

	public static void JebCh5Bonekey123_02()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12480");
		}
		ScriptShadows.dialogue_add_question("#111", "JebMergeCh5_01");
		Script.quest.setQuestHelperState("dial_jebel_ch5bonekey", 2);
	}

	/// <summary>
	/// Also leads into JebMergeCh5; its second step writes 2 to "dial_jebel_ch5necromancer".
	/// </summary>
	public static void JebCh5Shadowhand124_01()
	{
		ScriptShadows.follow_player();
		if(ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#12481");
		}
		else
		{
			ScriptShadows.dialogue_init("#100043", "#12482");
		}
		ScriptShadows.dialogue_add_question("#111", "JebCh5Shadowhand124_02");
	}

	public static void JebCh5Shadowhand124_02()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12483");
		}
		ScriptShadows.dialogue_add_question("#111", "JebMergeCh5_01");
		Script.quest.setQuestHelperState("dial_jebel_ch5necromancer", 2);
	}

	/// <summary>
	/// Shared ending of the chapter-five chains. The item is given at step two, and step four sets
	/// the side quest and clears the chapter-five flags.
	/// </summary>
	public static void JebMergeCh5_01()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12484");
		}
		ScriptShadows.dialogue_add_question("#111", "JebMergeCh5_02");
	}

	public static void JebMergeCh5_02()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12485");
		}
		ScriptShadows.dialogue_add_question("#111", "JebMergeCh5_03");
		// Given when this step runs, before the player reaches step four.
		ScriptShadows.add_item("special_bonekey1");
	}

	public static void JebMergeCh5_03()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12486");
		}
		ScriptShadows.dialogue_add_question("#111", "JebMergeCh5_04");
	}

	public static void JebMergeCh5_04()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		{
			ScriptShadows.dialogue_init("#100085", "#12487");
		}
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Sets side5_101 to 2 and writes 2 to all three chapter-five flags at once, so the tombs
		// topic is no longer offered by MainChoice.
		Script.quest.setQuestState("side5_101", 2);
		Script.quest.setQuestHelperState("dial_jebel_ch5necromancer", 2);
		Script.quest.setQuestHelperState("dial_jebel_ch5bonekey", 2);
		Script.quest.setQuestHelperState("dial_jebel_ch5tombs", 2);
	}

	/// <summary>
	/// The flag is cleared before the first line, so leaving mid-chain still removes the topic.
	/// Each step here queues its line and the next step as a delegate in one call.
	/// </summary>
	public static void JebCh6Demons61_01()
	{
		Script.quest.setQuestHelperState("dial_jebel_ch6demons", 2);
		ScriptShadows.follow_player();
		if(ScriptShadows.is_learned_player("darius_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100057", "#12490", "#111", JebCh6Demons61_02);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100043", "#12491", "#111", JebCh6Demons61_02);
		}
	}

	public static void JebCh6Demons61_02()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		ScriptShadows.dialogue_init_add_question("#100085", "#12492", "#111", JebCh6Demons61_03);
	}

	public static void JebCh6Demons61_03()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		ScriptShadows.dialogue_init_add_question("#100085", "#12493", "#111", MainChoice);
	}

	public static void JebCh6Mara62_01()
	{
		Script.quest.setQuestHelperState("dial_jebel_ch6mara", 2);
		ScriptShadows.follow_player();
		if(ScriptShadows.is_learned_player("darius_meta"))
		{
			ScriptShadows.dialogue_init_add_question("#100057", "#12494", "#111", JebCh6Mara62_02);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question("#100043", "#12495", "#111", JebCh6Mara62_02);
		}
	}

	public static void JebCh6Mara62_02()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		ScriptShadows.dialogue_init_add_question("#100085", "#12496", "#111", JebCh6Mara62_03);
	}

	public static void JebCh6Mara62_03()
	{
		ScriptShadows.follow_actor("ch4_jebel");
		ScriptShadows.dialogue_init_add_question("#100085", "#12497", "#111", MainChoice);
	}

	/// <summary>
	/// Closing sequence: hides the box and fades Jebel out over one second with a summon effect.
	/// EndDialogue runs after the same one-second delay, so the actor is disabled only after the
	/// fade.
	/// </summary>
	public static void End()
	{
		Script.dialogue.hideDialogue();
		Script.actor.fadeOut("ch4_jebel", 1f);
		Script.fx.spawnFXOnActor("fx_jebel_summon_spawner", "ch4_jebel", false);
		Script.CallWithDelay(1f, EndDialogue);
	}
	
	/// <summary>
	/// Ends the dialogue first, then disables the actor.
	/// </summary>
	public static void EndDialogue()
	{
		Script.dialogue.endDialogue(true);
		ScriptShadows.disable_actor("ch4_jebel");
	}
}
