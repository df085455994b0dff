/// <summary>
/// Runs a branching conversation with the actor ch2_o_saleen as a set of static node methods that
/// pass control to one another by name. Start picks an entry node from the enabled player and from
/// quest helper states. Each node sets the focus with follow_player or follow_actor, shows a line
/// through dialogue_init, and adds options through dialogue_add_question, whose second argument
/// matches the name of a method in this class. Most chains lead back to MainChoice, which rebuilds
/// its option list from Script.quest states, helper states and held items, and always ends with
/// Shop and End. Progress lives only in Script.quest and the inventory: closing nodes raise states
/// that hide their own option and unlock later ones, while the cargo quest acts as a counter that
/// the hand-in nodes advance toward the CargoEnd28 chain.
/// </summary>
public class dialogue_saleen_fep_demo
{
	/// <summary>
	/// Holds no state, and every member below is static, so nothing here depends on an instance.
	/// </summary>
	public dialogue_saleen_fep_demo()
	{
	}

	/// <summary>
	/// The branches are tested in order, so an enabled Zaar wins over any quest state, and the
	/// first-time intro wins over the cargo follow-up.
	/// </summary>
	public static void Start()
	{
		// With Zaar enabled, the conversation closes at once and only a popup over the actor is
		// shown for 2f; no line or option is set up.
		if (ScriptShadows.is_enabled_player("Zaar"))
		{
			// The conversation is closed before the popup is added, so the popup appears outside
			// any dialogue.
			Script.dialogue.endDialogue(true);
			ScriptShadows.add_actor_popup("ch2_o_saleen", "#5602", 2f);
		}
		else if (Script.quest.getQuestHelperState("ch2saleenfirsttime") == 1)
		{
			// Only this branch and the cargo branch below use follow_player at entry; the default
			// branch focuses the actor instead.
			ScriptShadows.follow_player();
			// These player checks are separate ifs rather than else-ifs. If more than one name is
			// enabled, each matching dialogue_init runs in turn. If none is enabled, no line is
			// set, but the option below is still added.
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.dialogue_init("#100027", "#5436");
			}
			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.dialogue_init("#100001", "#5437");
			}
			if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.dialogue_init("#100022", "#5438");
			}
			ScriptShadows.dialogue_add_question("#111", "Intro13_01");
			// Moving the helper from 1 to 2 makes this branch a one-time entry, because later runs
			// of Start fall through to the next tests.
			Script.quest.setQuestHelperState("ch2saleenfirsttime", 2);
		}
		else if (Script.quest.getQuestHelperState("ch2lostcargodone") == 2)
		{
			// This branch leaves ch2lostcargodone unchanged, and Intro16_01 and Intro16_02 do not
			// touch it either. While it stays 2 and the first-time helper is not 1, each Start
			// that reaches this point replays the Intro16 lines.
			ScriptShadows.follow_player();
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.dialogue_init("#100027", "#5448");
			}
			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.dialogue_init("#100001", "#5449");
			}
			if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.dialogue_init("#100022", "#5450");
			}
			ScriptShadows.dialogue_add_question("#111", "Intro16_01");
		}
		else
		{
			// Default entry: a random pick between one of three actor greetings, followed by the
			// hub menu.
			ScriptShadows.follow_actor("ch2_o_saleen");
			// Only results 1, 2 and 3 are matched. For example, a result of 2 runs only the middle
			// dialogue_init. Any other value would leave no greeting set, while the MainChoice
			// option is still added.
			int greetingIndex = ScriptShadows.random(1, 3);
			if (greetingIndex == 1)
			{
				ScriptShadows.dialogue_init("#100051", "#5445");
			}
			if (greetingIndex == 2)
			{
				ScriptShadows.dialogue_init("#100051", "#5446");
			}
			if (greetingIndex == 3)
			{
				ScriptShadows.dialogue_init("#100051", "#5447");
			}
			ScriptShadows.dialogue_add_question("#111", "MainChoice");
		}
	}

	/// <summary>
	/// First step of the Intro12 chain, which runs 01, 02, 03 and 04 in turn and picks a line per
	/// enabled player at each step.
	/// </summary>
	public static void Intro12_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#5422");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#5423");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#5424");
		}
		ScriptShadows.dialogue_add_question("#111", "Intro12_02");
	}

	/// <summary>
	/// Same per-player pattern as Intro12_01, but with the focus on ch2_o_saleen. The first id
	/// stays the same for all three players, and only the second changes.
	/// </summary>
	public static void Intro12_02()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100051", "#5425");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100051", "#5426");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100051", "#5427");
		}
		ScriptShadows.dialogue_add_question("#111", "Intro12_03");
	}

	public static void Intro12_03()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100051", "#5428");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100051", "#5429");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100051", "#5430");
		}
		ScriptShadows.dialogue_add_question("#111", "Intro12_04");
	}

	/// <summary>
	/// Last shared intro step. The next node depends on the enabled player, and three helper states
	/// are advanced once the options are set.
	/// </summary>
	public static void Intro12_04()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			// From here Kalig returns to the menu, while eria and archer continue to
			// Intro12_05.
			ScriptShadows.dialogue_init("#100051", "#5431");
			ScriptShadows.dialogue_add_question("#111", "MainChoice");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100051", "#5432");
			ScriptShadows.dialogue_add_question("#111", "Intro12_05");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100051", "#5433");
			ScriptShadows.dialogue_add_question("#111", "Intro12_05");
		}
		// Each helper moves to 2 only when it is exactly 1, so values already past 1 are left
		// alone. For example, ch2caravanlost at 1 becomes 2, which makes SobStory23_01 take its
		// short branch. It also meets one half of the Caravan24_01 gate in MainChoice.
		if (Script.quest.getQuestHelperState("ch2saleen") == 1)
		{
			Script.quest.setQuestHelperState("ch2saleen", 2);
		}
		if (Script.quest.getQuestHelperState("ch2caravanlost") == 1)
		{
			Script.quest.setQuestHelperState("ch2caravanlost", 2);
		}
		if (Script.quest.getQuestHelperState("ch2saleenarashad") == 1)
		{
			Script.quest.setQuestHelperState("ch2saleenarashad", 2);
		}
	}

	/// <summary>
	/// Reached from the eria and archer branches of Intro12_04, which is why it has no Kalig case.
	/// </summary>
	public static void Intro12_05()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#5434");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#5435");
		}
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
	}

	/// <summary>
	/// Reached from the first-time branch of Start. With eria enabled, the talk returns to
	/// MainChoice, while Kalig and archer go on to Intro13_02.
	/// </summary>
	public static void Intro13_01()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100051", "#5439");
			ScriptShadows.dialogue_add_question("#111", "Intro13_02");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100051", "#5440");
			ScriptShadows.dialogue_add_question("#111", "MainChoice");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100051", "#5441");
			ScriptShadows.dialogue_add_question("#111", "Intro13_02");
		}
		// Only ch2saleen is advanced here, using the same only-from-1 rule as Intro12_04. The
		// caravan and Arashad helpers are not touched on this path.
		if (Script.quest.getQuestHelperState("ch2saleen") == 1)
		{
			Script.quest.setQuestHelperState("ch2saleen", 2);
		}
	}

	/// <summary>
	/// Kalig's branch returns to MainChoice, while archer's goes on to Intro13_03. Only the Kalig
	/// branch calls follow_actor, so archer's line keeps the ch2_o_saleen focus already set by
	/// Intro13_01.
	/// </summary>
	public static void Intro13_02()
	{
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.follow_actor("ch2_o_saleen");
			ScriptShadows.dialogue_init("#100051", "#5442");
			ScriptShadows.dialogue_add_question("#111", "MainChoice");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100051", "#5443");
			ScriptShadows.dialogue_add_question("#111", "Intro13_03");
		}
	}

	/// <summary>
	/// Closing line of the Intro13 path for archer, after which control returns to the hub.
	/// </summary>
	public static void Intro13_03()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5444");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
	}

	/// <summary>
	/// Two-node follow-up entered from Start's cargo branch. Neither node writes quest state.
	/// </summary>
	public static void Intro16_01()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5451");
		ScriptShadows.dialogue_add_question("#111", "Intro16_02");
	}

	public static void Intro16_02()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5452");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
	}

	/// <summary>
	/// Hub node. It shows one of five random greetings, adds an option for each chain whose gate
	/// passes in a fixed order, and ends with Shop and End.
	/// </summary>
	public static void MainChoice()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		// Same scheme as Start's default branch, but with five lines. For example, a result of 4
		// selects only the fourth dialogue_init, and a value outside 1 to 5 leaves no greeting
		// set.
		int greetingIndex = ScriptShadows.random(1, 5);
		if (greetingIndex == 1)
		{
			ScriptShadows.dialogue_init("#100051", "#5453");
		}
		if (greetingIndex == 2)
		{
			ScriptShadows.dialogue_init("#100051", "#5454");
		}
		if (greetingIndex == 3)
		{
			ScriptShadows.dialogue_init("#100051", "#5455");
		}
		if (greetingIndex == 4)
		{
			ScriptShadows.dialogue_init("#100051", "#5456");
		}
		if (greetingIndex == 5)
		{
			ScriptShadows.dialogue_init("#100051", "#5457");
		}
		// Most gates test for a helper value of 1 that the chain's last node raises to 2.
		// SetUpShop22_02 does this for ch2salshop, Caravan24_08 for ch2salcaravan, Sebekan26_08
		// for ch2salsebekan and Stockade27_07 for ch2salstockade. Each option therefore disappears
		// once its chain has run.
		if (Script.quest.getQuestHelperState("ch2salshop") == 1)
		{
			ScriptShadows.dialogue_add_question("#5459", "SetUpShop22_01");
		}
		// Needs ch2salcaravan at 1 and also ch2caravanlost at 2, the value written by Intro12_04
		// or SobStory23_05.
		if (Script.quest.getQuestHelperState("ch2salcaravan") == 1 && Script.quest.getQuestHelperState("ch2caravanlost") == 2)
		{
			ScriptShadows.dialogue_add_question("#5460", "Caravan24_01");
		}
		// Offered only while the cargo quest is exactly 2, the value set by Caravan24_08.
		// Cargo25_04 moves it to 4, which closes this option.
		if (Script.quest.getQuestState("cargo_side2_104") == 2)
		{
			ScriptShadows.dialogue_add_question("#5461", "Cargo25_01");
		}
		// Needs ch2sebekan at 2 and ch2salsebekan still at 1. The first of these is not written
		// anywhere in this class.
		if (Script.quest.getQuestHelperState("ch2sebekan") == 2 && Script.quest.getQuestHelperState("ch2salsebekan") == 1)
		{
			ScriptShadows.dialogue_add_question("#5462", "Sebekan26_01");
		}
		// Needs ch2salstockade at 1 together with main1_5C at exactly 3.
		if (Script.quest.getQuestHelperState("ch2salstockade") == 1 && Script.quest.getQuestState("main1_5C") == 3)
		{
			ScriptShadows.dialogue_add_question("#5463", "Stockade27_01");
		}
		// Each of the three good hand-ins needs its item, the cargo quest past 2 and its own quest
		// above 1. Cargo25_05 to Cargo25_07 set those quests to 2 or to a higher value, so either
		// outcome passes. For example, holding special_reaper at Cargo25_05 gives 8, which still
		// passes.
		if (ScriptShadows.has_item("special_reaper") && Script.quest.getQuestState("cargo_side2_104") > 2 && Script.quest.getQuestState("reaper_side2_104_1") > 1)
		{
			ScriptShadows.dialogue_add_question("#5468", "ReaperEnd213_01");
		}
		if (ScriptShadows.has_item("special_griffinegg") && Script.quest.getQuestState("cargo_side2_104") > 2 && Script.quest.getQuestState("egg_side2_104_2") > 1)
		{
			ScriptShadows.dialogue_add_question("#5469", "EggEnd214_01");
		}
		// The bad silk ending is gated only by holding special15, with no quest-state test.
		if (ScriptShadows.has_item("special15"))
		{
			ScriptShadows.dialogue_add_question("#5470", "SilkEndBad215_01");
		}
		if (ScriptShadows.has_item("special_silkbolts") && Script.quest.getQuestState("cargo_side2_104") > 2 && Script.quest.getQuestState("silk_side2_104_3") > 1)
		{
			ScriptShadows.dialogue_add_question("#5471", "SilkEndGood216_01");
		}
		// Shop and End are added after every conditional option, so they sit last in the list.
		ScriptShadows.dialogue_add_question("#5473", "Shop");
		ScriptShadows.dialogue_add_question("#21001", "End");
	}

	/// <summary>
	/// With Kalig enabled, an extra actor line plays through Arashad21_02. eria and archer go
	/// straight to Arashad21_03, where the paths join.
	/// </summary>
	public static void Arashad21_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#5474");
			ScriptShadows.dialogue_add_question("#111", "Arashad21_02");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#5475");
			ScriptShadows.dialogue_add_question("#111", "Arashad21_03");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#5476");
			ScriptShadows.dialogue_add_question("#111", "Arashad21_03");
		}
	}

	public static void Arashad21_02()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5477");
		ScriptShadows.dialogue_add_question("#111", "Arashad21_03");
	}

	/// <summary>
	/// Shared Arashad step that picks the actor's reply by the enabled player and then hands back
	/// to the player side.
	/// </summary>
	public static void Arashad21_03()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100051", "#5478");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100051", "#5479");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100051", "#5480");
		}
		ScriptShadows.dialogue_add_question("#111", "Arashad21_04");
	}

	/// <summary>
	/// Player-side line of the Arashad chain, chosen in the same per-player way as its opener.
	/// </summary>
	public static void Arashad21_04()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#5481");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#5482");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#5483");
		}
		ScriptShadows.dialogue_add_question("#111", "Arashad21_05");
	}

	/// <summary>
	/// Ends the Arashad chain and leads into the SobStory chain instead of the hub.
	/// </summary>
	public static void Arashad21_05()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5484");
		// The option is added before the helper writes, so SobStory23_01 reads ch2caravanlost as
		// left by earlier nodes.
		ScriptShadows.dialogue_add_question("#111", "SobStory23_01");
		// Raises ch2saleenarashad only from 1, as Intro12_04 does, and CargoEnd28_05 later tests
		// it for 2. ch2salarashad is set to 2 with no condition.
		if (Script.quest.getQuestHelperState("ch2saleenarashad") == 1)
		{
			Script.quest.setQuestHelperState("ch2saleenarashad", 2);
		}
		Script.quest.setQuestHelperState("ch2salarashad", 2);
	}

	/// <summary>
	/// Opens the shop-setup chain offered by MainChoice while ch2salshop is 1.
	/// </summary>
	public static void SetUpShop22_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#5485");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#5486");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#5487");
		}
		ScriptShadows.dialogue_add_question("#111", "SetUpShop22_02");
	}

	/// <summary>
	/// Closes the shop-setup chain and passes into SobStory23_01.
	/// </summary>
	public static void SetUpShop22_02()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5488");
		ScriptShadows.dialogue_add_question("#111", "SobStory23_01");
		// Setting ch2salshop to 2 removes the option that opened this chain.
		Script.quest.setQuestHelperState("ch2salshop", 2);
	}

	/// <summary>
	/// Entered from SetUpShop22_02 or Arashad21_05, and its length depends on ch2caravanlost.
	/// </summary>
	public static void SobStory23_01()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		// At 2, only one line plays before the hub. Any other value runs the four-node version.
		// For example, a first visit with the helper at 1 hears SobStory23_02 to 05, the last of
		// which raises the helper to 2, so a later visit gets the short line.
		if (Script.quest.getQuestHelperState("ch2caravanlost") == 2)
		{
			ScriptShadows.dialogue_init("#100051", "#5489");
			ScriptShadows.dialogue_add_question("#111", "MainChoice");
		}
		else
		{
			ScriptShadows.dialogue_init("#100051", "#5490");
			ScriptShadows.dialogue_add_question("#111", "SobStory23_02");
		}
	}

	public static void SobStory23_02()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5491");
		ScriptShadows.dialogue_add_question("#111", "SobStory23_03");
	}

	public static void SobStory23_03()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5492");
		ScriptShadows.dialogue_add_question("#111", "SobStory23_04");
	}

	public static void SobStory23_04()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5493");
		ScriptShadows.dialogue_add_question("#111", "SobStory23_05");
	}

	/// <summary>
	/// Last node of the long SobStory version.
	/// </summary>
	public static void SobStory23_05()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5494");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Only a value of exactly 1 is raised, so a helper at 0 stays 0, and later visits still
		// take the long path.
		if (Script.quest.getQuestHelperState("ch2caravanlost") == 1)
		{
			Script.quest.setQuestHelperState("ch2caravanlost", 2);
		}
	}

	/// <summary>
	/// With Kalig enabled, one extra actor line plays through Caravan24_02Start. Other players go
	/// straight to Caravan24_02.
	/// </summary>
	public static void Caravan24_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#5495");
			ScriptShadows.dialogue_add_question("#111", "Caravan24_02Start");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#5496");
			ScriptShadows.dialogue_add_question("#111", "Caravan24_02");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#5497");
			ScriptShadows.dialogue_add_question("#111", "Caravan24_02");
		}
	}

	/// <summary>
	/// Kalig-only actor line that joins the shared caravan chain.
	/// </summary>
	public static void Caravan24_02Start()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5506");
		ScriptShadows.dialogue_add_question("#111", "Caravan24_02");
	}

	public static void Caravan24_02()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5498");
		ScriptShadows.dialogue_add_question("#111", "Caravan24_03");
	}

	/// <summary>
	/// Part of a straight chain from Caravan24_02 to Caravan24_08 with one actor line per node.
	/// </summary>
	public static void Caravan24_03()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		// Unlike the independent ifs elsewhere, this is an if/else, so any party without Kalig
		// enabled gets the second line, and exactly one line is set.
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100051", "#5499");
		}
		else
		{
			ScriptShadows.dialogue_init("#100051", "#5500");
		}
		ScriptShadows.dialogue_add_question("#111", "Caravan24_04");
	}

	public static void Caravan24_04()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5501");
		ScriptShadows.dialogue_add_question("#111", "Caravan24_05");
	}

	public static void Caravan24_05()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5502");
		ScriptShadows.dialogue_add_question("#111", "Caravan24_06");
	}

	public static void Caravan24_06()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5503");
		ScriptShadows.dialogue_add_question("#111", "Caravan24_07");
	}

	public static void Caravan24_07()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5504");
		ScriptShadows.dialogue_add_question("#111", "Caravan24_08");
	}

	/// <summary>
	/// Closing node of the caravan chain, where the cargo quest opens.
	/// </summary>
	public static void Caravan24_08()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5505");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// The cargo quest at 2 unlocks Cargo25_01 in MainChoice, and ch2salcaravan at 2 removes
		// the Caravan24_01 option.
		Script.quest.setQuestState("cargo_side2_104", 2);
		Script.quest.setQuestHelperState("ch2salcaravan", 2);
	}

	/// <summary>
	/// Start of the cargo briefing, which runs from Cargo25_01 through Cargo25_07 and then to
	/// Cargo25_12.
	/// </summary>
	public static void Cargo25_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#5507");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#5508");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#5509");
		}
		ScriptShadows.dialogue_add_question("#111", "Cargo25_02");
	}

	public static void Cargo25_02()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5510");
		ScriptShadows.dialogue_add_question("#111", "Cargo25_03");
	}

	public static void Cargo25_03()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5511");
		ScriptShadows.dialogue_add_question("#111", "Cargo25_04");
	}

	/// <summary>
	/// Midpoint of the briefing, where the cargo quest moves on.
	/// </summary>
	public static void Cargo25_04()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5512");
		ScriptShadows.dialogue_add_question("#111", "Cargo25_05");
		// At 4, the Cargo25_01 option (which needs exactly 2) closes, and the past-2 test of the
		// three good hand-ins is met. The hand-in nodes count up from this value.
		Script.quest.setQuestState("cargo_side2_104", 4);
	}

	/// <summary>
	/// Records whether special_reaper is already held.
	/// </summary>
	public static void Cargo25_05()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5513");
		ScriptShadows.dialogue_add_question("#111", "Cargo25_06");
		// 8 if the item is held, 2 if not. Both exceed the 1 that MainChoice requires, and
		// Reaper29_06 writes 3 on its own path.
		if (ScriptShadows.has_item("special_reaper"))
		{
			Script.quest.setQuestState("reaper_side2_104_1", 8);
		}
		else
		{
			Script.quest.setQuestState("reaper_side2_104_1", 2);
		}
	}

	/// <summary>
	/// Records whether special_griffinegg is already held.
	/// </summary>
	public static void Cargo25_06()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5514");
		ScriptShadows.dialogue_add_question("#111", "Cargo25_07");
		// 6 with the egg, 2 without it. Egg210_04 writes 3.
		if (ScriptShadows.has_item("special_griffinegg"))
		{
			Script.quest.setQuestState("egg_side2_104_2", 6);
		}
		else
		{
			Script.quest.setQuestState("egg_side2_104_2", 2);
		}
	}

	/// <summary>
	/// Records whether special_silkbolts is already held.
	/// </summary>
	public static void Cargo25_07()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5515");
		// The briefing continues directly to its closing node Cargo25_12.
		ScriptShadows.dialogue_add_question("#111", "Cargo25_12");
		// 4 with the silk, 2 without it. Silk211_06 writes 3.
		if (ScriptShadows.has_item("special_silkbolts"))
		{
			Script.quest.setQuestState("silk_side2_104_3", 4);
		}
		else
		{
			Script.quest.setQuestState("silk_side2_104_3", 2);
		}
	}

	/// <summary>
	/// Start of a chain from Cargo25_08 to Cargo25_11 that also ends in Cargo25_12.
	/// </summary>
	public static void Cargo25_08()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5516");
		ScriptShadows.dialogue_add_question("#111", "Cargo25_09");
	}

	public static void Cargo25_09()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5517");
		ScriptShadows.dialogue_add_question("#111", "Cargo25_10");
	}

	public static void Cargo25_10()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5518");
		ScriptShadows.dialogue_add_question("#111", "Cargo25_11");
		// supply_side2_104_4 goes to 2 here, and Supply212_05 later writes 3.
		Script.quest.setQuestState("supply_side2_104_4", 2);
	}

	public static void Cargo25_11()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5519");
		ScriptShadows.dialogue_add_question("#111", "Cargo25_12");
	}

	/// <summary>
	/// Closing node of the cargo briefing, which returns to the hub.
	/// </summary>
	public static void Cargo25_12()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5520");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		Script.quest.setQuestHelperState("ch2freebuys", 0);
	}

	/// <summary>
	/// Start of the Sebekan chain, a player line followed by actor lines from Sebekan26_02 to
	/// Sebekan26_08.
	/// </summary>
	public static void Sebekan26_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#5521");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#5522");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#5523");
		}
		ScriptShadows.dialogue_add_question("#111", "Sebekan26_02");
	}

	public static void Sebekan26_02()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5524");
		ScriptShadows.dialogue_add_question("#111", "Sebekan26_03");
	}

	public static void Sebekan26_03()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5525");
		ScriptShadows.dialogue_add_question("#111", "Sebekan26_04");
	}

	public static void Sebekan26_04()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5526");
		ScriptShadows.dialogue_add_question("#111", "Sebekan26_05");
	}

	public static void Sebekan26_05()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5527");
		ScriptShadows.dialogue_add_question("#111", "Sebekan26_06");
	}

	public static void Sebekan26_06()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5528");
		ScriptShadows.dialogue_add_question("#111", "Sebekan26_07");
	}

	public static void Sebekan26_07()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5529");
		ScriptShadows.dialogue_add_question("#111", "Sebekan26_08");
	}

	public static void Sebekan26_08()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5530");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// ch2salsebekan at 2 fails the MainChoice test for 1, so this chain is offered once.
		Script.quest.setQuestHelperState("ch2salsebekan", 2);
	}

	/// <summary>
	/// Start of the Stockade chain, offered while ch2salstockade is 1 and main1_5C is 3.
	/// </summary>
	public static void Stockade27_01()
	{
		ScriptShadows.follow_player();
		// There is no player check here: the same id used by the archer branches elsewhere is
		// passed whatever party is enabled.
		ScriptShadows.dialogue_init("#100022", "#5531");
		ScriptShadows.dialogue_add_question("#111", "Stockade27_02");
	}

	public static void Stockade27_02()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5532");
		ScriptShadows.dialogue_add_question("#111", "Stockade27_03");
	}

	public static void Stockade27_03()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5533");
		ScriptShadows.dialogue_add_question("#111", "Stockade27_04");
	}

	public static void Stockade27_04()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5534");
		ScriptShadows.dialogue_add_question("#111", "Stockade27_05");
	}

	public static void Stockade27_05()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5535");
		ScriptShadows.dialogue_add_question("#111", "Stockade27_06");
	}

	public static void Stockade27_06()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5536");
		ScriptShadows.dialogue_add_question("#111", "Stockade27_07");
	}

	public static void Stockade27_07()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5537");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// ch2salstockade at 2 removes the Stockade27_01 option from the hub.
		Script.quest.setQuestHelperState("ch2salstockade", 2);
	}

	/// <summary>
	/// Reached from the hand-in nodes once the cargo counter calls for it, and starts the ending
	/// chain.
	/// </summary>
	public static void CargoEnd28_01()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5574");
		ScriptShadows.dialogue_add_question("#111", "CargoEnd28_02");
		// The quest is finished with 7 and 1000 experience is granted when this first node runs,
		// ahead of the remaining lines.
		Script.quest.setQuestFinished("cargo_side2_104", 7);
		ScriptShadows.add_exp(1000uL);
	}

	public static void CargoEnd28_02()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5575");
		ScriptShadows.dialogue_add_question("#111", "CargoEnd28_03");
	}

	public static void CargoEnd28_03()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5576");
		ScriptShadows.dialogue_add_question("#111", "CargoEnd28_04");
	}

	public static void CargoEnd28_04()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5577");
		ScriptShadows.dialogue_add_question("#111", "CargoEnd28_05");
	}

	/// <summary>
	/// Branch point of the cargo ending.
	/// </summary>
	public static void CargoEnd28_05()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5578");
		// ch2lostcargodone at 2 is the value that sends later runs of Start into the Intro16
		// lines.
		Script.quest.setQuestHelperState("ch2lostcargodone", 2);
		// The two extra lines in CargoEnd28_06 and 07 play only when ch2saleenarashad is 2, as set
		// by Intro12_04 or Arashad21_05. Otherwise the hub follows at once.
		if (Script.quest.getQuestHelperState("ch2saleenarashad") == 2)
		{
			ScriptShadows.dialogue_add_question("#111", "CargoEnd28_06");
		}
		else
		{
			ScriptShadows.dialogue_add_question("#111", "MainChoice");
		}
	}

	public static void CargoEnd28_06()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5579");
		ScriptShadows.dialogue_add_question("#111", "CargoEnd28_07");
	}

	public static void CargoEnd28_07()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5580");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		Script.quest.setQuestHelperState("ch2lostcargodone", 2);
	}

	/// <summary>
	/// Start of the reaper chain, from Reaper29_01 to Reaper29_06.
	/// </summary>
	public static void Reaper29_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#5538");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#5539");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#5540");
		}
		ScriptShadows.dialogue_add_question("#111", "Reaper29_02");
	}

	public static void Reaper29_02()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5541");
		ScriptShadows.dialogue_add_question("#111", "Reaper29_03");
	}

	public static void Reaper29_03()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5542");
		ScriptShadows.dialogue_add_question("#111", "Reaper29_04");
	}

	public static void Reaper29_04()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5543");
		ScriptShadows.dialogue_add_question("#111", "Reaper29_05");
	}

	public static void Reaper29_05()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5544");
		ScriptShadows.dialogue_add_question("#111", "Reaper29_06");
	}

	public static void Reaper29_06()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5545");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Sets the reaper quest to 3, which still meets the above-1 test of the reaper hand-in.
		Script.quest.setQuestState("reaper_side2_104_1", 3);
	}

	/// <summary>
	/// Start of the egg chain, from Egg210_01 to Egg210_04.
	/// </summary>
	public static void Egg210_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#5546");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#5547");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#5548");
		}
		ScriptShadows.dialogue_add_question("#111", "Egg210_02");
	}

	public static void Egg210_02()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5549");
		ScriptShadows.dialogue_add_question("#111", "Egg210_03");
	}

	public static void Egg210_03()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5550");
		ScriptShadows.dialogue_add_question("#111", "Egg210_04");
	}

	public static void Egg210_04()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5551");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Sets the egg quest to 3, which is above the 1 its hand-in gate needs.
		Script.quest.setQuestState("egg_side2_104_2", 3);
	}

	/// <summary>
	/// Start of the silk chain, from Silk211_01 to Silk211_06.
	/// </summary>
	public static void Silk211_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#5552");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#5553");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#5554");
		}
		ScriptShadows.dialogue_add_question("#111", "Silk211_02");
	}

	public static void Silk211_02()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5555");
		ScriptShadows.dialogue_add_question("#111", "Silk211_03");
	}

	public static void Silk211_03()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5556");
		ScriptShadows.dialogue_add_question("#111", "Silk211_04");
	}

	public static void Silk211_04()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5557");
		ScriptShadows.dialogue_add_question("#111", "Silk211_05");
	}

	public static void Silk211_05()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5558");
		ScriptShadows.dialogue_add_question("#111", "Silk211_06");
	}

	public static void Silk211_06()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5559");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Sets the silk quest to 3, which is above the 1 its hand-in gate needs.
		Script.quest.setQuestState("silk_side2_104_3", 3);
	}

	/// <summary>
	/// Start of the supply chain, from Supply212_01 to Supply212_05.
	/// </summary>
	public static void Supply212_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#5560");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#5561");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#5562");
		}
		ScriptShadows.dialogue_add_question("#111", "Supply212_02");
	}

	public static void Supply212_02()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5563");
		ScriptShadows.dialogue_add_question("#111", "Supply212_03");
	}

	public static void Supply212_03()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5564");
		ScriptShadows.dialogue_add_question("#111", "Supply212_04");
	}

	public static void Supply212_04()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5565");
		ScriptShadows.dialogue_add_question("#111", "Supply212_05");
	}

	public static void Supply212_05()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5566");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Sets the supply quest to 3.
		Script.quest.setQuestState("supply_side2_104_4", 3);
	}

	/// <summary>
	/// Start of the reaper hand-in, offered by MainChoice when the item and the two quest tests
	/// pass.
	/// </summary>
	public static void ReaperEnd213_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#5567");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#5568");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#5569");
		}
		ScriptShadows.dialogue_add_question("#111", "ReaperEnd213_02");
	}

	public static void ReaperEnd213_02()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5570");
		ScriptShadows.dialogue_add_question("#111", "ReaperEnd213_04");
	}

	/// <summary>
	/// Shows one actor line and continues to ReaperEnd213_04.
	/// </summary>
	public static void ReaperEnd213_03()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5571");
		ScriptShadows.dialogue_add_question("#111", "ReaperEnd213_04");
	}

	public static void ReaperEnd213_04()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5572");
		ScriptShadows.dialogue_add_question("#111", "ReaperEnd213_05");
	}

	/// <summary>
	/// Reaper hand-in: advances the shared cargo counter, then takes the item and pays the reward.
	/// </summary>
	public static void ReaperEnd213_05()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5573");
		// An else-if chain, so only one step runs even though the counter is rewritten. For
		// example, 3 becomes 4 without then matching the 4 test. Starting from 4, three hand-ins
		// give 5, then 6, then route to CargoEnd28_01. A counter outside 3 to 6 adds no option.
		if (Script.quest.getQuestState("cargo_side2_104") == 3)
		{
			Script.quest.setQuestState("cargo_side2_104", 4);
			ScriptShadows.dialogue_add_question("#111", "MainChoice");
		}
		else if (Script.quest.getQuestState("cargo_side2_104") == 4)
		{
			Script.quest.setQuestState("cargo_side2_104", 5);
			ScriptShadows.dialogue_add_question("#111", "MainChoice");
		}
		else if (Script.quest.getQuestState("cargo_side2_104") == 5)
		{
			Script.quest.setQuestState("cargo_side2_104", 6);
			ScriptShadows.dialogue_add_question("#111", "MainChoice");
		}
		else if (Script.quest.getQuestState("cargo_side2_104") == 6)
		{
			ScriptShadows.dialogue_add_question("#111", "CargoEnd28_01");
		}
		// These run whichever counter branch was taken: one special_reaper is removed, the quest
		// is finished with 10, 3000 experience is added and the saleen_demo shop gains one free
		// charge.
		ScriptShadows.remove_item("special_reaper", 1);
		Script.quest.setQuestFinished("reaper_side2_104_1", 10);
		ScriptShadows.add_exp(3000uL);
		ShopsManager.Instance.AddFreeItemCharge("saleen_demo", 1u);
	}

	/// <summary>
	/// Start of the egg hand-in, with the player line chosen per enabled player.
	/// </summary>
	public static void EggEnd214_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#5581");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#5582");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#5583");
		}
		ScriptShadows.dialogue_add_question("#111", "EggEnd214_02");
	}

	public static void EggEnd214_02()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5584");
		ScriptShadows.dialogue_add_question("#111", "EggEnd214_03");
	}

	/// <summary>
	/// Same counter steps as ReaperEnd213_05, so the order in which the items are handed in does
	/// not change the count.
	/// </summary>
	public static void EggEnd214_03()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5585");
		// Each test reads the counter again, but the else-ifs stop after the first match. For
		// example, 5 becomes 6 and returns to the hub.
		if (Script.quest.getQuestState("cargo_side2_104") == 3)
		{
			Script.quest.setQuestState("cargo_side2_104", 4);
			ScriptShadows.dialogue_add_question("#111", "MainChoice");
		}
		else if (Script.quest.getQuestState("cargo_side2_104") == 4)
		{
			Script.quest.setQuestState("cargo_side2_104", 5);
			ScriptShadows.dialogue_add_question("#111", "MainChoice");
		}
		else if (Script.quest.getQuestState("cargo_side2_104") == 5)
		{
			Script.quest.setQuestState("cargo_side2_104", 6);
			ScriptShadows.dialogue_add_question("#111", "MainChoice");
		}
		else if (Script.quest.getQuestState("cargo_side2_104") == 6)
		{
			ScriptShadows.dialogue_add_question("#111", "CargoEnd28_01");
		}
		// Takes one special_griffinegg, finishes the egg quest with 7, adds 2000 experience and
		// one free saleen_demo charge.
		ScriptShadows.remove_item("special_griffinegg", 1);
		Script.quest.setQuestFinished("egg_side2_104_2", 7);
		ScriptShadows.add_exp(2000uL);
		ShopsManager.Instance.AddFreeItemCharge("saleen_demo", 1u);
	}

	/// <summary>
	/// Bad silk ending, gated by holding special15.
	/// </summary>
	public static void SilkEndBad215_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#5586");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#5587");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#5588");
		}
		ScriptShadows.dialogue_add_question("#111", "SilkEndBad215_02");
	}

	public static void SilkEndBad215_02()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5589");
		ScriptShadows.dialogue_add_question("#111", "SilkEndBad215_03");
	}

	public static void SilkEndBad215_03()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5590");
		ScriptShadows.dialogue_add_question("#111", "SilkEndBad215_04");
	}

	public static void SilkEndBad215_04()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5591");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Only ch2salbadsilk is written, and the gate on special15 is not changed here.
		Script.quest.setQuestHelperState("ch2salbadsilk", 2);
	}

	/// <summary>
	/// Start of the good silk hand-in.
	/// </summary>
	public static void SilkEndGood216_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#5592");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#5593");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#5594");
		}
		ScriptShadows.dialogue_add_question("#111", "SilkEndGood216_02");
	}

	public static void SilkEndGood216_02()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5595");
		ScriptShadows.dialogue_add_question("#111", "SilkEndGood216_03");
	}

	/// <summary>
	/// Good silk hand-in, using the same counter steps as the other hand-ins.
	/// </summary>
	public static void SilkEndGood216_03()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5596");
		// For example, with the counter at 6 this hand-in routes to CargoEnd28_01 and leaves the
		// counter at 6.
		if (Script.quest.getQuestState("cargo_side2_104") == 3)
		{
			Script.quest.setQuestState("cargo_side2_104", 4);
			ScriptShadows.dialogue_add_question("#111", "MainChoice");
		}
		else if (Script.quest.getQuestState("cargo_side2_104") == 4)
		{
			Script.quest.setQuestState("cargo_side2_104", 5);
			ScriptShadows.dialogue_add_question("#111", "MainChoice");
		}
		else if (Script.quest.getQuestState("cargo_side2_104") == 5)
		{
			Script.quest.setQuestState("cargo_side2_104", 6);
			ScriptShadows.dialogue_add_question("#111", "MainChoice");
		}
		else if (Script.quest.getQuestState("cargo_side2_104") == 6)
		{
			ScriptShadows.dialogue_add_question("#111", "CargoEnd28_01");
		}
		// Takes one special_silkbolts, finishes with 5, adds 1500 experience and one free
		// saleen_demo charge.
		ScriptShadows.remove_item("special_silkbolts", 1);
		Script.quest.setQuestFinished("silk_side2_104_3", 5);
		ScriptShadows.add_exp(1500uL);
		ShopsManager.Instance.AddFreeItemCharge("saleen_demo", 1u);
	}

	/// <summary>
	/// Start of the supply hand-in, with a line per enabled player.
	/// </summary>
	public static void SupplyEnd217_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#5597");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#5598");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#5599");
		}
		ScriptShadows.dialogue_add_question("#111", "SupplyEnd217_02");
	}

	public static void SupplyEnd217_02()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5600");
		ScriptShadows.dialogue_add_question("#111", "SupplyEnd217_03");
	}

	/// <summary>
	/// Supply hand-in, whose counter steps differ from the other hand-ins at 5.
	/// </summary>
	public static void SupplyEnd217_03()
	{
		ScriptShadows.follow_actor("ch2_o_saleen");
		ScriptShadows.dialogue_init("#100051", "#5601");
		// A counter at 5 routes straight to CargoEnd28_01 without being raised to 6, whereas the
		// other hand-ins need 6 for that. For example, 4 becomes 5 and returns to the hub, while 5
		// goes directly to the ending.
		if (Script.quest.getQuestState("cargo_side2_104") == 3)
		{
			Script.quest.setQuestState("cargo_side2_104", 4);
			ScriptShadows.dialogue_add_question("#111", "MainChoice");
		}
		else if (Script.quest.getQuestState("cargo_side2_104") == 4)
		{
			Script.quest.setQuestState("cargo_side2_104", 5);
			ScriptShadows.dialogue_add_question("#111", "MainChoice");
		}
		else if (Script.quest.getQuestState("cargo_side2_104") == 5)
		{
			ScriptShadows.dialogue_add_question("#111", "CargoEnd28_01");
		}
		else if (Script.quest.getQuestState("cargo_side2_104") == 6)
		{
			ScriptShadows.dialogue_add_question("#111", "CargoEnd28_01");
		}
		// The item removed here is special_manifest. The quest is finished with 5, and 2000
		// experience and a free charge follow.
		ScriptShadows.remove_item("special_manifest", 1);
		Script.quest.setQuestFinished("supply_side2_104_4", 5);
		ScriptShadows.add_exp(2000uL);
		ShopsManager.Instance.AddFreeItemCharge("saleen_demo", 1u);
	}

	/// <summary>
	/// Exit to trading.
	/// </summary>
	public static void Shop()
	{
		Script.dialogue.endDialogue(true);
		// Closes the dialogue first, then opens a merchant shop keyed saleen_demo, the same key
		// the hand-in nodes add free item charges to.
		Script.shop.startShop(Item.ShopTypeMask.merchant, "saleen_demo", "saleen_demo");
	}

	/// <summary>
	/// Plain exit, added to every MainChoice list.
	/// </summary>
	public static void End()
	{
		Script.dialogue.endDialogue(true);
	}
}
