/// <summary>
/// Runs a scripted conversation with the actor ch1_h_krenze as a chain of static nodes. Each node
/// points the camera at that actor or at the player, shows one line with dialogue_init, and names
/// the next node as a string in dialogue_add_question or ScriptShadows.wait. Two entry paths reach
/// StartDialog01: the talk path from Start through Main09, and the cutscene path FadeIn, Spawn,
/// StartDialog, which hides the UI, moves and heals the party, and then restores control.
/// StartDialog07 hands off to the MainChoice hub, whose topic chains return to it and move their
/// helper state from 1 to 2 so the topic is not offered again. Depart6_01 is always offered and
/// leads through a branching goodbye to End, which removes the actor, activates a follow-up quest
/// and autosaves.
/// </summary>
public class dialogue_krenze_wastes_start
{
	/// <summary>
	/// Holds no state. Every node is static and is reached by the method name passed as a string,
	/// so no instance is needed.
	/// </summary>
	public dialogue_krenze_wastes_start()
	{
	}

	public static void Start()
	{
		// Entry for the talk path. Main01 through Main09 alternate the camera between this actor
		// and the player, and each adds a single "#111" option that names the next node.
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6900");
		// The second argument is the name of the method run when the option is picked. Renaming a
		// node leaves this string pointing at nothing, and the compiler will not report it.
		ScriptShadows.dialogue_add_question("#111", "Main01");
	}

