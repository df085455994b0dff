/*
 * Runs the branching conversation with the ch1_ht_arashad actor. Start builds the opening node
 * from quest flags, and every other method is one step that shows a line and registers the option
 * or options that lead onward. A step calls a follow method, then dialogue_init, then
 * dialogue_add_question with a text key and the name of the next method as a string, so a renamed
 * method breaks its link with no compile error. All progress is kept in Script.quest helper and
 * quest states, which steps read to pick branches and write to open or close topics in Start. Most
 * chains end by offering "Start" again; End, the two cutscene chains and EndNomad are the ways
 * out.
 */
using UnityEngine;

public class dialogue_arashad {
	/// <summary>
	/// Rebuilds the root node each time it runs. While the intro flag is 1 it starts one of six
	/// intro chains, chosen by chapter and player character. Otherwise it shows a random greeting
	/// and appends one option for each topic whose quest conditions hold. Because most topic chains
	/// end by offering "Start", this method is the hub that re-reads every flag after a chain has
	/// changed some of them.
	/// </summary>
	public static void Start()
	{
		// A helper value of 1 means the intro has not played. The assignment at the end of this
		// block moves it to 2, and each intro chain ends by offering Start. The next pass
		// therefore falls through to the greeting branch instead of replaying the intro.
		if (Script.quest.getQuestHelperState("dialogue_arashad_intro") == 1)
		{
			// main2 at 2 selects the chapter-two intro, which opens with follow_actor and the same
			// first argument the other follow_actor steps use. Any other main2 value gives the
			// chapter-one intro, which opens with follow_player and a first argument that depends
			// on the character.
			if (Script.quest.getQuestHelperState("main2") == 2)
			{
				ScriptShadows.follow_actor("ch1_ht_arashad");
				// The three character tests are separate ifs, not else-ifs. Each pairs a
				// dialogue_init with the first step of that character's chain, so a player
				// matching none of the names gets no node and no intro option from this block.
				if (ScriptShadows.is_player("Kalig"))
				{
					ScriptShadows.dialogue_init("#100040", "#4678");
					ScriptShadows.dialogue_add_question("#111", "Ch2_IntroKalig01");
				}
				if (ScriptShadows.is_player("eria"))
				{
					ScriptShadows.dialogue_init("#100040", "#4687");
					ScriptShadows.dialogue_add_question("#111", "Ch2_IntroEria01");
				}
				if (ScriptShadows.is_player("archer"))
				{
					ScriptShadows.dialogue_init("#100040", "#4695");
					ScriptShadows.dialogue_add_question("#111", "Ch2_IntroJasker01");
				}
				// Writes a separate ch2 intro key. Whether this branch repeats is still governed
				// by dialogue_arashad_intro, which the assignment after the if/else moves to 2 for
				// both chapters.
				Script.quest.setQuestHelperState("dialogue_arashadch2_intro", 2);
			}
			else
			{
				// The chapter-one intro opens on the player's follow target; each character's
				// first line leads to that character's own IntroX01 chain.
				ScriptShadows.follow_player();
				if (ScriptShadows.is_player("Kalig"))
				{
					ScriptShadows.dialogue_init("#100027", "#3430");
					ScriptShadows.dialogue_add_question("#111", "IntroKalig01");
				}
				if (ScriptShadows.is_player("eria"))
				{
					ScriptShadows.dialogue_init("#100001", "#3435");
					ScriptShadows.dialogue_add_question("#111", "IntroEria01");
				}
				if (ScriptShadows.is_player("archer"))
				{
					ScriptShadows.dialogue_init("#100022", "#3443");
					ScriptShadows.dialogue_add_question("#111", "IntroJasker01");
				}
			}
			Script.quest.setQuestHelperState("dialogue_arashad_intro", 2);
		}
		else
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			// greetingIndex only chooses which greeting key is shown, with each value from 1 to 5
			// mapped to one key. The main2 test below decides whether the chapter-two or the
			// chapter-one set of five keys is used. Topic options are appended afterwards,
			// whatever the greeting.
			int greetingIndex = ScriptShadows.random(1, 5);
			if (Script.quest.getQuestHelperState("main2") == 2)
			{
				if (greetingIndex == 1)
				{
					ScriptShadows.dialogue_init("#100040", "#4660");
				}
				if (greetingIndex == 2)
				{
					ScriptShadows.dialogue_init("#100040", "#4661");
				}
				if (greetingIndex == 3)
				{
					ScriptShadows.dialogue_init("#100040", "#4662");
				}
				if (greetingIndex == 4)
				{
					ScriptShadows.dialogue_init("#100040", "#4663");
				}
				if (greetingIndex == 5)
				{
					ScriptShadows.dialogue_init("#100040", "#4664");
				}
			}
			else
			{
				if (greetingIndex == 1)
				{
					ScriptShadows.dialogue_init("#100040", "#3890");
				}
				if (greetingIndex == 2)
				{
					ScriptShadows.dialogue_init("#100040", "#3891");
				}
				if (greetingIndex == 3)
				{
					ScriptShadows.dialogue_init("#100040", "#3892");
				}
				if (greetingIndex == 4)
				{
					ScriptShadows.dialogue_init("#100040", "#3893");
				}
				if (greetingIndex == 5)
				{
					ScriptShadows.dialogue_init("#100040", "#3894");
				}
			}
			// Each following if adds at most one topic option, and the tests do not exclude one
			// another, so several topics can be listed at once. A topic disappears once its chain
			// moves the flag tested here. For example, Nemek63_07 moves ch1theft from 1 to 2,
			// which removes this option and, while heirloom_side1_103 is 1, brings in the Theft618
			// topic further down.
			if (ScriptShadows.is_player("Kalig") && Script.quest.getQuestHelperState("ch1theft") == 1)
			{
				ScriptShadows.dialogue_add_question("#3448", "Nemek63_01");
			}
			// This topic is for eria only. Garulia64_07 sets ch1garulia to 2, which closes it and
			// satisfies the GarThole test just below for every character.
			if (ScriptShadows.is_player("eria") && Script.quest.getQuestHelperState("ch1garulia") == 1)
			{
				ScriptShadows.dialogue_add_question("#3449", "Garulia64_01");
			}
			// Has no character check, so any player sees it once ch1garulia is 2. GarThole65 moves
			// the flag to 3 on both of its endings.
			if (Script.quest.getQuestHelperState("ch1garulia") == 2)
			{
				ScriptShadows.dialogue_add_question("#3450", "GarThole65_01");
			}
			// Message66_05 sets ch1message to 2, which closes this archer topic. Together with
			// ch1shakkik at 2, that value satisfies the Ishkai67 test. Ishkai67_03 then moves
			// ch1message to 3 so neither topic matches again.
			if (ScriptShadows.is_player("archer") && Script.quest.getQuestHelperState("ch1message") == 1)
			{
				ScriptShadows.dialogue_add_question("#3451", "Message66_01");
			}
			if (Script.quest.getQuestHelperState("ch1shakkik") == 2 && Script.quest.getQuestHelperState("ch1message") == 2)
			{
				ScriptShadows.dialogue_add_question("#3453", "Ishkai67_01");
			}
			// Both branches lead into the same Job68 chain but are gated by different flags. The
			// archer needs ch1punishment at 2, which Ishkai67_03 sets; the other characters need
			// ch1spiders at 1. Job68_06 sets ch1spiders to 2 and ch1punishment to 3, which closes
			// both gates at once and opens the Spider612 topic.
			if (ScriptShadows.is_player("archer"))
			{
				if (Script.quest.getQuestHelperState("ch1punishment") == 2)
				{
					ScriptShadows.dialogue_add_question("#3454", "Job68_01");
				}
			}
			else
			{
				if (Script.quest.getQuestHelperState("ch1spiders") == 1)
				{
					ScriptShadows.dialogue_add_question("#3456", "Job68_01");
				}
			}
			// ch1food moves from 1 to 2 in Guild69_06 and from 2 to 3 in Food610_05. These two
			// topics therefore appear one after the other, and neither comes back.
			if (Script.quest.getQuestHelperState("ch1food") == 1)
			{
				ScriptShadows.dialogue_add_question("#3455", "Guild69_01");
			}
			if (Script.quest.getQuestHelperState("ch1food") == 2)
			{
				ScriptShadows.dialogue_add_question("#3457", "Food610_01");
			}
			// Intendant611_04 moves ch1intendant to 2 partway through its chain. The same flag
			// later decides in Theft618_01_1 whether the longer theft route is played.
			if (Script.quest.getQuestHelperState("ch1intendant") == 1)
			{
				ScriptShadows.dialogue_add_question("#3458", "Intendant611_01");
			}
			if (Script.quest.getQuestHelperState("ch1spiders") == 2)
			{
				ScriptShadows.dialogue_add_question("#3459", "Spider612_01");
			}
			// Spider612_03 stores the held special03 count plus 2 in spidercull_side1_1021, so 12
			// here matches a count of 10 at that moment. Holding 10 gives 10 + 2 = 12, and this
			// option appears on the next pass through Start. Holding 3 gives 5, which does not
			// match. Each Bodies613 route then takes 10 special03.
			if (Script.quest.getQuestHelperState("ch1spiders") == 3 && Script.quest.getQuestState("spidercull_side1_1021") == 12)
			{
				ScriptShadows.dialogue_add_question("#3460", "Bodies613_01");
			}
			// Infest614_03 moves stopinfn_side1_1022 off 1, to 2 or 4, and sets
			// ch1arashad_infestquest to 2. That closes this topic, and when the new value is 4 it
			// satisfies the InfDone test below straight away.
			if (Script.quest.getQuestHelperState("ch1spiders") == 4 && Script.quest.getQuestState("stopinfn_side1_1022") == 1)
			{
				ScriptShadows.dialogue_add_question("#3461", "Infest614_01");
			}
			// All three tests must hold: ch1spiders still at 4, the infest briefing already given,
			// and the side quest at 4. Every InfDone reward step finishes that quest at 5 and
			// moves ch1spiders to 5, which brings in the Queen616 test.
			if (Script.quest.getQuestHelperState("ch1spiders") == 4 && Script.quest.getQuestHelperState("ch1arashad_infestquest") == 2 && Script.quest.getQuestState("stopinfn_side1_1022") == 4)
			{
				ScriptShadows.dialogue_add_question("#3462", "InfDone615_01");
			}
			// Queen616 endings set queen_side1_1023 to 2 or 6. This topic needs exactly 1, so both
			// endings close it.
			if (Script.quest.getQuestHelperState("ch1spiders") == 5 && Script.quest.getQuestState("queen_side1_1023") == 1)
			{
				ScriptShadows.dialogue_add_question("#3463", "Queen616_01");
			}
			// The range test accepts quest states 2 to 6, which covers both values the Queen616
			// endings write. It also needs aphoticqueenalive at 2. Every Slay617 ending finishes
			// the quest at 7 and sets aphoticqueenalive to 3, so the option cannot return.
			if (Script.quest.getQuestHelperState("ch1spiders") == 5 && Script.quest.getQuestHelperState("aphoticqueenalive") == 2 && Script.quest.getQuestState("queen_side1_1023") > 1 && Script.quest.getQuestState("queen_side1_1023") < 7)
			{
				ScriptShadows.dialogue_add_question("#3464", "Slay617_01");
			}
			// The three character variants differ only in the option key, and eria and the archer
			// share one. Every ending of the Theft18 chain sets heirloom_side1_103 to 2, which
			// removes this option for all of them.
			if (ScriptShadows.is_player("Kalig") && Script.quest.getQuestHelperState("ch1theft") == 2 && Script.quest.getQuestState("heirloom_side1_103") == 1)
			{
				ScriptShadows.dialogue_add_question("#3465", "Theft618_01");
			}
			if (ScriptShadows.is_player("eria") && Script.quest.getQuestHelperState("ch1theft") == 2 && Script.quest.getQuestState("heirloom_side1_103") == 1)
			{
				ScriptShadows.dialogue_add_question("#3466", "Theft618_01");
			}
			if (ScriptShadows.is_player("archer") && Script.quest.getQuestHelperState("ch1theft") == 2 && Script.quest.getQuestState("heirloom_side1_103") == 1)
			{
				ScriptShadows.dialogue_add_question("#3466", "Theft618_01");
			}
			// Needs both the quest at 12 and a held mainhand12. Every Sword619 ending finishes the
			// quest at 13 and removes one mainhand12.
			if (Script.quest.getQuestState("heirloom_side1_103") == 12 && ScriptShadows.has_item("mainhand12"))
			{
				ScriptShadows.dialogue_add_question("#3467", "Sword619_01");
			}
			// Tablet620_09 sets quest_tomeofsmithery to 2, so this topic shows only before the
			// tablet conversation. Tablet620_02 reads main1_7 again to choose its line.
			if (Script.quest.getQuestState("quest_tomeofsmithery") == 1 && Script.quest.getQuestState("main1_7") > 1)
			{
				ScriptShadows.dialogue_add_question("#3468", "Tablet620_01");
			}
			// The finishing topic needs the tome quest at 8 and a held special06. TabDone621_03
			// removes the item, and TabDone621_06 finishes the quest at 9.
			if (Script.quest.getQuestState("quest_tomeofsmithery") == 8 && ScriptShadows.has_item("special06"))
			{
				ScriptShadows.dialogue_add_question("#3469", "TabDone621_01");
			}
			// ArcanumKey622_04 moves ch1_arashad_arcanum to 2, so this topic plays once.
			if (Script.quest.getQuestState("main1_3") == 3 && Script.quest.getQuestHelperState("ch1_arashad_arcanum") == 1)
			{
				ScriptShadows.dialogue_add_question("#3452", "ArcanumKey622_01");
			}
			// Each of the three one-off topics here flips its own ch1_arashad_ flag from 1 to 2 at
			// the end of its chain.
			if (Script.quest.getQuestHelperState("ch1_arashad_bodies") == 1 && Script.quest.getQuestState("ishkai_side1_109") == 4)
			{
				ScriptShadows.dialogue_add_question("#4121", "AraBodies01");
			}
			if (Script.quest.getQuestHelperState("ch1_arashad_tholesura") == 1 && Script.quest.getQuestHelperState("ch1tholesura") == 2)
			{
				ScriptShadows.dialogue_add_question("#4122", "AraTholeSura01");
			}
			if (Script.quest.getQuestHelperState("ch1_arashad_kench") == 1 && Script.quest.getQuestHelperState("ch1kench") == 2)
			{
				ScriptShadows.dialogue_add_question("#4124", "AraKench01");
			}
			// Chapter-two topics are appended only while main2 is 2. The chapter-one tests above
			// still run in chapter two as well, since they sit outside this block.
			if (Script.quest.getQuestHelperState("main2") == 2)
			{
				// Outlands32_04 sets ch2scorpionking to 2, which is half of the Scorpion35 test
				// below. Outlands32_07 closes this topic by moving ch2outlandsarashad to 2.
				if (Script.quest.getQuestHelperState("ch2outlands") == 2 && Script.quest.getQuestHelperState("ch2outlandsarashad") == 1)
				{
					ScriptShadows.dialogue_add_question("#4665", "Outlands32_01");
				}
				// Offered while ch2sebekanarashad is below 3. Outlands32_07 sets it to 2, which
				// keeps the topic offered, and Sebekans33_05 sets it to 3, which removes it.
				if (Script.quest.getQuestHelperState("ch2sebekan") > 1)
				{
					if (Script.quest.getQuestHelperState("ch2sebekanarashad") < 3)
					{
						ScriptShadows.dialogue_add_question("#4666", "Sebekans33_01");
					}
					else
					{
						if (Script.quest.getQuestHelperState("ch2sebekanarashad") == 2)
						{
							ScriptShadows.dialogue_add_question("#4666", "Sebekans33_01");
						}
					}
				}
				// Jagged34_08 sets ch2jaggedarashad to 2, so this topic plays once after
				// ch2kiricaptive passes 1.
				if (Script.quest.getQuestHelperState("ch2kiricaptive") > 1 && Script.quest.getQuestHelperState("ch2jaggedarashad") == 1)
				{
					ScriptShadows.dialogue_add_question("#4667", "Jagged34_01");
				}
				// Scorpion35_01 sets ch2scorpionkingknow to 2 at the first step of its chain, so
				// this option is withdrawn as soon as the chain begins. The same flag at 2 is half
				// of the ScorpionDeath36 test below.
				if (Script.quest.getQuestHelperState("ch2scorpionking") == 2 && Script.quest.getQuestHelperState("ch2scorpionkingknow") == 1)
				{
					ScriptShadows.dialogue_add_question("#4668", "Scorpion35_01");
				}
				// Every ScorpionDeath36 ending moves ch2scorpionkingdead to 3, which removes this
				// option.
				if (Script.quest.getQuestHelperState("ch2scorpionkingknow") == 2 && Script.quest.getQuestHelperState("ch2scorpionkingdead") == 2)
				{
					ScriptShadows.dialogue_add_question("#4669", "ScorpionDeath36_01");
				}
				// Outlands32_06, Sebekans33_05 and Jagged34_08 each lift ch2lostmerchant from 1 to
				// 2, and Merchants37_03 moves it to 3. The merchants topic therefore opens after
				// the first of those chains and closes after its own.
				if (Script.quest.getQuestHelperState("ch2lostmerchant") == 2)
				{
					ScriptShadows.dialogue_add_question("#4670", "Merchants37_01");
				}
				// Ibnar38_05 sets parchment01_check to 3, which closes this topic.
				if (Script.quest.getQuestState("merchants_side2_102") > 1 && Script.quest.getQuestHelperState("parchment01_check") == 2)
				{
					ScriptShadows.dialogue_add_question("#4671", "Ibnar38_01");
				}
				// All five conditions must hold. Saleen39_03 sets ch2foundsaleen to 2 before the
				// choice node is built, which closes the topic at that point.
				if (Script.quest.getQuestHelperState("ch2saleen") == 2 && Script.quest.getQuestHelperState("ch2saleendone") == 1 && Script.quest.getQuestHelperState("ch2foundsaleen") == 1 && Script.quest.getQuestState("merchants_side2_102") > 1 && Script.quest.getQuestState("cargo_side2_104") < 7)
				{
					ScriptShadows.dialogue_add_question("#4672", "Saleen39_01");
				}
				// Stays open while ch2saleendonecheck is 1. Every ending of the SaleenDone312
				// chain sets it to 2.
				if (Script.quest.getQuestState("merchants_side2_102") > 1 && Script.quest.getQuestState("cargo_side2_104") == 7 && Script.quest.getQuestHelperState("ch2saleendonecheck") == 1)
				{
					ScriptShadows.dialogue_add_question("#4673", "SaleenDone312_01");
				}
				// Warn316_11 sets ch2escape to 2, which closes this topic and meets half of the
				// Escape321 test below.
				if (Script.quest.getQuestHelperState("ch2betraythole") == 2 && Script.quest.getQuestHelperState("ch2escape") == 1)
				{
					ScriptShadows.dialogue_add_question("#4674", "Warn316_01");
				}
				// Escape321_06 sets ch2bonekey to 2, closing this topic.
				if (Script.quest.getQuestHelperState("ch2escape") == 2 && Script.quest.getQuestHelperState("ch2bonekey") == 1)
				{
					ScriptShadows.dialogue_add_question("#4675", "Escape321_01");
				}
				// Each character's last Secret322 step sets ch2arashadgate to 2. That closes this
				// topic and satisfies the Evacuation323 test just below.
				if (Script.quest.getQuestHelperState("ch2secretdoor") == 2 && Script.quest.getQuestHelperState("ch2arashadgate") == 1)
				{
					ScriptShadows.dialogue_add_question("#4676", "Secret322_01");
				}
				if (Script.quest.getQuestHelperState("ch2arashadgate") == 2)
				{
					ScriptShadows.dialogue_add_question("#4677", "Evacuation323_01");
				}
			}
		}
		// Appended after both branches with no condition, so every root node, intro or not, ends
		// with the option that runs End.
		ScriptShadows.dialogue_add_question("#21001", "End");
	}
	/// <summary>
	/// The intro chains are plain linear steps. Each step switches the follow target, shows one
	/// line and offers a single option naming the next step. Within these chains the follow call
	/// and the first argument of dialogue_init change together: follow_actor goes with one value,
	/// and follow_player goes with the character's own value.
	/// </summary>
	public static void IntroKalig01()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3431");
		ScriptShadows.dialogue_add_question("#111", "IntroKalig02");
	}
	public static void IntroKalig02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3432");
		ScriptShadows.dialogue_add_question("#111", "IntroKalig03");
	}
	public static void IntroKalig03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3433");
		ScriptShadows.dialogue_add_question("#111", "IntroKalig04");
	}
	public static void IntroKalig04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3434");
		// Returns to Start, which now takes the greeting branch because Start moved the intro flag
		// to 2 before this chain ran.
		ScriptShadows.dialogue_add_question("#111", "Start");
	}
	/// <summary>
	/// eria's chapter-one intro runs seven steps and Kalig's and the archer's run four; all three
	/// end by offering Start.
	/// </summary>
	public static void IntroEria01()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3436");
		ScriptShadows.dialogue_add_question("#111", "IntroEria02");
	}
	public static void IntroEria02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#3437");
		ScriptShadows.dialogue_add_question("#111", "IntroEria03");
	}
	public static void IntroEria03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3438");
		ScriptShadows.dialogue_add_question("#111", "IntroEria04");
	}
	public static void IntroEria04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#3439");
		ScriptShadows.dialogue_add_question("#111", "IntroEria05");
	}
	public static void IntroEria05()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3440");
		ScriptShadows.dialogue_add_question("#111", "IntroEria06");
	}
	/// <summary>
	/// A second follow_actor step in a row. Each line is its own node, so the same side can have
	/// consecutive lines.
	/// </summary>
	public static void IntroEria06()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3441");
		ScriptShadows.dialogue_add_question("#111", "IntroEria07");
	}
	public static void IntroEria07()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#3442");
		ScriptShadows.dialogue_add_question("#111", "Start");
	}
	/// <summary>
	/// The archer's chapter-one intro alternates strictly between the two follow targets for four
	/// steps.
	/// </summary>
	public static void IntroJasker01()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3444");
		ScriptShadows.dialogue_add_question("#111", "IntroJasker02");
	}
	public static void IntroJasker02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#3445");
		ScriptShadows.dialogue_add_question("#111", "IntroJasker03");
	}
	public static void IntroJasker03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3446");
		ScriptShadows.dialogue_add_question("#111", "IntroJasker04");
	}
	public static void IntroJasker04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#3447");
		ScriptShadows.dialogue_add_question("#111", "Start");
	}
	/// <summary>
	/// The chapter-two chains start with follow_player because Start has already shown the opening
	/// follow_actor line of this exchange.
	/// </summary>
	public static void Ch2_IntroKalig01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#4679");
		ScriptShadows.dialogue_add_question("#111", "Ch2_IntroKalig02");
	}
	public static void Ch2_IntroKalig02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4680");
		ScriptShadows.dialogue_add_question("#111", "Ch2_IntroKalig03");
	}
	public static void Ch2_IntroKalig03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#4681");
		ScriptShadows.dialogue_add_question("#111", "Ch2_IntroKalig04");
	}
	public static void Ch2_IntroKalig04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4682");
		ScriptShadows.dialogue_add_question("#111", "Ch2_IntroKalig05");
	}
	public static void Ch2_IntroKalig05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#4683");
		ScriptShadows.dialogue_add_question("#111", "Ch2_IntroKalig06");
	}
	public static void Ch2_IntroKalig06()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4684");
		ScriptShadows.dialogue_add_question("#111", "Ch2_IntroKalig07");
	}
	public static void Ch2_IntroKalig07()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4685");
		ScriptShadows.dialogue_add_question("#111", "Ch2_IntroKalig08");
	}
	public static void Ch2_IntroKalig08()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#4686");
		ScriptShadows.dialogue_add_question("#111", "Start");
	}
	/// <summary>
	/// eria's chapter-two intro has two player-side steps in a row before closing on a follow_actor
	/// line.
	/// </summary>
	public static void Ch2_IntroEria01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4688");
		ScriptShadows.dialogue_add_question("#111", "Ch2_IntroEria02");
	}
	public static void Ch2_IntroEria02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4689");
		ScriptShadows.dialogue_add_question("#111", "Ch2_IntroEria03");
	}
	public static void Ch2_IntroEria03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4690");
		ScriptShadows.dialogue_add_question("#111", "Ch2_IntroEria04");
	}
	public static void Ch2_IntroEria04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4691");
		ScriptShadows.dialogue_add_question("#111", "Ch2_IntroEria05");
	}
	public static void Ch2_IntroEria05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4692");
		ScriptShadows.dialogue_add_question("#111", "Ch2_IntroEria06");
	}
	public static void Ch2_IntroEria06()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4693");
		ScriptShadows.dialogue_add_question("#111", "Ch2_IntroEria07");
	}
	public static void Ch2_IntroEria07()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4694");
		ScriptShadows.dialogue_add_question("#111", "Start");
	}
	/// <summary>
	/// The archer's chapter-two intro ends with three player-side steps in a row before returning
	/// to Start.
	/// </summary>
	public static void Ch2_IntroJasker01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4696");
		ScriptShadows.dialogue_add_question("#111", "Ch2_IntroJasker02");
	}
	public static void Ch2_IntroJasker02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4697");
		ScriptShadows.dialogue_add_question("#111", "Ch2_IntroJasker03");
	}
	public static void Ch2_IntroJasker03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4698");
		ScriptShadows.dialogue_add_question("#111", "Ch2_IntroJasker04");
	}
	public static void Ch2_IntroJasker04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4699");
		ScriptShadows.dialogue_add_question("#111", "Ch2_IntroJasker05");
	}
	public static void Ch2_IntroJasker05()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4701");
		ScriptShadows.dialogue_add_question("#111", "Ch2_IntroJasker06");
	}
	public static void Ch2_IntroJasker06()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4702");
		ScriptShadows.dialogue_add_question("#111", "Ch2_IntroJasker07");
	}
	public static void Ch2_IntroJasker07()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4703");
		ScriptShadows.dialogue_add_question("#111", "Ch2_IntroJasker08");
	}
	public static void Ch2_IntroJasker08()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4704");
		ScriptShadows.dialogue_add_question("#111", "Start");
	}
	/// <summary>
	/// Kalig-only topic, offered while ch1theft is 1; its last step changes two pieces of state.
	/// </summary>
	public static void Nemek63_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3470");
		ScriptShadows.dialogue_add_question("#111", "Nemek63_02");
	}
	public static void Nemek63_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3471");
		ScriptShadows.dialogue_add_question("#111", "Nemek63_03");
	}
	public static void Nemek63_03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3472");
		ScriptShadows.dialogue_add_question("#111", "Nemek63_04");
	}
	public static void Nemek63_04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3473");
		ScriptShadows.dialogue_add_question("#111", "Nemek63_05");
	}
	public static void Nemek63_05()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3474");
		ScriptShadows.dialogue_add_question("#111", "Nemek63_06");
	}
	public static void Nemek63_06()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3475");
		ScriptShadows.dialogue_add_question("#111", "Nemek63_07");
	}
	public static void Nemek63_07()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3476");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// main1_4A is set to 5 with no condition, but ch1theft only moves from 1 to 2. The guard
		// keeps a later ch1theft value from being pulled back to 2.
		Script.quest.setQuestState("main1_4A", 5);
		if (Script.quest.getQuestHelperState("ch1theft") == 1)
		{
			Script.quest.setQuestHelperState("ch1theft", 2);
		}
	}
	/// <summary>
	/// eria-only topic. The final step moves ch1garulia to 2 and hands over to the GarThole topic,
	/// which every character can see.
	/// </summary>
	public static void Garulia64_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#3873");
		ScriptShadows.dialogue_add_question("#111", "Garulia64_02");
	}
	public static void Garulia64_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3874");
		ScriptShadows.dialogue_add_question("#111", "Garulia64_03");
	}
	public static void Garulia64_03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#3875");
		ScriptShadows.dialogue_add_question("#111", "Garulia64_04");
	}
	public static void Garulia64_04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3876");
		ScriptShadows.dialogue_add_question("#111", "Garulia64_05");
	}
	public static void Garulia64_05()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3877");
		ScriptShadows.dialogue_add_question("#111", "Garulia64_06");
	}
	public static void Garulia64_06()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3878");
		ScriptShadows.dialogue_add_question("#111", "Garulia64_07");
	}
	public static void Garulia64_07()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3879");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.quest.setQuestHelperState("ch1garulia", 2);
	}
	/// <summary>
	/// Follows on from Garulia64. How it ends depends on whether the infestation side quest has
	/// already been finished.
	/// </summary>
	public static void GarThole65_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#3880");
		ScriptShadows.dialogue_add_question("#111", "GarThole65_02");
	}
	public static void GarThole65_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3881");
		ScriptShadows.dialogue_add_question("#111", "GarThole65_03");
	}
	public static void GarThole65_03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3882");
		ScriptShadows.dialogue_add_question("#111", "GarThole65_04");
	}
	public static void GarThole65_04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3883");
		ScriptShadows.dialogue_add_question("#111", "GarThole65_05");
	}
	public static void GarThole65_05()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3884");
		ScriptShadows.dialogue_add_question("#111", "GarThole65_06");
	}
	public static void GarThole65_06()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3885");
		// stopinfn_side1_1022 at 5 is the value every InfDone615 reward step writes through
		// setQuestFinished. In that case the chain stops here and skips the GarThole65_07 line.
		// Otherwise it continues to GarThole65_07, which writes the same two states. Both paths
		// leave ch1garulia at 3 and main1_4B at 4.
		if (Script.quest.getQuestState("stopinfn_side1_1022") == 5)
		{
			ScriptShadows.dialogue_add_question("#111", "Start");
			Script.quest.setQuestHelperState("ch1garulia", 3);
			Script.quest.setQuestState("main1_4B", 4);
		}
		else
		{
			ScriptShadows.dialogue_add_question("#111", "GarThole65_07");
		}
	}
	public static void GarThole65_07()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3886");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.quest.setQuestHelperState("ch1garulia", 3);
		Script.quest.setQuestState("main1_4B", 4);
	}
	/// <summary>
	/// Archer topic gated on ch1message at 1. The last step sets it to 2, which together with
	/// ch1shakkik at 2 opens the Ishkai67 topic.
	/// </summary>
	public static void Message66_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#3864");
		ScriptShadows.dialogue_add_question("#111", "Message66_02");
	}
	public static void Message66_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3865");
		ScriptShadows.dialogue_add_question("#111", "Message66_03");
	}
	public static void Message66_03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#3866");
		ScriptShadows.dialogue_add_question("#111", "Message66_04");
	}
	public static void Message66_04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3867");
		ScriptShadows.dialogue_add_question("#111", "Message66_05");
	}
	public static void Message66_05()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3868");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.quest.setQuestHelperState("ch1message", 2);
	}
	public static void Ishkai67_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#3869");
		ScriptShadows.dialogue_add_question("#111", "Ishkai67_02");
	}
	public static void Ishkai67_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3870");
		ScriptShadows.dialogue_add_question("#111", "Ishkai67_03");
	}
	public static void Ishkai67_03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3871");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// Three flags change together. ch1punishment at 2 opens the archer's Job68 topic, and
		// ch1shakkik and ch1message at 3 stop the Ishkai67 test from matching again.
		Script.quest.setQuestHelperState("ch1punishment", 2);
		Script.quest.setQuestHelperState("ch1shakkik", 3);
		Script.quest.setQuestHelperState("ch1message", 3);
	}
	/// <summary>
	/// Shared entry for the Job68 topic. Each character gets an opening line and a route of its
	/// own, and all three routes meet at Job68_05: Kalig and eria after one line, the archer after
	/// three.
	/// </summary>
	public static void Job68_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#3514");
			ScriptShadows.dialogue_add_question("#111", "Job68_02Kalig");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#3516");
			ScriptShadows.dialogue_add_question("#111", "Job68_02Evia");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#3518");
			ScriptShadows.dialogue_add_question("#111", "Job68_02Jasker");
		}
	}
	public static void Job68_02Kalig()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3515");
		ScriptShadows.dialogue_add_question("#111", "Job68_05");
	}
	public static void Job68_02Evia()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3517");
		ScriptShadows.dialogue_add_question("#111", "Job68_05");
	}
	public static void Job68_02Jasker()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3519");
		ScriptShadows.dialogue_add_question("#111", "Job68_03Jasker");
	}
	public static void Job68_03Jasker()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#3520");
		ScriptShadows.dialogue_add_question("#111", "Job68_04Jasker");
	}
	public static void Job68_04Jasker()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3521");
		ScriptShadows.dialogue_add_question("#111", "Job68_05");
	}
	/// <summary>
	/// Common tail of all three Job68 routes, with two follow_actor steps before the branching
	/// step.
	/// </summary>
	public static void Job68_05()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3522");
		ScriptShadows.dialogue_add_question("#111", "Job68_06");
	}
	public static void Job68_06()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3523");
		// Branches on ch1theft still being 1. Kalig returns to Start, where the Nemek63 topic is
		// then offered because it tests the same flag. eria and the archer instead hear Job68_07,
		// which moves ch1theft to 2 directly. Once ch1theft is past 1, every character returns to
		// Start.
		if (Script.quest.getQuestHelperState("ch1theft") == 1)
		{
			if (ScriptShadows.is_player("Kalig"))
			{
				ScriptShadows.dialogue_add_question("#111", "Start");
			}
			else
			{
				ScriptShadows.dialogue_add_question("#111", "Job68_07");
			}
		}
		else
		{
			ScriptShadows.dialogue_add_question("#111", "Start");
		}
		// Written whenever this step runs, whichever option was added above. ch1spiders at 2 opens
		// the Spider612 topic and closes the non-archer Job68 gate, and ch1punishment at 3 closes
		// the archer's gate.
		Script.quest.setQuestHelperState("ch1spiders", 2);
		Script.quest.setQuestHelperState("ch1punishment", 3);
	}
	public static void Job68_07()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3524");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.quest.setQuestHelperState("ch1theft", 2);
	}
	/// <summary>
	/// The opening line varies by character, but all three lead to Guild69_02, so the option is
	/// added once after the character tests.
	/// </summary>
	public static void Guild69_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#3499");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#3500");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#3501");
		}
		ScriptShadows.dialogue_add_question("#111", "Guild69_02");
	}
	public static void Guild69_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3502");
		ScriptShadows.dialogue_add_question("#111", "Guild69_03");
	}
	public static void Guild69_03()
	{
		// Guild69_03 to Guild69_06 use the same first argument as Guild69_02 and make no follow
		// call of their own.
		ScriptShadows.dialogue_init("#100040", "#3503");
		ScriptShadows.dialogue_add_question("#111", "Guild69_04");
	}
	public static void Guild69_04()
	{
		ScriptShadows.dialogue_init("#100040", "#3504");
		ScriptShadows.dialogue_add_question("#111", "Guild69_05");
	}
	public static void Guild69_05()
	{
		ScriptShadows.dialogue_init("#100040", "#3505");
		ScriptShadows.dialogue_add_question("#111", "Guild69_06");
	}
	public static void Guild69_06()
	{
		ScriptShadows.dialogue_init("#100040", "#3506");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.quest.setQuestHelperState("ch1food", 2);
	}
	/// <summary>
	/// Same shape as Guild69: a per-character first line, then follow_actor steps that end by
	/// moving ch1food to 3.
	/// </summary>
	public static void Food610_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#3507");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#3508");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#3509");
		}
		ScriptShadows.dialogue_add_question("#111", "Food610_02");
	}
	public static void Food610_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3510");
		ScriptShadows.dialogue_add_question("#111", "Food610_03");
	}
	public static void Food610_03()
	{
		ScriptShadows.dialogue_init("#100040", "#3511");
		ScriptShadows.dialogue_add_question("#111", "Food610_04");
	}
	public static void Food610_04()
	{
		ScriptShadows.dialogue_init("#100040", "#3512");
		ScriptShadows.dialogue_add_question("#111", "Food610_05");
	}
	public static void Food610_05()
	{
		ScriptShadows.dialogue_init("#100040", "#3513");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.quest.setQuestHelperState("ch1food", 3);
	}
	/// <summary>
	/// Intendant topic. Each character opens with its own line and its own second step, and all
	/// three meet at Intendant611_03.
	/// </summary>
	public static void Intendant611_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#3525");
			ScriptShadows.dialogue_add_question("#111", "Intendant611_02Kalig");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#3527");
			ScriptShadows.dialogue_add_question("#111", "Intendant611_02Evia");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#3529");
			ScriptShadows.dialogue_add_question("#111", "Intendant611_02Jasker");
		}
	}
	public static void Intendant611_02Kalig()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3526");
		ScriptShadows.dialogue_add_question("#111", "Intendant611_03");
	}
	public static void Intendant611_02Evia()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3528");
		ScriptShadows.dialogue_add_question("#111", "Intendant611_03");
	}
	public static void Intendant611_02Jasker()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3530");
		ScriptShadows.dialogue_add_question("#111", "Intendant611_03");
	}
	public static void Intendant611_03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3531");
		ScriptShadows.dialogue_add_question("#111", "Intendant611_04");
	}
	public static void Intendant611_04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3532");
		ScriptShadows.dialogue_add_question("#111", "Intendant611_05");
		// ch1intendant moves to 2 here, in the middle of the chain, so the topic is already closed
		// on the next Start even though three or four more steps follow.
		Script.quest.setQuestHelperState("ch1intendant", 2);
	}
	public static void Intendant611_05()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3533");
		ScriptShadows.dialogue_add_question("#111", "Intendant611_06");
	}
	public static void Intendant611_06()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3534");
		ScriptShadows.dialogue_add_question("#111", "Intendant611_07");
	}
	public static void Intendant611_07()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3535");
		// Only eria returns to Start here. Kalig and the archer each get one more step, which also
		// returns to Start.
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_add_question("#111", "Intendant611_08Kalig");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_add_question("#111", "Start");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_add_question("#111", "Intendant611_08Jasker");
		}
	}
	public static void Intendant611_08Kalig()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100040", "#3536");
		ScriptShadows.dialogue_add_question("#111", "Start");
	}
	public static void Intendant611_08Jasker()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100040", "#3537");
		ScriptShadows.dialogue_add_question("#111", "Start");
	}
	/// <summary>
	/// Spider612 topic. Each character's route meets at Spider612_02, and the archer's route splits
	/// again on ch1freed.
	/// </summary>
	public static void Spider612_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#3565");
			ScriptShadows.dialogue_add_question("#111", "Spider612_02Kalig");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#3568");
			ScriptShadows.dialogue_add_question("#111", "Spider612_02Evia");
		}
		if (ScriptShadows.is_player("archer"))
		{
			// ch1freed at 2 sends the archer to JaskerA. Any other value goes to JaskerB, whose
			// step also moves main1_4C to 5.
			if (Script.quest.getQuestHelperState("ch1freed") == 2)
			{
				ScriptShadows.dialogue_init("#100022", "#3571");
				ScriptShadows.dialogue_add_question("#111", "Spider612_02JaskerA");
			}
			else
			{
				ScriptShadows.dialogue_init("#100022", "#3572");
				ScriptShadows.dialogue_add_question("#111", "Spider612_02JaskerB");
			}
		}
	}
	/// <summary>
	/// Kalig's route has a player line and a follow_actor line before the shared Spider612_02.
	/// </summary>
	public static void Spider612_02Kalig()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3566");
		ScriptShadows.dialogue_add_question("#111", "Spider612_03Kalig");
	}
	public static void Spider612_03Kalig()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3567");
		ScriptShadows.dialogue_add_question("#111", "Spider612_02");
	}
	public static void Spider612_02Evia()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3569");
		ScriptShadows.dialogue_add_question("#111", "Spider612_03Evia");
	}
	public static void Spider612_03Evia()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3570");
		ScriptShadows.dialogue_add_question("#111", "Spider612_02");
	}
	public static void Spider612_02JaskerA()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3573");
		ScriptShadows.dialogue_add_question("#111", "Spider612_02");
	}
	public static void Spider612_02JaskerB()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3574");
		ScriptShadows.dialogue_add_question("#111", "Spider612_02");
		Script.quest.setQuestState("main1_4C", 5);
	}
	/// <summary>
	/// Shared tail of all Spider612 routes; the next step hands out the counting quest.
	/// </summary>
	public static void Spider612_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3575");
		ScriptShadows.dialogue_add_question("#111", "Spider612_03");
	}
	public static void Spider612_03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3576");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// Seeds spidercull_side1_1021 with the held special03 count plus 2, so a value of 2 means
		// none were held. For example, 4 held gives 4 + 2 = 6, and 10 held gives 12, the value the
		// Bodies613 test in Start looks for. get_item_num returns an unsigned count, hence the
		// unsigned addition and the cast to int.
		if (ScriptShadows.get_item_num("special03") == 0U)
		{
			Script.quest.setQuestState("spidercull_side1_1021", 2);
		}
		else
		{
			Script.quest.setQuestState("spidercull_side1_1021", (int)(ScriptShadows.get_item_num("special03") + 2U));
		}
		// ch1spiders at 3 closes the Spider612 topic and is the first half of the Bodies613 test.
		Script.quest.setQuestHelperState("ch1spiders", 3);
	}
	/// <summary>
	/// Bodies613 topic. There are four routes: one each for Kalig and eria, and two for the archer
	/// chosen by ch1freed. All of them end at Bodies613_02, and each pays out in one of its steps.
	/// </summary>
	public static void Bodies613_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#3577");
			ScriptShadows.dialogue_add_question("#111", "Bodies613_Kalig02");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#3581");
			ScriptShadows.dialogue_add_question("#111", "Bodies613_Evia02");
		}
		if (ScriptShadows.is_player("archer"))
		{
			if (Script.quest.getQuestHelperState("ch1freed") == 2)
			{
				ScriptShadows.dialogue_init("#100022", "#3584");
				ScriptShadows.dialogue_add_question("#111", "Bodies613_JaskerA02");
			}
			else
			{
				ScriptShadows.dialogue_init("#100022", "#3586");
				ScriptShadows.dialogue_add_question("#111", "Bodies613_JaskerB02");
			}
		}
	}
	public static void Bodies613_Kalig02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3578");
		ScriptShadows.dialogue_add_question("#111", "Bodies613_Kalig03");
	}
	public static void Bodies613_Kalig03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3579");
		ScriptShadows.dialogue_add_question("#111", "Bodies613_Kalig04");
	}
	public static void Bodies613_Kalig04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3580");
		ScriptShadows.dialogue_add_question("#111", "Bodies613_02");
		// The reward block runs when this step is built. It takes 10 special03, gives 50 gold and
		// 100 experience, finishes spidercull_side1_1021 at 13 and moves ch1spiders to 4, which
		// opens the Infest614 test in Start. The eria route and archer route A repeat the same
		// block.
		ScriptShadows.remove_item("special03", 10);
		ScriptShadows.add_gold(50U);
		Script.quest.setQuestFinished("spidercull_side1_1021", 13);
		ScriptShadows.add_exp(100UL);
		Script.quest.setQuestHelperState("ch1spiders", 4);
	}
	public static void Bodies613_Evia02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3582");
		ScriptShadows.dialogue_add_question("#111", "Bodies613_Evia03");
	}
	public static void Bodies613_Evia03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3583");
		ScriptShadows.dialogue_add_question("#111", "Bodies613_Evia04");
		// eria's route pays out at its second step, with three more lines still to come, not at
		// its last step.
		ScriptShadows.remove_item("special03", 10);
		ScriptShadows.add_gold(50U);
		Script.quest.setQuestFinished("spidercull_side1_1021", 13);
		ScriptShadows.add_exp(100UL);
		Script.quest.setQuestHelperState("ch1spiders", 4);
	}
	public static void Bodies613_Evia04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#3591");
		ScriptShadows.dialogue_add_question("#111", "Bodies613_Evia05");
	}
	public static void Bodies613_Evia05()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3592");
		ScriptShadows.dialogue_add_question("#111", "Bodies613_Evia06");
	}
	public static void Bodies613_Evia06()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3593");
		ScriptShadows.dialogue_add_question("#111", "Bodies613_02");
	}
	/// <summary>
	/// Archer route taken when ch1freed was already 2; it pays the same block as Kalig and eria in
	/// a single step.
	/// </summary>
	public static void Bodies613_JaskerA02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3585");
		ScriptShadows.dialogue_add_question("#111", "Bodies613_02");
		ScriptShadows.remove_item("special03", 10);
		ScriptShadows.add_gold(50U);
		Script.quest.setQuestFinished("spidercull_side1_1021", 13);
		ScriptShadows.add_exp(100UL);
		Script.quest.setQuestHelperState("ch1spiders", 4);
	}
	/// <summary>
	/// Archer route taken when ch1freed was not 2 at Bodies613_01.
	/// </summary>
	public static void Bodies613_JaskerB02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3587");
		ScriptShadows.dialogue_add_question("#111", "Bodies613_JaskerB03");
	}
	public static void Bodies613_JaskerB03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3588");
		ScriptShadows.dialogue_add_question("#111", "Bodies613_02");
		// Same reward block as the other routes without the gold, plus three extra effects:
		// ch1freed moves to 2, main1_4C to 7, and ch1_ht_shakkik is teleported to
		// ht_ishkai_helper. Sword619_Jasker03 does the same three things. Sword619_01 sends the
		// archer there only while ch1freed is 1, so that route is skipped once this one has run.
		Script.quest.setQuestHelperState("ch1freed", 2);
		ScriptShadows.remove_item("special03", 10);
		Script.quest.setQuestState("main1_4C", 7);
		ScriptShadows.teleport_to("ch1_ht_shakkik", "ht_ishkai_helper");
		Script.quest.setQuestFinished("spidercull_side1_1021", 13);
		ScriptShadows.add_exp(100UL);
		Script.quest.setQuestHelperState("ch1spiders", 4);
	}
	/// <summary>
	/// Shared closing lines for every Bodies613 route; no state changes here, because each route
	/// already paid out.
	/// </summary>
	public static void Bodies613_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3589");
		ScriptShadows.dialogue_add_question("#111", "Bodies613_03");
	}
	public static void Bodies613_03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3590");
		ScriptShadows.dialogue_add_question("#111", "Start");
	}
	/// <summary>
	/// Infest614 topic. The character routes differ in length (Kalig three more steps, eria two,
	/// the archer six) and all meet at Infest614_02.
	/// </summary>
	public static void Infest614_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#3594");
			ScriptShadows.dialogue_add_question("#111", "Infest614_Kalig02");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#3598");
			ScriptShadows.dialogue_add_question("#111", "Infest614_Evia02");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#3607");
			ScriptShadows.dialogue_add_question("#111", "Infest614_Jasker02");
		}
	}
	public static void Infest614_Kalig02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3595");
		ScriptShadows.dialogue_add_question("#111", "Infest614_Kalig03");
	}
	public static void Infest614_Kalig03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3596");
		ScriptShadows.dialogue_add_question("#111", "Infest614_Kalig04");
	}
	public static void Infest614_Kalig04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3597");
		ScriptShadows.dialogue_add_question("#111", "Infest614_02");
	}
	public static void Infest614_Evia02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3599");
		ScriptShadows.dialogue_add_question("#111", "Infest614_Evia03");
	}
	public static void Infest614_Evia03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#3606");
		ScriptShadows.dialogue_add_question("#111", "Infest614_02");
	}
	public static void Infest614_Jasker02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3608");
		ScriptShadows.dialogue_add_question("#111", "Infest614_Jasker03");
	}
	public static void Infest614_Jasker03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#3609");
		ScriptShadows.dialogue_add_question("#111", "Infest614_Jasker04");
	}
	public static void Infest614_Jasker04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3629");
		ScriptShadows.dialogue_add_question("#111", "Infest614_Jasker05");
	}
	public static void Infest614_Jasker05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#3642");
		ScriptShadows.dialogue_add_question("#111", "Infest614_Jasker06");
	}
	public static void Infest614_Jasker06()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#3643");
		ScriptShadows.dialogue_add_question("#111", "Infest614_Jasker07");
	}
	public static void Infest614_Jasker07()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3644");
		ScriptShadows.dialogue_add_question("#111", "Infest614_02");
	}
	public static void Infest614_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3645");
		ScriptShadows.dialogue_add_question("#111", "Infest614_03");
	}
	public static void Infest614_03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3646");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// A bg_statue_head helper value of 2 sends the side quest straight to 4, the value the
		// InfDone615 test in Start needs, and makes bg_statue_head no longer attackable. Otherwise
		// the quest starts at 2. In both cases ch1arashad_infestquest becomes 2, which closes this
		// topic.
		if (Script.quest.getQuestHelperState("bg_statue_head") == 2)
		{
			Script.obj.makeAttackable("bg_statue_head", false);
			Script.quest.setQuestState("stopinfn_side1_1022", 4);
		}
		else
		{
			Script.quest.setQuestState("stopinfn_side1_1022", 2);
		}
		Script.quest.setQuestHelperState("ch1arashad_infestquest", 2);
	}
	/// <summary>
	/// InfDone topic. Kalig and eria follow fixed routes, while the archer is offered a two-way
	/// choice. Every route pays out once and then meets at InfDone615_02.
	/// </summary>
	public static void InfDone615_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4700");
			ScriptShadows.dialogue_add_question("#111", "InfDone615_Kalig02");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#3739");
			ScriptShadows.dialogue_add_question("#111", "InfDone615_Evia02");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#3742");
			ScriptShadows.dialogue_add_question("#111", "InfDone615_Jasker02");
		}
	}
	public static void InfDone615_Kalig02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3647");
		ScriptShadows.dialogue_add_question("#111", "InfDone615_Kalig03");
	}
	public static void InfDone615_Kalig03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3648");
		ScriptShadows.dialogue_add_question("#111", "InfDone615_Kalig04");
	}
	public static void InfDone615_Kalig04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3649");
		ScriptShadows.dialogue_add_question("#111", "InfDone615_Kalig05");
	}
	public static void InfDone615_Kalig05()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3737");
		ScriptShadows.dialogue_add_question("#111", "InfDone615_Kalig06");
	}
	public static void InfDone615_Kalig06()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3738");
		ScriptShadows.dialogue_add_question("#111", "InfDone615_02");
		// Kalig's payout is 100 gold and 200 experience, with the side quest finished at 5 and
		// ch1spiders moved to 5, which enables the Queen616 test. The eria step and archer choice
		// B pay the same; archer choice A pays 120 gold and also records greed.
		ScriptShadows.add_gold(100U);
		Script.quest.setQuestFinished("stopinfn_side1_1022", 5);
		ScriptShadows.add_exp(200UL);
		Script.quest.setQuestHelperState("ch1spiders", 5);
	}
	public static void InfDone615_Evia02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#3740");
		ScriptShadows.dialogue_add_question("#111", "InfDone615_Evia03");
	}
	public static void InfDone615_Evia03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3741");
		ScriptShadows.dialogue_add_question("#111", "InfDone615_02");
		ScriptShadows.add_gold(100U);
		Script.quest.setQuestFinished("stopinfn_side1_1022", 5);
		ScriptShadows.add_exp(200UL);
		Script.quest.setQuestHelperState("ch1spiders", 5);
	}
	public static void InfDone615_Jasker02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3743");
		// Two options, each naming its own branch. Both branches end in a payout step and rejoin
		// at InfDone615_02.
		ScriptShadows.dialogue_add_question("#3744", "InfDone615_ChoiceA01");
		ScriptShadows.dialogue_add_question("#3745", "InfDone615_ChoiceB01");
	}
	public static void InfDone615_ChoiceA01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#3746");
		ScriptShadows.dialogue_add_question("#111", "InfDone615_ChoiceA02");
	}
	public static void InfDone615_ChoiceA02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3747");
		ScriptShadows.dialogue_add_question("#111", "InfDone615_ChoiceA03");
	}
	public static void InfDone615_ChoiceA03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#3748");
		ScriptShadows.dialogue_add_question("#111", "InfDone615_02");
		ScriptShadows.add_gold(120U);
		Script.quest.setQuestFinished("stopinfn_side1_1022", 5);
		ScriptShadows.add_exp(200UL);
		Script.quest.setQuestHelperState("ch1spiders", 5);
		// The karma call and the ch1greed flag are set together. Scorpion35_Kalig02 and
		// Scorpion35_Jasker02 read ch1greed at 2 to choose their lines.
		Script.karma.increaseGreed();
		Script.quest.setQuestHelperState("ch1greed", 2);
	}
	public static void InfDone615_ChoiceB01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#3749");
		ScriptShadows.dialogue_add_question("#111", "InfDone615_ChoiceB02");
	}
	public static void InfDone615_ChoiceB02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3755");
		ScriptShadows.dialogue_add_question("#111", "InfDone615_02");
		ScriptShadows.add_gold(100U);
		Script.quest.setQuestFinished("stopinfn_side1_1022", 5);
		ScriptShadows.add_exp(200UL);
		Script.quest.setQuestHelperState("ch1spiders", 5);
	}
	public static void InfDone615_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3757");
		// The archer hears two more player-side lines and everyone else one more follow_actor
		// line; both end at Start.
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_add_question("#111", "InfDone615_03");
		}
		else
		{
			ScriptShadows.dialogue_add_question("#111", "InfDone615_05");
		}
	}
	public static void InfDone615_03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#3758");
		ScriptShadows.dialogue_add_question("#111", "InfDone615_04");
	}
	public static void InfDone615_04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#3759");
		ScriptShadows.dialogue_add_question("#111", "Start");
	}
	public static void InfDone615_05()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3772");
		ScriptShadows.dialogue_add_question("#111", "Start");
	}
	/// <summary>
	/// Queen616 topic. Only Kalig's route has a choice; eria and the archer go straight to the
	/// state update.
	/// </summary>
	public static void Queen616_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#3773");
			ScriptShadows.dialogue_add_question("#111", "Queen616_Kalig02");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#3793");
			ScriptShadows.dialogue_add_question("#111", "Queen616_Evia02");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#3796");
			ScriptShadows.dialogue_add_question("#111", "Queen616_Jasker02");
		}
	}
	public static void Queen616_Kalig02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3774");
		ScriptShadows.dialogue_add_question("#111", "Queen616_Kalig03");
	}
	public static void Queen616_Kalig03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3775");
		// Kalig's three options set ch1queen to 2, 3 or 4 and rejoin at Queen616_Kalig04.
		// Slay617_Kalig03 later pays 500, 300 or nothing for those values.
		ScriptShadows.dialogue_add_question("#3776", "Queen616_ChoiceA01");
		ScriptShadows.dialogue_add_question("#3777", "Queen616_ChoiceB01");
		ScriptShadows.dialogue_add_question("#3778", "Queen616_ChoiceC01");
	}
	public static void Queen616_ChoiceA01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3779");
		ScriptShadows.dialogue_add_question("#111", "Queen616_ChoiceA02");
	}
	public static void Queen616_ChoiceA02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3786");
		ScriptShadows.dialogue_add_question("#111", "Queen616_ChoiceA03");
	}
	public static void Queen616_ChoiceA03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3787");
		ScriptShadows.dialogue_add_question("#111", "Queen616_Kalig04");
		Script.karma.increaseGreed();
		Script.quest.setQuestHelperState("ch1greed", 2);
		Script.quest.setQuestHelperState("ch1queen", 2);
	}
	public static void Queen616_ChoiceB01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3788");
		ScriptShadows.dialogue_add_question("#111", "Queen616_ChoiceB02");
	}
	public static void Queen616_ChoiceB02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3789");
		ScriptShadows.dialogue_add_question("#111", "Queen616_ChoiceB03");
	}
	public static void Queen616_ChoiceB03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3790");
		ScriptShadows.dialogue_add_question("#111", "Queen616_Kalig04");
		Script.quest.setQuestHelperState("ch1queen", 3);
	}
	public static void Queen616_ChoiceC01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3792");
		ScriptShadows.dialogue_add_question("#111", "Queen616_ChoiceC02");
	}
	public static void Queen616_ChoiceC02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3791");
		ScriptShadows.dialogue_add_question("#111", "Queen616_ChoiceC03");
	}
	public static void Queen616_ChoiceC03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3801");
		ScriptShadows.dialogue_add_question("#111", "Queen616_ChoiceC04");
	}
	public static void Queen616_ChoiceC04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3802");
		ScriptShadows.dialogue_add_question("#111", "Queen616_Kalig04");
		// ch1charity at 2 is read by several chapter-two steps (SaleenDone312, Warn316_A02,
		// Secret322) to choose lines.
		Script.karma.increaseCharity();
		Script.quest.setQuestHelperState("ch1charity", 2);
		Script.quest.setQuestHelperState("ch1queen", 4);
	}
	public static void Queen616_Kalig04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3803");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// aphoticqueenalive at 2 sends queen_side1_1023 to 6; any other value sends it to 2. Both
		// fall within the 2 to 6 range of the Slay617 test, but that test also needs
		// aphoticqueenalive at 2. The eria and archer routes end with the same branch.
		if (Script.quest.getQuestHelperState("aphoticqueenalive") == 2)
		{
			Script.quest.setQuestState("queen_side1_1023", 6);
		}
		else
		{
			Script.quest.setQuestState("queen_side1_1023", 2);
		}
	}
	public static void Queen616_Evia02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3794");
		ScriptShadows.dialogue_add_question("#111", "Queen616_Evia03");
	}
	public static void Queen616_Evia03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#3795");
		ScriptShadows.dialogue_add_question("#111", "Start");
		if (Script.quest.getQuestHelperState("aphoticqueenalive") == 2)
		{
			Script.quest.setQuestState("queen_side1_1023", 6);
		}
		else
		{
			Script.quest.setQuestState("queen_side1_1023", 2);
		}
	}
	public static void Queen616_Jasker02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3797");
		ScriptShadows.dialogue_add_question("#111", "Queen616_Jasker03");
	}
	public static void Queen616_Jasker03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#3798");
		ScriptShadows.dialogue_add_question("#111", "Queen616_Jasker04");
	}
	public static void Queen616_Jasker04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3799");
		ScriptShadows.dialogue_add_question("#111", "Queen616_Jasker05");
	}
	public static void Queen616_Jasker05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#3800");
		ScriptShadows.dialogue_add_question("#111", "Start");
		if (Script.quest.getQuestHelperState("aphoticqueenalive") == 2)
		{
			Script.quest.setQuestState("queen_side1_1023", 6);
		}
		else
		{
			Script.quest.setQuestState("queen_side1_1023", 2);
		}
	}
	/// <summary>
	/// Slay617 topic. Kalig is paid according to the earlier ch1queen choice, while eria and the
	/// archer pick a reward here.
	/// </summary>
	public static void Slay617_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#3804");
			ScriptShadows.dialogue_add_question("#111", "Slay617_Kalig02");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#3807");
			ScriptShadows.dialogue_add_question("#111", "Slay617_Evia02");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#3819");
			ScriptShadows.dialogue_add_question("#111", "Slay617_Jasker02");
		}
	}
	public static void Slay617_Kalig02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3805");
		ScriptShadows.dialogue_add_question("#111", "Slay617_Kalig03");
	}
	public static void Slay617_Kalig03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3806");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// Gold follows the ch1queen value chosen in Queen616: 2 pays 500, 3 pays 300 and 1 pays
		// 100. The value 4, set by the charity choice, matches none of the tests and pays nothing.
		// Each if tests an exact value, so at most one fires.
		if (Script.quest.getQuestHelperState("ch1queen") == 2)
		{
			ScriptShadows.add_gold(500U);
		}
		if (Script.quest.getQuestHelperState("ch1queen") == 3)
		{
			ScriptShadows.add_gold(300U);
		}
		if (Script.quest.getQuestHelperState("ch1queen") == 1)
		{
			ScriptShadows.add_gold(100U);
		}
		// Every Slay617 ending sends this same ARACHNOPHOBIA event with Add and an empty argument
		// array, then finishes the quest at 7, adds 500 experience and moves aphoticqueenalive to
		// 3.
		ShadowNetwork.SendEvent(ShadowNetwork.EventType.ARACHNOPHOBIA, NetworkManager.EventValueOp.Add, new object[0]);
		Script.quest.setQuestFinished("queen_side1_1023", 7);
		ScriptShadows.add_exp(500UL);
		Script.quest.setQuestHelperState("aphoticqueenalive", 3);
	}
	public static void Slay617_Evia02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3808");
		// eria's three options end with 500 gold and greed, 300 gold, or charity with no gold. All
		// three then run the same completion block.
		ScriptShadows.dialogue_add_question("#3809", "Slay617_EChoiceA01");
		ScriptShadows.dialogue_add_question("#3810", "Slay617_EChoiceB01");
		ScriptShadows.dialogue_add_question("#3811", "Slay617_EChoiceC01");
	}
	public static void Slay617_EChoiceA01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#3812");
		ScriptShadows.dialogue_add_question("#111", "Slay617_EChoiceA02");
	}
	public static void Slay617_EChoiceA02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3813");
		ScriptShadows.dialogue_add_question("#111", "Slay617_EChoiceA03");
	}
	public static void Slay617_EChoiceA03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3814");
		ScriptShadows.dialogue_add_question("#111", "Start");
		ScriptShadows.add_gold(500U);
		Script.karma.increaseGreed();
		Script.quest.setQuestHelperState("ch1greed", 2);
		ShadowNetwork.SendEvent(ShadowNetwork.EventType.ARACHNOPHOBIA, NetworkManager.EventValueOp.Add, new object[0]);
		Script.quest.setQuestFinished("queen_side1_1023", 7);
		ScriptShadows.add_exp(500UL);
		Script.quest.setQuestHelperState("aphoticqueenalive", 3);
	}
	public static void Slay617_EChoiceB01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#3815");
		ScriptShadows.dialogue_add_question("#111", "Start");
		ScriptShadows.add_gold(300U);
		ShadowNetwork.SendEvent(ShadowNetwork.EventType.ARACHNOPHOBIA, NetworkManager.EventValueOp.Add, new object[0]);
		Script.quest.setQuestFinished("queen_side1_1023", 7);
		ScriptShadows.add_exp(500UL);
		Script.quest.setQuestHelperState("aphoticqueenalive", 3);
	}
	public static void Slay617_EChoiceC01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#3816");
		ScriptShadows.dialogue_add_question("#111", "Slay617_EChoiceC02");
	}
	public static void Slay617_EChoiceC02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3817");
		ScriptShadows.dialogue_add_question("#111", "Slay617_EChoiceC03");
	}
	public static void Slay617_EChoiceC03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3818");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.karma.increaseCharity();
		Script.quest.setQuestHelperState("ch1charity", 2);
		ShadowNetwork.SendEvent(ShadowNetwork.EventType.ARACHNOPHOBIA, NetworkManager.EventValueOp.Add, new object[0]);
		Script.quest.setQuestFinished("queen_side1_1023", 7);
		ScriptShadows.add_exp(500UL);
		Script.quest.setQuestHelperState("aphoticqueenalive", 3);
	}
	public static void Slay617_Jasker02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3820");
		// The archer has two options: 300 gold, or charity with no gold. Both run the same
		// completion block as the other endings.
		ScriptShadows.dialogue_add_question("#3821", "Slay617_JChoiceA01");
		ScriptShadows.dialogue_add_question("#3822", "Slay617_JChoiceB01");
	}
	public static void Slay617_JChoiceA01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#3823");
		ScriptShadows.dialogue_add_question("#111", "Start");
		ScriptShadows.add_gold(300U);
		ShadowNetwork.SendEvent(ShadowNetwork.EventType.ARACHNOPHOBIA, NetworkManager.EventValueOp.Add, new object[0]);
		Script.quest.setQuestFinished("queen_side1_1023", 7);
		ScriptShadows.add_exp(500UL);
		Script.quest.setQuestHelperState("aphoticqueenalive", 3);
	}
	public static void Slay617_JChoiceB01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#3824");
		ScriptShadows.dialogue_add_question("#111", "Slay617_JChoiceB02");
	}
	public static void Slay617_JChoiceB02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3825");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.karma.increaseCharity();
		Script.quest.setQuestHelperState("ch1charity", 2);
		ShadowNetwork.SendEvent(ShadowNetwork.EventType.ARACHNOPHOBIA, NetworkManager.EventValueOp.Add, new object[0]);
		Script.quest.setQuestFinished("queen_side1_1023", 7);
		ScriptShadows.add_exp(500UL);
		Script.quest.setQuestHelperState("aphoticqueenalive", 3);
	}
	/// <summary>
	/// Theft topic entry. The opening line varies by character, then Theft618_01_1 decides how many
	/// follow_actor lines come before Theft18_04.
	/// </summary>
	public static void Theft618_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#3538");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#3539");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#3540");
		}
		ScriptShadows.dialogue_add_question("#111", "Theft618_01_1");
	}
	public static void Theft618_01_1()
	{
		// While ch1intendant is still 1, the longer route plays Theft18_02 and Theft18_03.
		// Otherwise this step shows the same line Theft18_03 would show and jumps to Theft18_04,
		// so both routes carry on from the same point.
		if (Script.quest.getQuestHelperState("ch1intendant") == 1)
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#3477");
			ScriptShadows.dialogue_add_question("#111", "Theft18_02");
		}
		else
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#3479");
			ScriptShadows.dialogue_add_question("#111", "Theft18_04");
		}
	}
	public static void Theft18_02()
	{
		// Theft18_02 to Theft18_12 make no follow call of their own; only Theft618_01_1 sets one
		// before them.
		ScriptShadows.dialogue_init("#100040", "#3478");
		ScriptShadows.dialogue_add_question("#111", "Theft18_03");
	}
	public static void Theft18_03()
	{
		ScriptShadows.dialogue_init("#100040", "#3479");
		ScriptShadows.dialogue_add_question("#111", "Theft18_04");
	}
	public static void Theft18_04()
	{
		ScriptShadows.dialogue_init("#100040", "#3480");
		ScriptShadows.dialogue_add_question("#111", "Theft18_05");
	}
	public static void Theft18_05()
	{
		ScriptShadows.dialogue_init("#100040", "#3481");
		ScriptShadows.dialogue_add_question("#111", "Theft18_06");
	}
	public static void Theft18_06()
	{
		ScriptShadows.dialogue_init("#100040", "#3482");
		ScriptShadows.dialogue_add_question("#111", "Theft18_07");
	}
	public static void Theft18_07()
	{
		ScriptShadows.dialogue_init("#100040", "#3483");
		ScriptShadows.dialogue_add_question("#111", "Theft18_08");
	}
	public static void Theft18_08()
	{
		ScriptShadows.dialogue_init("#100040", "#3484");
		ScriptShadows.dialogue_add_question("#111", "Theft18_09");
		// The cellar key is granted when this step is built, partway through the chain.
		ScriptShadows.add_item("special_cellarkey", string.Empty, null, false);
	}
	public static void Theft18_09()
	{
		ScriptShadows.dialogue_init("#100040", "#3485");
		ScriptShadows.dialogue_add_question("#111", "Theft18_10");
	}
	public static void Theft18_10()
	{
		ScriptShadows.dialogue_init("#100040", "#3486");
		ScriptShadows.dialogue_add_question("#111", "Theft18_11");
	}
	public static void Theft18_11()
	{
		ScriptShadows.dialogue_init("#100040", "#3487");
		ScriptShadows.dialogue_add_question("#111", "Theft18_12");
	}
	public static void Theft18_12()
	{
		ScriptShadows.dialogue_init("#100040", "#3488");
		// How the chain ends depends on the character. Kalig goes through two more steps; eria
		// ends here; the archer ends here only when ch1freed is 2, and otherwise two more steps
		// follow. Every ending sets heirloom_side1_103 to 2 and ch1theft to 3, closing the
		// Theft618 topic. The Kalig ending also moves main1_4A to 6, and the longer archer ending
		// moves main1_4C to 6.
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_add_question("#111", "Theft18_13Kalig");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_add_question("#111", "Start");
			Script.quest.setQuestState("heirloom_side1_103", 2);
			Script.quest.setQuestHelperState("ch1theft", 3);
		}
		if (ScriptShadows.is_player("archer"))
		{
			if (Script.quest.getQuestHelperState("ch1freed") == 2)
			{
				ScriptShadows.dialogue_add_question("#111", "Start");
				Script.quest.setQuestState("heirloom_side1_103", 2);
				Script.quest.setQuestHelperState("ch1theft", 3);
			}
			else
			{
				ScriptShadows.dialogue_add_question("#111", "Theft18_15Jasker");
			}
		}
	}
	public static void Theft18_13Kalig()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3489");
		ScriptShadows.dialogue_add_question("#111", "Theft18_14Kalig");
	}
	public static void Theft18_14Kalig()
	{
		Script.quest.setQuestState("heirloom_side1_103", 2);
		Script.quest.setQuestHelperState("ch1theft", 3);
		ScriptShadows.dialogue_init("#100027", "#3490");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.quest.setQuestState("main1_4A", 6);
	}
	public static void Theft18_15Jasker()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#3491");
		ScriptShadows.dialogue_add_question("#111", "Theft18_16Jasker");
	}
	public static void Theft18_16Jasker()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3492");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.quest.setQuestState("heirloom_side1_103", 2);
		Script.quest.setQuestHelperState("ch1theft", 3);
		Script.quest.setQuestState("main1_4C", 6);
	}
	/// <summary>
	/// Sword619 topic. An archer with ch1freed at 1 goes to a chain that frees and finishes without
	/// a price choice; everyone else reaches the three-way price choice.
	/// </summary>
	public static void Sword619_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#3541");
			ScriptShadows.dialogue_add_question("#111", "Sword619_02");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#3542");
			ScriptShadows.dialogue_add_question("#111", "Sword619_02");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#3543");
			// Bodies613_JaskerB03 and Sword619_Jasker03 are the two steps here that set ch1freed
			// to 2. While it is still 1, the archer takes the freeing route; any other value sends
			// the archer to the same price choice as the others.
			if (Script.quest.getQuestHelperState("ch1freed") == 1)
			{
				ScriptShadows.dialogue_add_question("#111", "Sword619_Jasker01");
			}
			else
			{
				ScriptShadows.dialogue_add_question("#111", "Sword619_02");
			}
		}
	}
	public static void Sword619_Jasker01()
	{
		ScriptShadows.dialogue_init("#100022", "#3544");
		ScriptShadows.dialogue_add_question("#111", "Sword619_Jasker02");
	}
	public static void Sword619_Jasker02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3545");
		ScriptShadows.dialogue_add_question("#111", "Sword619_Jasker03");
	}
	public static void Sword619_Jasker03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3546");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// Performs the same three freeing effects as Bodies613_JaskerB03. It then finishes
		// heirloom_side1_103 at 13, adds 300 experience and removes mainhand12, with no gold.
		Script.quest.setQuestState("main1_4C", 7);
		ScriptShadows.teleport_to("ch1_ht_shakkik", "ht_ishkai_helper");
		Script.quest.setQuestHelperState("ch1freed", 2);
		Script.quest.setQuestFinished("heirloom_side1_103", 13);
		ScriptShadows.add_exp(300UL);
		ScriptShadows.remove_item("mainhand12", 1);
	}
	public static void Sword619_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3547");
		ScriptShadows.dialogue_add_question("#111", "Sword619_03");
	}
	public static void Sword619_03()
	{
		ScriptShadows.dialogue_init("#100040", "#3548");
		// The three options lead to 500 gold with greed, 200 gold, or no gold with charity. All
		// three end by finishing the quest at 13, adding 300 experience and removing one
		// mainhand12.
		ScriptShadows.dialogue_add_question("#3549", "Sword619_500");
		ScriptShadows.dialogue_add_question("#3550", "Sword619_200");
		ScriptShadows.dialogue_add_question("#3551", "Sword619_0");
	}
	public static void Sword619_500()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#3552");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#3553");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#3554");
		}
		ScriptShadows.dialogue_add_question("#111", "Sword619_500_2");
	}
	public static void Sword619_500_2()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3555");
		ScriptShadows.dialogue_add_question("#111", "Start");
		ScriptShadows.add_gold(500U);
		Script.karma.increaseGreed();
		Script.quest.setQuestHelperState("ch1greed", 2);
		Script.quest.setQuestFinished("heirloom_side1_103", 13);
		ScriptShadows.add_exp(300UL);
		ScriptShadows.remove_item("mainhand12", 1);
		// For Kalig only, main1_4A below 10 is finished at 10, and a value of 10 or more is left
		// alone; at 6, for example, it becomes 10. Sword619_0_3 does the same. Sword619_200_2
		// instead raises the value to 7 without finishing it.
		if (ScriptShadows.is_player("Kalig") && Script.quest.getQuestState("main1_4A") < 10)
		{
			Script.quest.setQuestFinished("main1_4A", 10);
		}
	}
	public static void Sword619_200()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#3556");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#3557");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#3558");
		}
		ScriptShadows.dialogue_add_question("#111", "Sword619_200_2");
	}
	public static void Sword619_200_2()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3559");
		ScriptShadows.dialogue_add_question("#111", "Start");
		ScriptShadows.add_gold(200U);
		Script.quest.setQuestFinished("heirloom_side1_103", 13);
		ScriptShadows.add_exp(300UL);
		ScriptShadows.remove_item("mainhand12", 1);
		// The 200 route only lifts Kalig's main1_4A to 7 when it is below 7, using the no-message
		// setter. At 6 it becomes 7; at 8 it stays 8.
		if (ScriptShadows.is_player("Kalig") && Script.quest.getQuestState("main1_4A") < 7)
		{
			Script.quest.setQuestStateNoMessage("main1_4A", 7);
		}
	}
	public static void Sword619_0()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#3560");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#3561");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#3562");
		}
		ScriptShadows.dialogue_add_question("#111", "Sword619_0_2");
	}
	public static void Sword619_0_2()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3563");
		ScriptShadows.dialogue_add_question("#111", "Sword619_0_3");
	}
	public static void Sword619_0_3()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3564");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.karma.increaseCharity();
		Script.quest.setQuestHelperState("ch1charity", 2);
		Script.quest.setQuestFinished("heirloom_side1_103", 13);
		ScriptShadows.add_exp(300UL);
		ScriptShadows.remove_item("mainhand12", 1);
		if (ScriptShadows.is_player("Kalig") && Script.quest.getQuestState("main1_4A") < 10)
		{
			Script.quest.setQuestFinished("main1_4A", 10);
		}
	}
	/// <summary>
	/// Tablet topic. All three characters share the rest of the chain; only eria has one extra line
	/// at Tablet620_07.
	/// </summary>
	public static void Tablet620_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#3826");
			ScriptShadows.dialogue_add_question("#111", "Tablet620_02");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#3827");
			ScriptShadows.dialogue_add_question("#111", "Tablet620_02");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#3828");
			ScriptShadows.dialogue_add_question("#111", "Tablet620_02");
		}
	}
	public static void Tablet620_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		// Start offers this topic only when main1_7 is above 1, so when reached from there the
		// else case covers a value of exactly 2.
		if (Script.quest.getQuestState("main1_7") > 2)
		{
			ScriptShadows.dialogue_init("#100040", "#3829");
		}
		else
		{
			ScriptShadows.dialogue_init("#100040", "#3830");
		}
		ScriptShadows.dialogue_add_question("#111", "Tablet620_03");
	}
	public static void Tablet620_03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3831");
		ScriptShadows.dialogue_add_question("#111", "Tablet620_04");
	}
	public static void Tablet620_04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3832");
		ScriptShadows.dialogue_add_question("#111", "Tablet620_05");
	}
	public static void Tablet620_05()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3833");
		ScriptShadows.dialogue_add_question("#111", "Tablet620_06");
	}
	public static void Tablet620_06()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3834");
		ScriptShadows.dialogue_add_question("#111", "Tablet620_07");
	}
	public static void Tablet620_07()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#3835");
			ScriptShadows.dialogue_add_question("#111", "Tablet620_08");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#3836");
			ScriptShadows.dialogue_add_question("#111", "Tablet620_07Evia02");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#3837");
			ScriptShadows.dialogue_add_question("#111", "Tablet620_08");
		}
	}
	public static void Tablet620_07Evia02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#3839");
		ScriptShadows.dialogue_add_question("#111", "Tablet620_08");
	}
	public static void Tablet620_08()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3838");
		ScriptShadows.dialogue_add_question("#111", "Tablet620_09");
	}
	public static void Tablet620_09()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3887");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// Moves quest_tomeofsmithery off 1, which closes this topic, and grants
		// special_oldrustykey.
		Script.quest.setQuestState("quest_tomeofsmithery", 2);
		ScriptShadows.add_item("special_oldrustykey", string.Empty, null, false);
	}
	/// <summary>
	/// Finishing the tablet quest. eria has an extra player-side line at the opening and again at
	/// TabDone621_04.
	/// </summary>
	public static void TabDone621_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#3840");
			ScriptShadows.dialogue_add_question("#111", "TabDone621_02");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#3841");
			ScriptShadows.dialogue_add_question("#111", "TabDone621_01Evia02");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#3843");
			ScriptShadows.dialogue_add_question("#111", "TabDone621_02");
		}
	}
	public static void TabDone621_01Evia02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#3842");
		ScriptShadows.dialogue_add_question("#111", "TabDone621_02");
	}
	public static void TabDone621_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3844");
		ScriptShadows.dialogue_add_question("#111", "TabDone621_03");
	}
	public static void TabDone621_03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3845");
		ScriptShadows.dialogue_add_question("#111", "TabDone621_04");
		// special06 is taken at this step, before the quest is finished in TabDone621_06.
		ScriptShadows.remove_item("special06", 1);
	}
	public static void TabDone621_04()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#3846");
			ScriptShadows.dialogue_add_question("#111", "TabDone621_05");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#3847");
			ScriptShadows.dialogue_add_question("#111", "TabDone621_04Evia02");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#3850");
			ScriptShadows.dialogue_add_question("#111", "TabDone621_05");
		}
	}
	public static void TabDone621_04Evia02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#3848");
		ScriptShadows.dialogue_add_question("#111", "TabDone621_04Evia03");
	}
	public static void TabDone621_04Evia03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#3849");
		ScriptShadows.dialogue_add_question("#111", "TabDone621_05");
	}
	public static void TabDone621_05()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3851");
		ScriptShadows.dialogue_add_question("#111", "TabDone621_06");
	}
	public static void TabDone621_06()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3852");
		// The quest finish, 300 experience and 150 gold happen for every character at this step.
		// eria then hears one more line before Start.
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_add_question("#111", "TabDone621_07");
		}
		else
		{
			ScriptShadows.dialogue_add_question("#111", "Start");
		}
		Script.quest.setQuestFinished("quest_tomeofsmithery", 9);
		ScriptShadows.add_exp(300UL);
		ScriptShadows.add_gold(150U);
	}
	public static void TabDone621_07()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3853");
		ScriptShadows.dialogue_add_question("#111", "Start");
	}
	/// <summary>
	/// Arcanum topic. ArcanumKey622_03 and ArcanumKey622_04 make no follow call of their own.
	/// </summary>
	public static void ArcanumKey622_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#3493");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#3494");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#3495");
		}
		ScriptShadows.dialogue_add_question("#111", "ArcanumKey622_02");
	}
	public static void ArcanumKey622_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#3496");
		ScriptShadows.dialogue_add_question("#111", "ArcanumKey622_03");
	}
	public static void ArcanumKey622_03()
	{
		ScriptShadows.dialogue_init("#100040", "#3497");
		ScriptShadows.dialogue_add_question("#111", "ArcanumKey622_04");
	}
	public static void ArcanumKey622_04()
	{
		ScriptShadows.dialogue_init("#100040", "#3498");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.quest.setQuestHelperState("ch1_arashad_arcanum", 2);
	}
	/// <summary>
	/// Outlands topic. Beyond the per-character opening line, the chain is linear and sets three
	/// separate chapter-two flags along the way.
	/// </summary>
	public static void Outlands32_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4705");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4706");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4707");
		}
		ScriptShadows.dialogue_add_question("#111", "Outlands32_02");
	}
	public static void Outlands32_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4708");
		ScriptShadows.dialogue_add_question("#111", "Outlands32_03");
	}
	public static void Outlands32_03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4709");
		ScriptShadows.dialogue_add_question("#111", "Outlands32_04");
	}
	public static void Outlands32_04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4710");
		ScriptShadows.dialogue_add_question("#111", "Outlands32_05");
		// Sets ch2scorpionking to 2 midway through the chain, which makes the Scorpion35 topic
		// available once ch2scorpionkingknow is 1.
		Script.quest.setQuestHelperState("ch2scorpionking", 2);
	}
	public static void Outlands32_05()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4711");
		ScriptShadows.dialogue_add_question("#111", "Outlands32_06");
	}
	public static void Outlands32_06()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4712");
		ScriptShadows.dialogue_add_question("#111", "Outlands32_07");
		// Lifts ch2lostmerchant only from 1, so a later value such as the 3 written by
		// Merchants37_03 is never pulled back. Sebekans33_05 and Jagged34_08 use the same guard.
		if (Script.quest.getQuestHelperState("ch2lostmerchant") == 1)
		{
			Script.quest.setQuestHelperState("ch2lostmerchant", 2);
		}
	}
	public static void Outlands32_07()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4713");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// ch2sebekanarashad at 2 keeps the Sebekans topic offered, since it is below 3, and
		// ch2outlandsarashad at 2 closes this one.
		Script.quest.setQuestHelperState("ch2sebekanarashad", 2);
		Script.quest.setQuestHelperState("ch2outlandsarashad", 2);
	}
	public static void Sebekans33_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4714");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4715");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4716");
		}
		ScriptShadows.dialogue_add_question("#111", "Sebekans33_02");
	}
	/// <summary>
	/// The follow_actor line varies by character here, even though the follow target does not.
	/// </summary>
	public static void Sebekans33_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100040", "#4717");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100040", "#4718");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100040", "#4719");
		}
		ScriptShadows.dialogue_add_question("#111", "Sebekans33_03");
	}
	public static void Sebekans33_03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4720");
		ScriptShadows.dialogue_add_question("#111", "Sebekans33_04");
	}
	public static void Sebekans33_04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4721");
		ScriptShadows.dialogue_add_question("#111", "Sebekans33_05");
	}
	public static void Sebekans33_05()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4722");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// ch2sebekanarashad at 3 closes the Sebekans topic.
		Script.quest.setQuestHelperState("ch2sebekanarashad", 3);
		if (Script.quest.getQuestHelperState("ch2lostmerchant") == 1)
		{
			Script.quest.setQuestHelperState("ch2lostmerchant", 2);
		}
	}
	/// <summary>
	/// Unlike most topics, this chain has no character branching. It opens with follow_player and
	/// the same first argument for every character.
	/// </summary>
	public static void Jagged34_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4723");
		ScriptShadows.dialogue_add_question("#111", "Jagged34_02");
	}
	public static void Jagged34_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4724");
		ScriptShadows.dialogue_add_question("#111", "Jagged34_03");
	}
	public static void Jagged34_03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4725");
		ScriptShadows.dialogue_add_question("#111", "Jagged34_04");
	}
	public static void Jagged34_04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4726");
		ScriptShadows.dialogue_add_question("#111", "Jagged34_05");
	}
	public static void Jagged34_05()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4727");
		ScriptShadows.dialogue_add_question("#111", "Jagged34_06");
	}
	public static void Jagged34_06()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4728");
		ScriptShadows.dialogue_add_question("#111", "Jagged34_07");
	}
	public static void Jagged34_07()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4729");
		ScriptShadows.dialogue_add_question("#111", "Jagged34_08");
	}
	public static void Jagged34_08()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4730");
		ScriptShadows.dialogue_add_question("#111", "Start");
		if (Script.quest.getQuestHelperState("ch2lostmerchant") == 1)
		{
			Script.quest.setQuestHelperState("ch2lostmerchant", 2);
		}
		Script.quest.setQuestHelperState("ch2jaggedarashad", 2);
	}
	/// <summary>
	/// Scorpion35 topic. Each character has its own route, and only Kalig's includes a three-way
	/// choice.
	/// </summary>
	public static void Scorpion35_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4731");
			ScriptShadows.dialogue_add_question("#111", "Scorpion35_Kalig02");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4732");
			ScriptShadows.dialogue_add_question("#111", "Scorpion35_Evia02");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4733");
			ScriptShadows.dialogue_add_question("#111", "Scorpion35_Jasker02");
		}
		// ch2scorpionkingknow moves to 2 at the first step of every route, which closes this topic
		// at once; the closing steps set it to 2 again.
		Script.quest.setQuestHelperState("ch2scorpionkingknow", 2);
	}
	public static void Scorpion35_Kalig02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		// Reads ch1greed, set by chapter-one greed choices, only to pick this line. Both branches
		// go to the same choice node.
		if (Script.quest.getQuestHelperState("ch1greed") == 2)
		{
			ScriptShadows.dialogue_init("#100040", "#4734");
		}
		else
		{
			ScriptShadows.dialogue_init("#100040", "#4746");
		}
		ScriptShadows.dialogue_add_question("#111", "Scorpion35_KaligChoice");
	}
	public static void Scorpion35_KaligChoice()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4747");
		// Kalig's three options store a payout in ch2scorpionking: 400 with greed, 300, or 200
		// with charity. ScorpionDeath36_Kalig03 later pays gold equal to the stored value.
		ScriptShadows.dialogue_add_question("#4735", "Scorpion35_KaligChoiceA01");
		ScriptShadows.dialogue_add_question("#4736", "Scorpion35_KaligChoiceB01");
		ScriptShadows.dialogue_add_question("#4737", "Scorpion35_KaligChoiceC01");
	}
	public static void Scorpion35_KaligChoiceA01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#4738");
		ScriptShadows.dialogue_add_question("#111", "Scorpion35_KaligChoiceA02");
	}
	public static void Scorpion35_KaligChoiceA02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#4739");
		ScriptShadows.dialogue_add_question("#111", "Scorpion35_KaligChoiceA03");
	}
	public static void Scorpion35_KaligChoiceA03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4740");
		ScriptShadows.dialogue_add_question("#111", "Scorpion35_KaligChoiceA04");
	}
	public static void Scorpion35_KaligChoiceA04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#4741");
		ScriptShadows.dialogue_add_question("#111", "Scorpion35_Kalig03");
		Script.karma.increaseGreed();
		Script.quest.setQuestHelperState("ch2greed", 2);
		Script.quest.setQuestHelperState("ch2scorpionking", 400);
	}
	public static void Scorpion35_KaligChoiceB01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#4742");
		ScriptShadows.dialogue_add_question("#111", "Scorpion35_KaligChoiceB02");
	}
	public static void Scorpion35_KaligChoiceB02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4743");
		ScriptShadows.dialogue_add_question("#111", "Scorpion35_KaligChoiceB03");
	}
	public static void Scorpion35_KaligChoiceB03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#4744");
		ScriptShadows.dialogue_add_question("#111", "Scorpion35_Kalig03");
		Script.quest.setQuestHelperState("ch2scorpionking", 300);
	}
	public static void Scorpion35_KaligChoiceC01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#4745");
		ScriptShadows.dialogue_add_question("#111", "Scorpion35_Kalig03");
		Script.karma.increaseCharity();
		Script.quest.setQuestHelperState("ch2charity", 2);
		Script.quest.setQuestHelperState("ch2scorpionking", 200);
	}
	public static void Scorpion35_Kalig03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#4748");
		ScriptShadows.dialogue_add_question("#111", "Scorpion35_Kalig04");
	}
	public static void Scorpion35_Kalig04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4749");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// ch2scorpionkingdead at 2 moves the side quest to 3, and anything else moves it to 2. The
		// eria and archer closing steps use the same branch.
		if (Script.quest.getQuestHelperState("ch2scorpionkingdead") == 2)
		{
			Script.quest.setQuestState("scorpionking_side_2_101", 3);
		}
		else
		{
			Script.quest.setQuestState("scorpionking_side_2_101", 2);
		}
		Script.quest.setQuestHelperState("ch2scorpionkingknow", 2);
	}
	public static void Scorpion35_Evia02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4751");
		ScriptShadows.dialogue_add_question("#111", "Scorpion35_Evia04");
	}
	public static void Scorpion35_Evia04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4752");
		ScriptShadows.dialogue_add_question("#111", "Scorpion35_Evia05");
	}
	public static void Scorpion35_Evia05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4753");
		ScriptShadows.dialogue_add_question("#111", "Start");
		if (Script.quest.getQuestHelperState("ch2scorpionkingdead") == 2)
		{
			Script.quest.setQuestState("scorpionking_side_2_101", 3);
		}
		else
		{
			Script.quest.setQuestState("scorpionking_side_2_101", 2);
		}
		// eria and the archer store 250, a value ScorpionDeath36_Kalig03 never tests. Their
		// payouts come from their own choices in the ScorpionDeath36 chain.
		Script.quest.setQuestHelperState("ch2scorpionking", 250);
		Script.quest.setQuestHelperState("ch2scorpionkingknow", 2);
	}
	public static void Scorpion35_Jasker02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		// For the archer, ch1greed at 2 adds one player-side line before the closing step;
		// otherwise the closing step follows directly.
		if (Script.quest.getQuestHelperState("ch1greed") == 2)
		{
			ScriptShadows.dialogue_init("#100040", "#4755");
			ScriptShadows.dialogue_add_question("#111", "Scorpion35_Jasker04");
		}
		else
		{
			ScriptShadows.dialogue_init("#100040", "#4756");
			ScriptShadows.dialogue_add_question("#111", "Scorpion35_Jasker05");
		}
	}
	public static void Scorpion35_Jasker04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4757");
		ScriptShadows.dialogue_add_question("#111", "Scorpion35_Jasker05");
	}
	public static void Scorpion35_Jasker05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4758");
		ScriptShadows.dialogue_add_question("#111", "Start");
		if (Script.quest.getQuestHelperState("ch2scorpionkingdead") == 2)
		{
			Script.quest.setQuestState("scorpionking_side_2_101", 3);
		}
		else
		{
			Script.quest.setQuestState("scorpionking_side_2_101", 2);
		}
		Script.quest.setQuestHelperState("ch2scorpionking", 250);
		Script.quest.setQuestHelperState("ch2scorpionkingknow", 2);
	}
	/// <summary>
	/// ScorpionDeath36 topic. Kalig's payout is fixed by the earlier choice, while eria and the
	/// archer choose here.
	/// </summary>
	public static void ScorpionDeath36_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4750");
			ScriptShadows.dialogue_add_question("#111", "ScorpionDeath36_Kalig02");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4754");
			ScriptShadows.dialogue_add_question("#111", "ScorpionDeath36_Evia02");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4759");
			ScriptShadows.dialogue_add_question("#111", "ScorpionDeath36_Jasker02");
		}
	}
	public static void ScorpionDeath36_Kalig02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4760");
		ScriptShadows.dialogue_add_question("#111", "ScorpionDeath36_Kalig03");
	}
	public static void ScorpionDeath36_Kalig03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#4761");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// Pays exactly the value stored by Kalig's choice: 200, 300 or 400 gold. Any other value,
		// such as 250, pays nothing here. The finish at 4, the 1000 experience and
		// ch2scorpionkingdead at 3 apply in every case, and together they close the
		// ScorpionDeath36 topic.
		if (Script.quest.getQuestHelperState("ch2scorpionking") == 200)
		{
			ScriptShadows.add_gold(200U);
		}
		if (Script.quest.getQuestHelperState("ch2scorpionking") == 300)
		{
			ScriptShadows.add_gold(300U);
		}
		if (Script.quest.getQuestHelperState("ch2scorpionking") == 400)
		{
			ScriptShadows.add_gold(400U);
		}
		Script.quest.setQuestHelperState("ch2scorpionkingdead", 3);
		Script.quest.setQuestFinished("scorpionking_side_2_101", 4);
		ScriptShadows.add_exp(1000UL);
	}
	public static void ScorpionDeath36_Evia02()
	{
		// When queen_side1_1023 is 6, the value a Queen616 ending writes when aphoticqueenalive is
		// 2, eria takes a three-step route to the choice. Otherwise this step shows a follow_actor
		// line and one more player step leads to the same choice.
		if (Script.quest.getQuestState("queen_side1_1023") == 6)
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100001", "#4762");
			ScriptShadows.dialogue_add_question("#111", "ScorpionDeath36_Evia03");
		}
		else
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4763");
			ScriptShadows.dialogue_add_question("#111", "ScorpionDeath36_Evia05");
		}
	}
	public static void ScorpionDeath36_Evia03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4764");
		ScriptShadows.dialogue_add_question("#111", "ScorpionDeath36_Evia04");
	}
	public static void ScorpionDeath36_Evia04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4765");
		ScriptShadows.dialogue_add_question("#111", "ScorpionDeath36_Choice");
	}
	public static void ScorpionDeath36_Evia05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4766");
		ScriptShadows.dialogue_add_question("#111", "ScorpionDeath36_Choice");
	}
	public static void ScorpionDeath36_Choice()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4767");
		// eria's options pay 750 gold with greed, 250 gold, or charity with no gold. Each ending
		// finishes the side quest at 4 with 1000 experience.
		ScriptShadows.dialogue_add_question("#4768", "ScorpionDeath36_ChoiceA01");
		ScriptShadows.dialogue_add_question("#4769", "ScorpionDeath36_ChoiceB01");
		ScriptShadows.dialogue_add_question("#4770", "ScorpionDeath36_ChoiceC01");
	}
	public static void ScorpionDeath36_ChoiceA01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4771");
		ScriptShadows.dialogue_add_question("#111", "ScorpionDeath36_ChoiceA02");
	}
	public static void ScorpionDeath36_ChoiceA02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4772");
		ScriptShadows.dialogue_add_question("#111", "ScorpionDeath36_ChoiceA03");
	}
	public static void ScorpionDeath36_ChoiceA03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4773");
		ScriptShadows.dialogue_add_question("#111", "Start");
		ScriptShadows.add_gold(750U);
		Script.karma.increaseGreed();
		Script.quest.setQuestHelperState("ch2greed", 2);
		Script.quest.setQuestHelperState("ch2scorpionkingdead", 3);
		Script.quest.setQuestFinished("scorpionking_side_2_101", 4);
		ScriptShadows.add_exp(1000UL);
	}
	public static void ScorpionDeath36_ChoiceB01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4774");
		ScriptShadows.dialogue_add_question("#111", "Start");
		ScriptShadows.add_gold(250U);
		Script.quest.setQuestHelperState("ch2scorpionkingdead", 3);
		Script.quest.setQuestFinished("scorpionking_side_2_101", 4);
		ScriptShadows.add_exp(1000UL);
	}
	public static void ScorpionDeath36_ChoiceC01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4775");
		ScriptShadows.dialogue_add_question("#111", "ScorpionDeath36_ChoiceC02");
	}
	public static void ScorpionDeath36_ChoiceC02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4776");
		ScriptShadows.dialogue_add_question("#111", "ScorpionDeath36_ChoiceC03");
	}
	public static void ScorpionDeath36_ChoiceC03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4777");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.karma.increaseCharity();
		Script.quest.setQuestHelperState("ch2charity", 2);
		Script.quest.setQuestHelperState("ch2scorpionkingdead", 3);
		Script.quest.setQuestFinished("scorpionking_side_2_101", 4);
		ScriptShadows.add_exp(1000UL);
	}
	public static void ScorpionDeath36_Jasker02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4779");
		// The archer's version of the same three-way choice pays 500 gold with greed, 250 gold, or
		// charity with no gold.
		ScriptShadows.dialogue_add_question("#4780", "ScorpionDeath36_ChoiceJA01");
		ScriptShadows.dialogue_add_question("#4781", "ScorpionDeath36_ChoiceJB01");
		ScriptShadows.dialogue_add_question("#4782", "ScorpionDeath36_ChoiceJC01");
	}
	public static void ScorpionDeath36_ChoiceJA01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4783");
		ScriptShadows.dialogue_add_question("#111", "ScorpionDeath36_ChoiceJA02");
	}
	public static void ScorpionDeath36_ChoiceJA02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4784");
		ScriptShadows.dialogue_add_question("#111", "ScorpionDeath36_ChoiceJA03");
	}
	public static void ScorpionDeath36_ChoiceJA03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4785");
		ScriptShadows.dialogue_add_question("#111", "ScorpionDeath36_ChoiceJA04");
	}
	public static void ScorpionDeath36_ChoiceJA04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4786");
		ScriptShadows.dialogue_add_question("#111", "Start");
		ScriptShadows.add_gold(500U);
		Script.karma.increaseGreed();
		Script.quest.setQuestHelperState("ch2greed", 2);
		Script.quest.setQuestHelperState("ch2scorpionkingdead", 3);
		Script.quest.setQuestFinished("scorpionking_side_2_101", 4);
		ScriptShadows.add_exp(1000UL);
	}
	public static void ScorpionDeath36_ChoiceJB01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4787");
		ScriptShadows.dialogue_add_question("#111", "Start");
		ScriptShadows.add_gold(250U);
		Script.quest.setQuestHelperState("ch2scorpionkingdead", 3);
		Script.quest.setQuestFinished("scorpionking_side_2_101", 4);
		ScriptShadows.add_exp(1000UL);
	}
	public static void ScorpionDeath36_ChoiceJC01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4788");
		ScriptShadows.dialogue_add_question("#111", "ScorpionDeath36_ChoiceJC02");
	}
	public static void ScorpionDeath36_ChoiceJC02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4789");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.karma.increaseCharity();
		Script.quest.setQuestHelperState("ch2charity", 2);
		Script.quest.setQuestHelperState("ch2scorpionkingdead", 3);
		Script.quest.setQuestFinished("scorpionking_side_2_101", 4);
		ScriptShadows.add_exp(1000UL);
	}
	/// <summary>
	/// Merchants topic. The character routes differ in length and all meet at Merchants37_03, where
	/// the merchants quest state is recomputed.
	/// </summary>
	public static void Merchants37_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4778");
			ScriptShadows.dialogue_add_question("#111", "Merchants37_02Kalig");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4790");
			ScriptShadows.dialogue_add_question("#111", "Merchants37_02Evia");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4791");
			ScriptShadows.dialogue_add_question("#111", "Merchants37_02Jasker");
		}
	}
	public static void Merchants37_02Kalig()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4792");
		ScriptShadows.dialogue_add_question("#111", "Merchants37_02Kalig02");
	}
	public static void Merchants37_02Kalig02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#4793");
		ScriptShadows.dialogue_add_question("#111", "Merchants37_02Kalig03");
	}
	public static void Merchants37_02Kalig03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4794");
		ScriptShadows.dialogue_add_question("#111", "Merchants37_02Kalig04");
	}
	public static void Merchants37_02Kalig04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#4795");
		ScriptShadows.dialogue_add_question("#111", "Merchants37_03");
	}
	public static void Merchants37_02Evia()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4796");
		ScriptShadows.dialogue_add_question("#111", "Merchants37_02Evia02");
	}
	public static void Merchants37_02Evia02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4797");
		ScriptShadows.dialogue_add_question("#111", "Merchants37_02Evia03");
	}
	public static void Merchants37_02Evia03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4798");
		ScriptShadows.dialogue_add_question("#111", "Merchants37_03");
	}
	public static void Merchants37_02Jasker()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4799");
		ScriptShadows.dialogue_add_question("#111", "Merchants37_02Jasker02");
	}
	public static void Merchants37_02Jasker02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4800");
		ScriptShadows.dialogue_add_question("#111", "Merchants37_03");
	}
	public static void Merchants37_03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4801");
		ScriptShadows.dialogue_add_question("#111", "Merchants37_04");
		// The merchants_side2_102 state is recomputed only while it is below 10. The tests run in
		// order. parchment01_check or ch2ibnardone at 2, together with cargo_side2_104 at 7, gives
		// 9. Otherwise cargo at 7 or ch2saleen at 2 gives 7. Otherwise parchment01_check at 2
		// gives 3. Otherwise the state becomes 2. For example, parchment 2, cargo 3 and ch2saleen
		// 1 fall through the first two tests and give 3.
		if (Script.quest.getQuestState("merchants_side2_102") < 10)
		{
			if ((Script.quest.getQuestHelperState("parchment01_check") == 2 || Script.quest.getQuestHelperState("ch2ibnardone") == 2) && Script.quest.getQuestState("cargo_side2_104") == 7)
			{
				Script.quest.setQuestState("merchants_side2_102", 9);
			}
			else if (Script.quest.getQuestState("cargo_side2_104") == 7 || Script.quest.getQuestHelperState("ch2saleen") == 2)
			{
				Script.quest.setQuestState("merchants_side2_102", 7);
			}
			else if (Script.quest.getQuestHelperState("ch2saleen") != 2 && Script.quest.getQuestHelperState("parchment01_check") == 2)
			{
				Script.quest.setQuestState("merchants_side2_102", 3);
			}
			else
			{
				Script.quest.setQuestState("merchants_side2_102", 2);
			}
		}
		// ch2lostmerchant at 3 closes the Merchants37 topic. The three steps that write 2 only do
		// so from 1, so it is never reset.
		Script.quest.setQuestHelperState("ch2lostmerchant", 3);
	}
	public static void Merchants37_04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4802");
		ScriptShadows.dialogue_add_question("#111", "Start");
	}
	/// <summary>
	/// Ibnar topic. It has two per-character player lines, then follow_actor steps that take the
	/// parchment and settle the merchants quest.
	/// </summary>
	public static void Ibnar38_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4803");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4804");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4805");
		}
		ScriptShadows.dialogue_add_question("#111", "Ibnar38_02");
	}
	public static void Ibnar38_02()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4806");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4807");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4808");
		}
		ScriptShadows.dialogue_add_question("#111", "Ibnar38_03");
	}
	public static void Ibnar38_03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4809");
		ScriptShadows.dialogue_add_question("#111", "Ibnar38_04");
		// special_parchment01 is taken here, at the first follow_actor step of the chain.
		ScriptShadows.remove_item("special_parchment01", 1);
	}
	public static void Ibnar38_04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4810");
		ScriptShadows.dialogue_add_question("#111", "Ibnar38_05");
	}
	public static void Ibnar38_05()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4811");
		ScriptShadows.dialogue_add_question("#111", "Start");
		ScriptShadows.add_gold(100U);
		ScriptShadows.add_exp(1000UL);
		// ch2ibnardone at 2 is what the SaleenDone312 endings check before finishing the merchants
		// quest, and parchment01_check at 3 closes this topic.
		Script.quest.setQuestHelperState("ch2ibnardone", 2);
		Script.quest.setQuestHelperState("parchment01_check", 3);
		// If the Saleen part is already done, the merchants quest is finished at 10. Otherwise, a
		// state below 9 becomes 5 when ch2saleen is 2 and 4 when not. At exactly 9, with Saleen
		// found but not done, it becomes 5 while cargo_side2_104 is between 2 and 6, and 8
		// otherwise. Other values of 9 or more are left unchanged. For example, state 9,
		// foundsaleen 2, saleendone 1 and cargo 7 give 8.
		if (Script.quest.getQuestHelperState("ch2saleendonecheck") == 2)
		{
			Script.quest.setQuestFinished("merchants_side2_102", 10);
		}
		else
		{
			if (Script.quest.getQuestState("merchants_side2_102") < 9)
			{
				if (Script.quest.getQuestHelperState("ch2saleen") == 2)
				{
					Script.quest.setQuestState("merchants_side2_102", 5);
				}
				else
				{
					Script.quest.setQuestState("merchants_side2_102", 4);
				}
			}
			else
			{
				if (Script.quest.getQuestState("merchants_side2_102") == 9 && Script.quest.getQuestHelperState("ch2foundsaleen") == 2 && Script.quest.getQuestHelperState("ch2saleendone") != 2)
				{
					if (Script.quest.getQuestState("cargo_side2_104") > 1 && Script.quest.getQuestState("cargo_side2_104") < 7)
					{
						Script.quest.setQuestState("merchants_side2_102", 5);
					}
					else
					{
						Script.quest.setQuestState("merchants_side2_102", 8);
					}
				}
			}
		}
	}
	/// <summary>
	/// Saleen topic. The archer skips Saleen39_02, which only has lines for Kalig and eria.
	/// </summary>
	public static void Saleen39_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4812");
			ScriptShadows.dialogue_add_question("#111", "Saleen39_02");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4813");
			ScriptShadows.dialogue_add_question("#111", "Saleen39_02");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4814");
			ScriptShadows.dialogue_add_question("#111", "Saleen39_03");
		}
	}
	public static void Saleen39_02()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4815");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4816");
		}
		ScriptShadows.dialogue_add_question("#111", "Saleen39_03");
	}
	public static void Saleen39_03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4817");
		ScriptShadows.dialogue_add_question("#111", "Saleen39_Choice");
		// ch2foundsaleen at 2 closes the Saleen39 topic before the choice appears. It later
		// selects the choice branch in SaleenDone312.
		Script.quest.setQuestHelperState("ch2foundsaleen", 2);
	}
	public static void Saleen39_Choice()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4818");
		ScriptShadows.dialogue_add_question("#4819", "Saleen39_ChoiceA01");
		ScriptShadows.dialogue_add_question("#4820", "Saleen39_ChoiceB01");
	}
	public static void Saleen39_ChoiceA01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4821");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4822");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4823");
		}
		ScriptShadows.dialogue_add_question("#111", "Saleen39_ChoiceA02");
	}
	public static void Saleen39_ChoiceA02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4824");
		ScriptShadows.dialogue_add_question("#111", "Saleen39_ChoiceA03");
	}
	public static void Saleen39_ChoiceA03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4825");
		ScriptShadows.dialogue_add_question("#111", "Start");
		ScriptShadows.add_gold(100U);
		Script.karma.increaseGreed();
		// ch2greed is lifted only from 1 here, whereas the other greed steps set it to 2 directly.
		if (Script.quest.getQuestHelperState("ch2greed") == 1)
		{
			Script.quest.setQuestHelperState("ch2greed", 2);
		}
		Script.quest.setQuestHelperState("ch2saleen100", 2);
		// Both choices apply the same adjustment. A merchants state of 9 drops to 5 while
		// cargo_side2_104 is between 2 and 6, and to 8 otherwise; any other state is left
		// unchanged.
		if (Script.quest.getQuestState("merchants_side2_102") == 9)
		{
			if (Script.quest.getQuestState("cargo_side2_104") > 1 && Script.quest.getQuestState("cargo_side2_104") < 7)
			{
				Script.quest.setQuestState("merchants_side2_102", 5);
			}
			else
			{
				Script.quest.setQuestState("merchants_side2_102", 8);
			}
		}
	}
	public static void Saleen39_ChoiceB01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4826");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4827");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4828");
		}
		if (Script.quest.getQuestState("merchants_side2_102") == 9)
		{
			if (Script.quest.getQuestState("cargo_side2_104") > 1 && Script.quest.getQuestState("cargo_side2_104") < 7)
			{
				Script.quest.setQuestState("merchants_side2_102", 5);
			}
			else
			{
				Script.quest.setQuestState("merchants_side2_102", 8);
			}
		}
		ScriptShadows.dialogue_add_question("#111", "Start");
	}
	/// <summary>
	/// SaleenDone topic. The opening line depends on both the character and whether Saleen was
	/// found; the later payout depends on the same flag.
	/// </summary>
	public static void SaleenDone312_01()
	{
		ScriptShadows.follow_player();
		if (Script.quest.getQuestHelperState("ch2foundsaleen") == 2)
		{
			if (ScriptShadows.is_player("Kalig"))
			{
				ScriptShadows.dialogue_init("#100027", "#4829");
			}
			if (ScriptShadows.is_player("eria"))
			{
				ScriptShadows.dialogue_init("#100001", "#4830");
			}
			if (ScriptShadows.is_player("archer"))
			{
				ScriptShadows.dialogue_init("#100022", "#4831");
			}
		}
		else
		{
			if (ScriptShadows.is_player("Kalig"))
			{
				ScriptShadows.dialogue_init("#100027", "#4832");
			}
			if (ScriptShadows.is_player("eria"))
			{
				ScriptShadows.dialogue_init("#100001", "#4833");
			}
			if (ScriptShadows.is_player("archer"))
			{
				ScriptShadows.dialogue_init("#100022", "#4834");
			}
		}
		ScriptShadows.dialogue_add_question("#111", "SaleenDone312_02");
	}
	public static void SaleenDone312_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4835");
		ScriptShadows.dialogue_add_question("#111", "SaleenDone312_03");
	}
	public static void SaleenDone312_03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4836");
		ScriptShadows.dialogue_add_question("#111", "SaleenDone312_04");
	}
	public static void SaleenDone312_04()
	{
		// Having found Saleen (ch2foundsaleen at 2) leads to a two-way choice. Otherwise the chain
		// ends here with 500 gold and 1000 experience.
		if (Script.quest.getQuestHelperState("ch2foundsaleen") == 2)
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4837");
			ScriptShadows.dialogue_add_question("#4839", "SaleenDone312_A01");
			ScriptShadows.dialogue_add_question("#4840", "SaleenDone312_B01");
		}
		else
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4838");
			ScriptShadows.dialogue_add_question("#111", "Start");
			ScriptShadows.add_gold(500U);
			ScriptShadows.add_exp(1000UL);
			Script.quest.setQuestHelperState("ch2saleendone", 2);
			Script.quest.setQuestHelperState("ch2saleendonecheck", 2);
			// Every SaleenDone312 ending sets ch2saleendone and ch2saleendonecheck to 2. It then
			// finishes the merchants quest at 10 if Ibnar38_05 has set ch2ibnardone; otherwise it
			// sets the state to 6 when below 9 and leaves 9 alone. Ibnar38_05 makes the reverse
			// check, so whichever of the two chains runs second finishes the quest.
			if (Script.quest.getQuestHelperState("ch2ibnardone") == 2)
			{
				Script.quest.setQuestFinished("merchants_side2_102", 10);
			}
			else
			{
				if (Script.quest.getQuestState("merchants_side2_102") < 9)
				{
					Script.quest.setQuestState("merchants_side2_102", 6);
				}
			}
		}
	}
	public static void SaleenDone312_A01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4841");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4842");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4843");
		}
		ScriptShadows.dialogue_add_question("#111", "SaleenDone312_A02");
	}
	public static void SaleenDone312_A02()
	{
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4844");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4845");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100022", "#4846");
		}
		ScriptShadows.dialogue_add_question("#111", "SaleenDone312_A03");
	}
	public static void SaleenDone312_A03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100040", "#4847");
		}
		if (ScriptShadows.is_player("eria"))
		{
			// eria's line depends on either the chapter-one or the chapter-two charity flag, and
			// both arms pick the same key.
			if (Script.quest.getQuestHelperState("ch1charity") == 2)
			{
				ScriptShadows.dialogue_init("#100040", "#4848");
			}
			else if (Script.quest.getQuestHelperState("ch2charity") == 2)
			{
				ScriptShadows.dialogue_init("#100040", "#4848");
			}
			else
			{
				ScriptShadows.dialogue_init("#100040", "#4858");
			}
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100040", "#4849");
		}
		ScriptShadows.dialogue_add_question("#111", "SaleenDone312_A04");
	}
	public static void SaleenDone312_A04()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4850");
		}
		if (ScriptShadows.is_player("eria"))
		{
			if (Script.quest.getQuestHelperState("ch1charity") == 2)
			{
				ScriptShadows.dialogue_init("#100040", "#4851");
			}
			else if (Script.quest.getQuestHelperState("ch2charity") == 2)
			{
				ScriptShadows.dialogue_init("#100040", "#4851");
			}
			else
			{
				ScriptShadows.dialogue_init("#100040", "#4859");
			}
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4852");
		}
		ScriptShadows.dialogue_add_question("#111", "SaleenDone312_A05");
	}
	public static void SaleenDone312_A05()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4853");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// Choice A pays 500 gold and records greed before the shared completion logic.
		ScriptShadows.add_gold(500U);
		Script.quest.setQuestHelperState("ch2greed", 2);
		Script.karma.increaseGreed();
		ScriptShadows.add_exp(1000UL);
		Script.quest.setQuestHelperState("ch2saleendone", 2);
		Script.quest.setQuestHelperState("ch2saleendonecheck", 2);
		if (Script.quest.getQuestHelperState("ch2ibnardone") == 2)
		{
			Script.quest.setQuestFinished("merchants_side2_102", 10);
		}
		else
		{
			if (Script.quest.getQuestState("merchants_side2_102") < 9)
			{
				Script.quest.setQuestState("merchants_side2_102", 6);
			}
		}
	}
	public static void SaleenDone312_B01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4854");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4855");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4856");
		}
		ScriptShadows.dialogue_add_question("#111", "SaleenDone312_B02");
	}
	public static void SaleenDone312_B02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4857");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// Choice B pays 400 gold and increases charity before the same completion logic.
		ScriptShadows.add_gold(400U);
		Script.karma.increaseCharity();
		ScriptShadows.add_exp(1000UL);
		Script.quest.setQuestHelperState("ch2saleendone", 2);
		Script.quest.setQuestHelperState("ch2saleendonecheck", 2);
		if (Script.quest.getQuestHelperState("ch2ibnardone") == 2)
		{
			Script.quest.setQuestFinished("merchants_side2_102", 10);
		}
		else
		{
			if (Script.quest.getQuestState("merchants_side2_102") < 9)
			{
				Script.quest.setQuestState("merchants_side2_102", 6);
			}
		}
	}
	/// <summary>
	/// Warn topic. Kalig and eria have an extra player step in Warn316_02, which the archer skips.
	/// </summary>
	public static void Warn316_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4860");
			ScriptShadows.dialogue_add_question("#111", "Warn316_02");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4861");
			ScriptShadows.dialogue_add_question("#111", "Warn316_02");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4862");
			ScriptShadows.dialogue_add_question("#111", "Warn316_03");
		}
	}
	public static void Warn316_02()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4863");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4864");
		}
		ScriptShadows.dialogue_add_question("#111", "Warn316_03");
	}
	public static void Warn316_03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4865");
		ScriptShadows.dialogue_add_question("#111", "Warn316_04");
	}
	public static void Warn316_04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4866");
		ScriptShadows.dialogue_add_question("#111", "Warn316_05");
	}
	public static void Warn316_05()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4867");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4868");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4869");
		}
		ScriptShadows.dialogue_add_question("#111", "Warn316_06");
	}
	public static void Warn316_06()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4870");
		// Each of the three options records one flag at 2: ch2warn, ch2lie or ch2omission.
		// Escape321_01 later reads ch2lie and ch2omission for eria and the archer. All three
		// options rejoin at Warn316_07, option A after four more steps.
		ScriptShadows.dialogue_add_question("#4871", "Warn316_A01");
		ScriptShadows.dialogue_add_question("#4872", "Warn316_B01");
		ScriptShadows.dialogue_add_question("#4873", "Warn316_C01");
	}
	public static void Warn316_A01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4874");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4875");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4876");
		}
		ScriptShadows.dialogue_add_question("#111", "Warn316_A02");
	}
	public static void Warn316_A02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		// Here, for every character, either charity flag selects one line and the absence of both
		// selects another.
		if (Script.quest.getQuestHelperState("ch1charity") == 2)
		{
			ScriptShadows.dialogue_init("#100040", "#4877");
		}
		else if (Script.quest.getQuestHelperState("ch2charity") == 2)
		{
			ScriptShadows.dialogue_init("#100040", "#4877");
		}
		else
		{
			ScriptShadows.dialogue_init("#100040", "#4878");
		}
		ScriptShadows.dialogue_add_question("#111", "Warn316_A03");
	}
	public static void Warn316_A03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4879");
		ScriptShadows.dialogue_add_question("#111", "Warn316_A04");
	}
	public static void Warn316_A04()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4880");
		ScriptShadows.dialogue_add_question("#111", "Warn316_A05");
	}
	public static void Warn316_A05()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4881");
		ScriptShadows.dialogue_add_question("#111", "Warn316_07");
		Script.quest.setQuestHelperState("ch2warn", 2);
	}
	public static void Warn316_B01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4882");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4883");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4884");
		}
		ScriptShadows.dialogue_add_question("#111", "Warn316_07");
		Script.quest.setQuestHelperState("ch2lie", 2);
	}
	public static void Warn316_C01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4885");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4886");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4887");
		}
		ScriptShadows.dialogue_add_question("#111", "Warn316_07");
		Script.quest.setQuestHelperState("ch2omission", 2);
	}
	public static void Warn316_07()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4888");
		ScriptShadows.dialogue_add_question("#111", "Warn316_08");
	}
	public static void Warn316_08()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4889");
		ScriptShadows.dialogue_add_question("#111", "Warn316_09");
	}
	public static void Warn316_09()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4890");
		ScriptShadows.dialogue_add_question("#111", "Warn316_10");
	}
	public static void Warn316_10()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4891");
		ScriptShadows.dialogue_add_question("#111", "Warn316_11");
	}
	public static void Warn316_11()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4892");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// Ends the warning with main2_4 at 3 and ch2escape at 2. That closes the Warn316 topic and
		// opens Escape321 while ch2bonekey is 1.
		Script.quest.setQuestState("main2_4", 3);
		Script.quest.setQuestHelperState("ch2escape", 2);
	}
	/// <summary>
	/// Escape topic. Each character can get one extra line depending on earlier outcomes before the
	/// shared Escape321_02.
	/// </summary>
	public static void Escape321_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4893");
			// Kalig gets the extra line only if the queen quest is finished at 7 and either the
			// scorpion quest is finished at 4 or the merchants quest is at 6. Every other case
			// goes straight to Escape321_02. For example, queen 7, scorpion 2 and merchants 6 take
			// the extra line.
			if (Script.quest.getQuestState("queen_side1_1023") == 7)
			{
				if (Script.quest.getQuestState("scorpionking_side_2_101") == 4)
				{
					ScriptShadows.dialogue_add_question("#111", "Escape321_KaligA");
				}
				else
				{
					if (Script.quest.getQuestState("merchants_side2_102") == 6)
					{
						ScriptShadows.dialogue_add_question("#111", "Escape321_KaligA");
					}
					else
					{
						ScriptShadows.dialogue_add_question("#111", "Escape321_02");
					}
				}
			}
			else
			{
				ScriptShadows.dialogue_add_question("#111", "Escape321_02");
			}
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4894");
			// For eria, and for the archer below, either ch2lie or ch2omission at 2 from Warn316
			// adds one extra line before Escape321_02.
			if (Script.quest.getQuestHelperState("ch2lie") == 2)
			{
				ScriptShadows.dialogue_add_question("#111", "Escape321_EviaA");
			}
			else
			{
				if (Script.quest.getQuestHelperState("ch2omission") == 2)
				{
					ScriptShadows.dialogue_add_question("#111", "Escape321_EviaA");
				}
				else
				{
					ScriptShadows.dialogue_add_question("#111", "Escape321_02");
				}
			}
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4895");
			if (Script.quest.getQuestHelperState("ch2lie") == 2)
			{
				ScriptShadows.dialogue_add_question("#111", "Escape321_JaskerA");
			}
			else
			{
				if (Script.quest.getQuestHelperState("ch2omission") == 2)
				{
					ScriptShadows.dialogue_add_question("#111", "Escape321_JaskerA");
				}
				else
				{
					ScriptShadows.dialogue_add_question("#111", "Escape321_02");
				}
			}
		}
	}
	public static void Escape321_KaligA()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#4896");
		ScriptShadows.dialogue_add_question("#111", "Escape321_02");
	}
	public static void Escape321_EviaA()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4897");
		ScriptShadows.dialogue_add_question("#111", "Escape321_02");
	}
	public static void Escape321_JaskerA()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4898");
		ScriptShadows.dialogue_add_question("#111", "Escape321_02");
	}
	public static void Escape321_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100040", "#4899");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100040", "#4918");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100040", "#4919");
		}
		ScriptShadows.dialogue_add_question("#111", "Escape321_03");
	}
	/// <summary>
	/// From here the routes split by character. Kalig goes through Escape321_04 and Escape321_05,
	/// eria through Escape321_04 only, and the archer skips to Escape321_06. Escape321_04 therefore
	/// has no archer case.
	/// </summary>
	public static void Escape321_03()
	{
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100027", "#4920");
			ScriptShadows.dialogue_add_question("#111", "Escape321_04");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4921");
			ScriptShadows.dialogue_add_question("#111", "Escape321_04");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100022", "#4922");
			ScriptShadows.dialogue_add_question("#111", "Escape321_06");
		}
	}
	public static void Escape321_04()
	{
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4923");
			ScriptShadows.dialogue_add_question("#111", "Escape321_05");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4924");
			ScriptShadows.dialogue_add_question("#111", "Escape321_06");
		}
	}
	public static void Escape321_05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#4925");
		ScriptShadows.dialogue_add_question("#111", "Escape321_06");
	}
	public static void Escape321_06()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4926");
		ScriptShadows.dialogue_add_question("#111", "Escape321_07");
		// ch2bonekey at 2 closes the Escape321 topic. key07 is granted at this step, before the
		// chain's last node.
		Script.quest.setQuestHelperState("ch2bonekey", 2);
		ScriptShadows.add_item("key07", string.Empty, null, false);
	}
	public static void Escape321_07()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4927");
		ScriptShadows.dialogue_add_question("#111", "Start");
		// Finishes main2_4 at 4 and starts main2_5 at 2, marked active. main2_15 moves to 3 only
		// if it is already above 1; a value of 1 or below is left unchanged.
		Script.quest.setQuestFinished("main2_4", 4);
		Script.quest.setQuestState("main2_5", 2);
		Script.quest.setQuestActive("main2_5", true);
		if (Script.quest.getQuestState("main2_15") > 1)
		{
			Script.quest.setQuestState("main2_15", 3);
		}
	}
	/// <summary>
	/// Secret322 topic. Every step branches on the player character, and each character's route has
	/// its own length: eria ends at Secret322_11, Kalig at Secret322_12 and the archer at
	/// Secret322_15. Every route ends by setting ch2arashadgate to 2 and offering
	/// Secret322_CSStart.
	/// </summary>
	public static void Secret322_01()
	{
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100027", "#4928");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100001", "#4929");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100022", "#4933");
		}
		ScriptShadows.dialogue_add_question("#111", "Secret322_02");
		// main2_5 is finished at 7 as soon as this topic is opened, at its first step.
		Script.quest.setQuestFinished("main2_5", 7);
	}
	public static void Secret322_02()
	{
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100027", "#4934");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100001", "#4943");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100022", "#4944");
		}
		ScriptShadows.dialogue_add_question("#111", "Secret322_03");
	}
	public static void Secret322_03()
	{
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100027", "#4945");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100001", "#4946");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4947");
		}
		ScriptShadows.dialogue_add_question("#111", "Secret322_04");
	}
	public static void Secret322_04()
	{
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4948");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4949");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100022", "#4950");
		}
		ScriptShadows.dialogue_add_question("#111", "Secret322_05");
	}
	public static void Secret322_05()
	{
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100027", "#4951");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100001", "#4952");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4953");
		}
		ScriptShadows.dialogue_add_question("#111", "Secret322_06");
	}
	public static void Secret322_06()
	{
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4954");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.follow_player();
			// eria's lines in this chain branch on the chapter-one and then the chapter-two
			// charity flag, and either one gives the same outcome.
			if (Script.quest.getQuestHelperState("ch1charity") == 2)
			{
				ScriptShadows.dialogue_init("#100040", "#4955");
			}
			else if (Script.quest.getQuestHelperState("ch2charity") == 2)
			{
				ScriptShadows.dialogue_init("#100040", "#4955");
			}
			else
			{
				ScriptShadows.dialogue_init("#100040", "#4956");
			}
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100022", "#4957");
		}
		ScriptShadows.dialogue_add_question("#111", "Secret322_07");
	}
	public static void Secret322_07()
	{
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100027", "#4958");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.follow_player();
			if (Script.quest.getQuestHelperState("ch1charity") == 2)
			{
				ScriptShadows.follow_actor("ch1_ht_arashad");
				ScriptShadows.dialogue_init("#100040", "#4959");
			}
			else if (Script.quest.getQuestHelperState("ch2charity") == 2)
			{
				ScriptShadows.follow_actor("ch1_ht_arashad");
				ScriptShadows.dialogue_init("#100040", "#4959");
			}
			else
			{
				ScriptShadows.follow_player();
				ScriptShadows.dialogue_init("#100040", "#4960");
			}
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4961");
		}
		ScriptShadows.dialogue_add_question("#111", "Secret322_08");
	}
	public static void Secret322_08()
	{
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4962");
		}
		if (ScriptShadows.is_player("eria"))
		{
			if (Script.quest.getQuestHelperState("ch1charity") == 2)
			{
				ScriptShadows.follow_player();
				ScriptShadows.dialogue_init("#100040", "#4963");
			}
			else if (Script.quest.getQuestHelperState("ch2charity") == 2)
			{
				ScriptShadows.follow_player();
				ScriptShadows.dialogue_init("#100040", "#4963");
			}
			else
			{
				ScriptShadows.follow_actor("ch1_ht_arashad");
				ScriptShadows.dialogue_init("#100040", "#4964");
				// Only eria, with neither charity flag set, gets ch2evia2000 set to 2.
				// Evacuation323_01 reads it to add two more steps and 2000 gold.
				Script.quest.setQuestHelperState("ch2evia2000", 2);
			}
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100022", "#4965");
		}
		ScriptShadows.dialogue_add_question("#111", "Secret322_09");
	}
	public static void Secret322_09()
	{
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100027", "#4966");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4967");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4968");
		}
		ScriptShadows.dialogue_add_question("#111", "Secret322_10");
	}
	public static void Secret322_10()
	{
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4969");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4970");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100022", "#4971");
		}
		ScriptShadows.dialogue_add_question("#111", "Secret322_11");
	}
	public static void Secret322_11()
	{
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4972");
			ScriptShadows.dialogue_add_question("#111", "Secret322_12");
		}
		if (ScriptShadows.is_player("eria"))
		{
			if (Script.quest.getQuestHelperState("ch1charity") == 2)
			{
				ScriptShadows.follow_actor("ch1_ht_arashad");
				ScriptShadows.dialogue_init("#100040", "#4973");
			}
			else if (Script.quest.getQuestHelperState("ch2charity") == 2)
			{
				ScriptShadows.follow_actor("ch1_ht_arashad");
				ScriptShadows.dialogue_init("#100040", "#4973");
			}
			else
			{
				ScriptShadows.follow_player();
				ScriptShadows.dialogue_init("#100040", "#4974");
			}
			ScriptShadows.dialogue_add_question("#111", "Secret322_CSStart");
			// eria leaves the chain here; Kalig and the archer go on to Secret322_12.
			Script.quest.setQuestHelperState("ch2arashadgate", 2);
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.follow_actor("ch1_ht_arashad");
			ScriptShadows.dialogue_init("#100040", "#4975");
			ScriptShadows.dialogue_add_question("#111", "Secret322_12");
		}
	}
	/// <summary>
	/// Has only Kalig and archer cases because eria never reaches it.
	/// </summary>
	public static void Secret322_12()
	{
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100027", "#4976");
			ScriptShadows.dialogue_add_question("#111", "Secret322_CSStart");
			Script.quest.setQuestHelperState("ch2arashadgate", 2);
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100022", "#4977");
			ScriptShadows.dialogue_add_question("#111", "Secret322_13");
		}
	}
	public static void Secret322_13()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4978");
		ScriptShadows.dialogue_add_question("#111", "Secret322_14");
	}
	public static void Secret322_14()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4979");
		ScriptShadows.dialogue_add_question("#111", "Secret322_15");
	}
	public static void Secret322_15()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4980");
		ScriptShadows.dialogue_add_question("#111", "Secret322_CSStart");
		Script.quest.setQuestHelperState("ch2arashadgate", 2);
	}
	/// <summary>
	/// Ends the dialogue before the cutscene, locks controls and cutscene skipping, and schedules
	/// Secret322_CSMiddle after 2 seconds. The wait names this class and the method as strings, so
	/// both must match exactly.
	/// </summary>
	public static void Secret322_CSStart()
	{
		Script.dialogue.endDialogue(true);
		ScriptShadows.fade_in(0f, 1f);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.wait(2f, "dialogue_arashad", "Secret322_CSMiddle");
	}
	/// <summary>
	/// Moves the player and the ch1_ht_arashad actor to their gatebox points, turns them toward
	/// each other, then calls the opposite fade to the one in Secret322_CSStart. main2_6 is set to
	/// 10 here, and Secret322_CSEnd is scheduled 2 seconds later to return control.
	/// </summary>
	public static void Secret322_CSMiddle()
	{
		ScriptShadows.teleport_player("ch2_ht_gatebox_player");
		ScriptShadows.teleport_to("ch1_ht_arashad", "ch2_ht_gatebox_arashad");
		ScriptShadows.look_at_player("ch1_ht_arashad");
		ScriptShadows.player_look_at("ch1_ht_arashad");
		ScriptShadows.fade_out(0f, 1f);
		Script.quest.setQuestState("main2_6", 10);
		ScriptShadows.wait(2f, "dialogue_arashad", "Secret322_CSEnd");
	}
	/// <summary>
	/// Undoes the two locks set in Secret322_CSStart and opens no dialogue. The next conversation
	/// starts from Start, where ch2arashadgate at 2 offers the Evacuation323 topic.
	/// </summary>
	public static void Secret322_CSEnd()
	{
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
	}
	/// <summary>
	/// Evacuation topic. It ends in the closing cutscene rather than back at Start.
	/// </summary>
	public static void Evacuation323_01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4981");
			ScriptShadows.dialogue_add_question("#111", "Evacuation323_02");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4982");
			// ch2evia2000 at 2, set in Secret322_08, adds two steps and 2000 gold for eria before
			// Evacuation323_02.
			if (Script.quest.getQuestHelperState("ch2evia2000") == 2)
			{
				ScriptShadows.dialogue_add_question("#111", "Evacuation323_Evia01");
			}
			else
			{
				ScriptShadows.dialogue_add_question("#111", "Evacuation323_02");
			}
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4983");
			ScriptShadows.dialogue_add_question("#111", "Evacuation323_02");
		}
	}
	public static void Evacuation323_Evia01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4984");
		ScriptShadows.dialogue_add_question("#111", "Evacuation323_Evia02");
	}
	public static void Evacuation323_Evia02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4985");
		ScriptShadows.dialogue_add_question("#111", "Evacuation323_02");
		ScriptShadows.add_gold(2000U);
	}
	public static void Evacuation323_02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100040", "#4986");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100040", "#4987");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100040", "#4988");
			// The archer's 3000 gold is granted inside the archer case, whenever this node is
			// built for the archer.
			ScriptShadows.add_gold(3000U);
		}
		ScriptShadows.dialogue_add_question("#111", "Evacuation323_03");
	}
	public static void Evacuation323_03()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4989");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4990");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4991");
		}
		ScriptShadows.dialogue_add_question("#111", "Secret322_CSEndStart");
		// Mercy karma rises here for every character, and the only option leads into the closing
		// cutscene.
		Script.karma.increaseMercy();
	}
	/// <summary>
	/// Hides the dialogue box without ending it, locks controls and skipping, moves the player to
	/// ch2_ht_gatebox_player_helper and schedules Evacuation323_04 after 3 seconds.
	/// </summary>
	public static void Secret322_CSEndStart()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		Script.dialogue.hideDialogue();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.move_player_to("ch2_ht_gatebox_player_helper");
		ScriptShadows.wait(3f, "dialogue_arashad", "Evacuation323_04");
	}
	/// <summary>
	/// Shows the hidden dialogue again and adds one last follow_actor line. Its only option runs
	/// EndNomad, not End.
	/// </summary>
	public static void Evacuation323_04()
	{
		ScriptShadows.show_dialogue();
		ScriptShadows.look_at_player("ch1_ht_arashad");
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4992");
		ScriptShadows.dialogue_add_question("#111", "EndNomad");
	}
	/// <summary>
	/// AraBodies topic: a per-character opening and two follow_actor lines, then the
	/// ch1_arashad_bodies flag moves to 2, which closes the topic.
	/// </summary>
	public static void AraBodies01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4243");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4244");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4245");
		}
		ScriptShadows.dialogue_add_question("#111", "AraBodies02");
	}
	public static void AraBodies02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4246");
		ScriptShadows.dialogue_add_question("#111", "AraBodies03");
	}
	public static void AraBodies03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4247");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.quest.setQuestHelperState("ch1_arashad_bodies", 2);
	}
	/// <summary>
	/// AraTholeSura topic, closed by moving ch1_arashad_tholesura to 2 in its second step.
	/// </summary>
	public static void AraTholeSura01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4197");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4198");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4199");
		}
		ScriptShadows.dialogue_add_question("#111", "AraTholeSura02");
	}
	public static void AraTholeSura02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4248");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.quest.setQuestHelperState("ch1_arashad_tholesura", 2);
	}
	/// <summary>
	/// AraKench topic, closed by moving ch1_arashad_kench to 2 in its last step.
	/// </summary>
	public static void AraKench01()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027", "#4239");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001", "#4240");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022", "#4241");
		}
		ScriptShadows.dialogue_add_question("#111", "AraKench02");
	}
	public static void AraKench02()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4249");
		ScriptShadows.dialogue_add_question("#111", "AraKench03");
	}
	public static void AraKench03()
	{
		ScriptShadows.follow_actor("ch1_ht_arashad");
		ScriptShadows.dialogue_init("#100040", "#4250");
		ScriptShadows.dialogue_add_question("#111", "Start");
		Script.quest.setQuestHelperState("ch1_arashad_kench", 2);
	}
	/// <summary>
	/// Ends the conversation. Start adds this as its last option on every pass.
	/// </summary>
	public static void End()
	{
		Script.dialogue.endDialogue(true);
	}
	/// <summary>
	/// Fades, then runs EndNomad02 after 2 seconds. Controls stay locked from Secret322_CSEndStart
	/// until then.
	/// </summary>
	public static void EndNomad()
	{
		ScriptShadows.fade_in(0f, 1f);
		ScriptShadows.wait(2f, "dialogue_arashad", "EndNomad02");
	}
	/// <summary>
	/// Releases the locks, ends the dialogue, disables saving and then loads ch2_nomads_camp at
	/// oca_travelpoint_thole_flag.
	/// </summary>
	public static void EndNomad02()
	{
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		Script.dialogue.endDialogue(true);
		ScriptShadows.disable_save();
		ScriptShadows.load_level("ch2_nomads_camp", "oca_travelpoint_thole_flag", true);
	}
}