	public static void Main01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#6901");
		ScriptShadows.dialogue_add_question("#111", "Main02");
	}

	public static void Main02()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6902");
		ScriptShadows.dialogue_add_question("#111", "Main03");
	}

	public static void Main03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#6903");
		ScriptShadows.dialogue_add_question("#111", "Main04");
	}

	public static void Main04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6904");
		ScriptShadows.dialogue_add_question("#111", "Main05");
	}

	public static void Main05()
	{
		ScriptShadows.follow_player();
		// The speaker id and the line both depend on whether "darius" is learned, so exactly one
		// of the two lines is set up.
		if (ScriptShadows.is_learned_player("darius"))
		{
			ScriptShadows.dialogue_init("#100057", "#6905");
		}
		else
		{
			ScriptShadows.dialogue_init("#100058", "#6906");
		}
		ScriptShadows.dialogue_add_question("#111", "Main06");
	}

	public static void Main06()
	{
		ScriptShadows.follow_player();
		// The checks run in order, so if several of these players are enabled only the first match
		// speaks. If none is enabled, no line is set up here and only the option to Main07 is
		// added.
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#6907");
		}
		else if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#6908");
		}
		else if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#6909");
		}
		ScriptShadows.dialogue_add_question("#111", "Main07");
	}

	public static void Main07()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6910");
		ScriptShadows.dialogue_add_question("#111", "Main08");
	}

	public static void Main08()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6911");
		ScriptShadows.dialogue_add_question("#111", "Main09");
	}

	public static void Main09()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#6912");
		// Joins the cutscene path at its first dialogue node and skips FadeIn, Spawn and
		// StartDialog, so on this route the party is neither teleported nor healed.
		ScriptShadows.dialogue_add_question("#111", "StartDialog01");
	}

	public static void FadeIn()
	{
		// The dialogue box, player input and cutscene skip are all switched off before anything
		// moves. StartDialog01 turns all three back on.
		Script.dialogue.hideDialogue();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.fade_in(0f, 1f);
		// The class and method are passed as strings, so renaming either one breaks the chain
		// without a compile error. Spawn runs after 1.5 seconds.
		ScriptShadows.wait(1.5f, "dialogue_krenze_wastes_start", "Spawn");
	}

	public static void Spawn()
	{
		// The player and the actor are moved to the paired markers so the conversation always
		// starts from the same placement.
		ScriptShadows.teleport_player("ch5_sw_dialogbox_player");
		ScriptShadows.teleport_to("ch1_h_krenze", "ch5_sw_dialogbox_krenze");
		ScriptShadows.revive_players(false);
		ScriptShadows.heal_players();
		ScriptShadows.follow_actor("ch1_h_krenze");
		// Leaves one second after the teleport before StartDialog turns the two to face each
		// other.
		ScriptShadows.wait(1f, "dialogue_krenze_wastes_start", "StartDialog");
	}

	public static void StartDialog()
	{
		// Both sides are turned toward each other before the fade in the next step starts, and
		// StartDialog01 follows 1.5 seconds later.
		ScriptShadows.look_at_player("ch1_h_krenze");
		ScriptShadows.player_look_at("ch1_h_krenze");
		ScriptShadows.fade_out(0f, 1f);
		ScriptShadows.wait(1.5f, "dialogue_krenze_wastes_start", "StartDialog01");
	}

	public static void StartDialog01()
	{
		// Reverses what FadeIn hid and disabled. On the Main09 route these calls also run, even
		// though this class did not disable anything on that path.
		ScriptShadows.show_dialogue();
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6922");
		ScriptShadows.dialogue_add_question("#111", "StartDialog02");
	}

	public static void StartDialog02()
	{
		ScriptShadows.follow_player();
		// Only a helper state of exactly 2 picks the alternate speaker and line. Any other value,
		// including 0 or 1, takes the else branch.
		if (Script.quest.getQuestHelperState("ch4eviahelpful") == 2)
		{
			ScriptShadows.dialogue_init("#100001", "#6913");
		}
		else
		{
			ScriptShadows.dialogue_init("#100043", "#6914");
		}
		ScriptShadows.dialogue_add_question("#111", "StartDialog03");
	}

	public static void StartDialog03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6915");
		ScriptShadows.dialogue_add_question("#111", "StartDialog04");
	}

	public static void StartDialog04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6916");
		ScriptShadows.dialogue_add_question("#111", "StartDialog05");
	}

	public static void StartDialog05()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6917");
		ScriptShadows.dialogue_add_question("#111", "StartDialog06");
	}

	public static void StartDialog06()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_learned_player("darius"))
		{
			ScriptShadows.dialogue_init("#100057", "#6918");
		}
		else
		{
			ScriptShadows.dialogue_init("#100058", "#6919");
		}
		ScriptShadows.dialogue_add_question("#111", "StartDialog07");
	}

	public static void StartDialog07()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_learned_player("darius"))
		{
			ScriptShadows.dialogue_init("#100057", "#6920");
		}
		else
		{
			ScriptShadows.dialogue_init("#100058", "#6921");
		}
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// The state is set when this node runs, not when its option is picked, so the quest
		// advances before the hub is first shown.
		Script.quest.setQuestState("main5_1", 2);
	}

	public static void MainChoice()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		// The int overload excludes the upper bound, so the index is 1, 2 or 3 and exactly one opening
		// line is picked. With 1..3, each visit to the hub can show a different line.
		int openingLineIndex = UnityEngine.Random.Range(1, 4);
		if (openingLineIndex == 1)
		{
			ScriptShadows.dialogue_init("#100042", "#6923");
		}
		if (openingLineIndex == 2)
		{
			ScriptShadows.dialogue_init("#100042", "#6924");
		}
		if (openingLineIndex == 3)
		{
			ScriptShadows.dialogue_init("#100042", "#6925");
		}
		// Each topic is offered only while its helper state is exactly 1. The last node of every
		// topic chain sets the state to 2, so a finished topic drops out of the hub on the next
		// visit, and a state of 0 keeps it hidden.
		if (Script.quest.getQuestHelperState("ch5krenzedial_razorsura") == 1 && ScriptShadows.is_learned_player("darius"))
		{
			ScriptShadows.dialogue_add_question("#6994", "RazorSura51_01");
		}
		if (Script.quest.getQuestHelperState("ch5krenzedial_redsura") == 1 && ScriptShadows.is_learned_player("falon"))
		{
			ScriptShadows.dialogue_add_question("#6995", "RedSura52_01");
		}
		// Steel needs main3_11A to be 3, and Steel53_05 sets it to 4. That value is exactly
		// Blind's condition, so after Steel ends, Blind can appear on the same return to the hub
		// if its helper state is 1.
		if (Script.quest.getQuestHelperState("ch5krenzedial_steel") == 1 && Script.quest.getQuestState("main3_11A") == 3)
		{
			ScriptShadows.dialogue_add_question("#6996", "Steel53_01");
		}
		if (Script.quest.getQuestHelperState("ch5krenzedial_blind") == 1 && Script.quest.getQuestState("main3_11A") == 4)
		{
			ScriptShadows.dialogue_add_question("#6997", "Blind54_01");
		}
		// Both bounds are strict, so main4_3B must be 2 or 3.
		if (Script.quest.getQuestHelperState("ch5krenzedial_chamber") == 1 && Script.quest.getQuestState("main4_3B") > 1 && Script.quest.getQuestState("main4_3B") < 4)
		{
			ScriptShadows.dialogue_add_question("#6998", "Chamber55_01");
		}
		if (Script.quest.getQuestHelperState("ch5krenzedial_kiri") == 1 && ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_add_question("#6999", "Kiri56_01");
		}
		// Crucible and summon have no extra condition beyond their helper state.
		if (Script.quest.getQuestHelperState("ch5krenzedial_crucible") == 1)
		{
			ScriptShadows.dialogue_add_question("#7066", "Crucible57_01");
		}
		if (Script.quest.getQuestHelperState("ch5krenzedial_summon") == 1)
		{
			ScriptShadows.dialogue_add_question("#7068", "SUmmon58_01");
		}
		// Added unconditionally and last, so the hub always has at least one option and the
		// conversation can always reach End.
		ScriptShadows.dialogue_add_question("#7067", "Depart6_01");
	}

	public static void RazorSura51_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100057", "#6926");
		ScriptShadows.dialogue_add_question("#111", "RazorSura51_02");
	}

	public static void RazorSura51_02()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6927");
		ScriptShadows.dialogue_add_question("#111", "RazorSura51_03");
	}

	public static void RazorSura51_03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100057", "#6928");
		ScriptShadows.dialogue_add_question("#111", "RazorSura51_04");
	}

	public static void RazorSura51_04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6929");
		ScriptShadows.dialogue_add_question("#111", "RazorSura51_05");
	}

	public static void RazorSura51_05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100057", "#6930");
		ScriptShadows.dialogue_add_question("#111", "RazorSura51_06");
	}

	public static void RazorSura51_06()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6931");
		ScriptShadows.dialogue_add_question("#111", "RazorSura51_07");
	}

	public static void RazorSura51_07()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100057", "#6932");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// The topic is marked finished as soon as this node runs, before the player picks the
		// option back to the hub.
		Script.quest.setQuestHelperState("ch5krenzedial_razorsura", 2);
	}

	public static void RedSura52_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100058", "#6933");
		ScriptShadows.dialogue_add_question("#111", "RedSura52_02");
	}

	public static void RedSura52_02()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6934");
		ScriptShadows.dialogue_add_question("#111", "RedSura52_03");
	}

	public static void RedSura52_03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100058", "#6935");
		ScriptShadows.dialogue_add_question("#111", "RedSura52_04");
	}

	public static void RedSura52_04()
	{
		ScriptShadows.follow_player();
		// With "archer" enabled, an extra exchange from RedSura52_06 to RedSura52_09 plays before
		// the hub. Otherwise a single line leads straight back.
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#6936");
			ScriptShadows.dialogue_add_question("#111", "RedSura52_06");
		}
		else
		{
			ScriptShadows.dialogue_init("#100043", "#6937");
			ScriptShadows.dialogue_add_question("#111", "MainChoice");
		}
		// This is set in both branches, so the topic is complete whichever route is taken, and the
		// archer sub-chain does not set it again.
		Script.quest.setQuestHelperState("ch5krenzedial_redsura", 2);
	}

	public static void RedSura52_06()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100058", "#6938");
		ScriptShadows.dialogue_add_question("#111", "RedSura52_07");
	}

	public static void RedSura52_07()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#6939");
		ScriptShadows.dialogue_add_question("#111", "RedSura52_08");
	}

	public static void RedSura52_08()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100058", "#6940");
		ScriptShadows.dialogue_add_question("#111", "RedSura52_09");
	}

	public static void RedSura52_09()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#6941");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
	}

	public static void Steel53_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#6942");
		ScriptShadows.dialogue_add_question("#111", "Steel53_02");
	}

	public static void Steel53_02()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6943");
		ScriptShadows.dialogue_add_question("#111", "Steel53_03");
	}

	public static void Steel53_03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6944");
		// Both blind demon helper states must be exactly 2 for the extra line in Steel53_04. Both
		// routes rejoin at Steel53_05.
		if (Script.quest.getQuestHelperState("ch1blinddemon") == 2 && Script.quest.getQuestHelperState("ch2blinddemon") == 2)
		{
			ScriptShadows.dialogue_add_question("#111", "Steel53_04");
		}
		else
		{
			ScriptShadows.dialogue_add_question("#111", "Steel53_05");
		}
	}

	public static void Steel53_04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#6945");
		ScriptShadows.dialogue_add_question("#111", "Steel53_05");
	}

	public static void Steel53_05()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6946");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Moving main3_11A from 3 to 4 closes the Steel gate in MainChoice and opens the Blind
		// gate.
		Script.quest.setQuestState("main3_11A", 4);
		Script.quest.setQuestHelperState("ch5krenzedial_steel", 2);
	}

	public static void Blind54_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#6947");
		ScriptShadows.dialogue_add_question("#111", "Blind54_02");
	}

	public static void Blind54_02()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6948");
		ScriptShadows.dialogue_add_question("#111", "Blind54_03");
	}

	public static void Blind54_03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6949");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		Script.quest.setQuestHelperState("ch5krenzedial_blind", 2);
	}

	public static void Chamber55_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#6950");
		ScriptShadows.dialogue_add_question("#111", "Chamber55_02");
	}

	public static void Chamber55_02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#6951");
		ScriptShadows.dialogue_add_question("#111", "Chamber55_03");
	}

	public static void Chamber55_03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6952");
		// Holding the scepter adds the extra line in Chamber55_04. Either way the chain continues
		// at Chamber55_05.
		if (ScriptShadows.has_item("special_imperialscepter"))
		{
			ScriptShadows.dialogue_add_question("#111", "Chamber55_04");
		}
		else
		{
			ScriptShadows.dialogue_add_question("#111", "Chamber55_05");
		}
	}

	public static void Chamber55_04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#6953");
		ScriptShadows.dialogue_add_question("#111", "Chamber55_05");
	}

	public static void Chamber55_05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#6954");
		ScriptShadows.dialogue_add_question("#111", "Chamber55_06");
	}

	public static void Chamber55_06()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6955");
		ScriptShadows.dialogue_add_question("#111", "Chamber55_07");
	}

	public static void Chamber55_07()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6956");
		ScriptShadows.dialogue_add_question("#111", "Chamber55_08");
	}

	public static void Chamber55_08()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6957");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		Script.quest.setQuestHelperState("ch5krenzedial_chamber", 2);
	}

	public static void Kiri56_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#6958");
		ScriptShadows.dialogue_add_question("#111", "Kiri56_02");
	}

	public static void Kiri56_02()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6959");
		ScriptShadows.dialogue_add_question("#111", "Kiri56_03");
	}

	public static void Kiri56_03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		// Only the line id changes with the seal state. The speaker and the next node stay the
		// same.
		if (Script.quest.getQuestHelperState("ch4tiberiusseal") == 2)
		{
			ScriptShadows.dialogue_init("#100042", "#6960");
		}
		else
		{
			ScriptShadows.dialogue_init("#100042", "#6961");
		}
		ScriptShadows.dialogue_add_question("#111", "Kiri56_04");
	}

	public static void Kiri56_04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#6962");
		ScriptShadows.dialogue_add_question("#111", "Kiri56_05");
	}

	public static void Kiri56_05()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6963");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		Script.quest.setQuestHelperState("ch5krenzedial_kiri", 2);
	}

	public static void Crucible57_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#6964");
		ScriptShadows.dialogue_add_question("#111", "Crucible57_02");
	}

	public static void Crucible57_02()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6965");
		ScriptShadows.dialogue_add_question("#111", "Crucible57_03");
	}

	public static void Crucible57_03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#6966");
		ScriptShadows.dialogue_add_question("#111", "Crucible57_04");
	}

	public static void Crucible57_04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6967");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		Script.quest.setQuestHelperState("ch5krenzedial_crucible", 2);
	}

	public static void SUmmon58_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#6968");
		ScriptShadows.dialogue_add_question("#111", "SUmmon58_02");
	}

	public static void SUmmon58_02()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6969");
		ScriptShadows.dialogue_add_question("#111", "SUmmon58_03");
	}

	public static void SUmmon58_03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#6970");
		ScriptShadows.dialogue_add_question("#111", "SUmmon58_04");
	}

	public static void SUmmon58_04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6971");
		ScriptShadows.dialogue_add_question("#111", "SUmmon58_05");
	}

	public static void SUmmon58_05()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6972");
		ScriptShadows.dialogue_add_question("#111", "SUmmon58_06");
	}

	public static void SUmmon58_06()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#6973");
		ScriptShadows.dialogue_add_question("#111", "SUmmon58_07");
	}

	public static void SUmmon58_07()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6974");
		ScriptShadows.dialogue_add_question("#111", "SUmmon58_08");
	}

	public static void SUmmon58_08()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6975");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		Script.quest.setQuestHelperState("ch5krenzedial_summon", 2);
	}

	public static void Depart6_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#6976");
		ScriptShadows.dialogue_add_question("#111", "Depart6_02");
	}

	public static void Depart6_02()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6977");
		ScriptShadows.dialogue_add_question("#111", "Depart6_03");
	}

	public static void Depart6_03()
	{
		ScriptShadows.follow_player();
		// Learning "evia_meta" takes the B route. Otherwise the A route runs, and all routes meet
		// again at Depart6_04.
		if (ScriptShadows.is_learned_player("evia_meta"))
		{
			ScriptShadows.dialogue_init("#100001", "#6982");
			ScriptShadows.dialogue_add_question("#111", "Depart6_B01");
		}
		else
		{
			ScriptShadows.dialogue_init("#100043", "#6978");
			ScriptShadows.dialogue_add_question("#111", "Depart6_A01");
		}
	}

	public static void Depart6_A01()
	{
		// With ch4eviacrux at 2, the A route adds the exchange through Depart6_A02. Any other
		// value gives one line from this actor and goes straight to Depart6_04.
		if (Script.quest.getQuestHelperState("ch4eviacrux") == 2)
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100001", "#6979");
			ScriptShadows.dialogue_add_question("#111", "Depart6_A02");
		}
		else
		{
			ScriptShadows.follow_actor("ch1_h_krenze");
			ScriptShadows.dialogue_init("#100042", "#6981");
			ScriptShadows.dialogue_add_question("#111", "Depart6_04");
		}
	}

	public static void Depart6_A02()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6980");
		ScriptShadows.dialogue_add_question("#111", "Depart6_04");
	}

	public static void Depart6_B01()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6983");
		ScriptShadows.dialogue_add_question("#111", "Depart6_04");
	}

	public static void Depart6_04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#6984");
		ScriptShadows.dialogue_add_question("#111", "Depart6_05");
	}

	public static void Depart6_05()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6985");
		ScriptShadows.dialogue_add_question("#111", "Depart6_06");
	}

	public static void Depart6_06()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6986");
		ScriptShadows.dialogue_add_question("#111", "Depart6_07");
	}

	public static void Depart6_07()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100043", "#6987");
		ScriptShadows.dialogue_add_question("#111", "Depart6_08");
	}

	public static void Depart6_08()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6988");
		ScriptShadows.dialogue_add_question("#111", "Depart6_09");
	}

	public static void Depart6_09()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6989");
		ScriptShadows.dialogue_add_question("#111", "Depart6_10");
	}

	public static void Depart6_10()
	{
		ScriptShadows.follow_actor("ch1_h_krenze");
		ScriptShadows.dialogue_init("#100042", "#6990");
		// From here the chain is driven by timed waits instead of dialogue options.
		ScriptShadows.dialogue_add_question("#111", "End");
	}

	public static void End()
	{
		// Hides the dialogue box before the MagicStart trigger and the despawn effect play on the
		// actor.
		Script.dialogue.hideDialogue();
		Script.actor.setTrigger("ch1_h_krenze", "MagicStart");
		Script.fx.spawnFXOnActor("fx_krenze_despawn_spawner", "ch1_h_krenze", false);
		ScriptShadows.wait(0.5f, "dialogue_krenze_wastes_start", "End02");
	}

	public static void End02()
	{
		// Clears the trigger set in End so it does not stay set on the actor.
		Script.actor.resetTrigger("ch1_h_krenze", "MagicStart");
		Script.actor.fadeOut("ch1_h_krenze", 1.5f);
		// The wait matches the 1.5-second fade, so End03 disables the actor only after the fade
		// has had its full time.
		ScriptShadows.wait(1.5f, "dialogue_krenze_wastes_start", "End03");
	}

	public static void End03()
	{
		// The dialogue is ended before the actor and its aura effect are disabled.
		Script.dialogue.endDialogue(true);
		Script.fx.enableFX(false, "fx_krenze_aura");
		Script.actor.enableActor(false, "ch1_h_krenze");
		// Learning "darius_meta" picks main4_12X. Otherwise main4_12Y is used, and the handling is
		// the same for both.
		if (ScriptShadows.is_learned_player("darius_meta"))
		{
			// Raises the state to at least 2 and never lowers it. For example, 0 or 1 becomes 2,
			// while 3 stays 3.
			if (Script.quest.getQuestState("main4_12X") < 2)
			{
				Script.quest.setQuestState("main4_12X", 2);
			}
			// The quest is made active whatever its state was before.
			Script.quest.setQuestActive("main4_12X", true);
		}
		else
		{
			if (Script.quest.getQuestState("main4_12Y") < 2)
			{
				Script.quest.setQuestState("main4_12Y", 2);
			}
			Script.quest.setQuestActive("main4_12Y", true);
		}
		ScriptShadows.wait(0.5f, "dialogue_krenze_wastes_start", "End04");
	}

	public static void End04()
	{
		// These checks are independent ifs, so every enabled one of the three players gets a
		// popup, unlike the else-if chain in Main06.
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.add_player_popup("#6991", 2f, VoiceoverManager.Priority.High, null, true);
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.add_player_popup("#6992", 2f, VoiceoverManager.Priority.High, null, true);
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.add_player_popup("#6993", 2f, VoiceoverManager.Priority.High, null, true);
		}
		// Runs after the quest changes made in End03, so the save includes them.
		ScriptShadows.autosave(false);
	}
}
