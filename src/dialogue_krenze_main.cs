/// <summary>
/// Runs a branching conversation with the actor ch1_h_krenze_real as a graph of static nodes. Each
/// node points the camera, calls dialogue_init with two text keys, and adds options whose second
/// argument names the next node in this class. Start leads either into a long linear backstory
/// chain or out through End01 and End. The backstory ends at MainChoice, a hub that rebuilds its
/// topic list from quest and helper states on every visit; each topic's last node updates those
/// states and returns to the hub. The Rest topic hands off to a timed cutscene chained by wait
/// calls and ends in another dialogue script.
/// </summary>
public class dialogue_krenze_main
{
	public static void Start()
	{
		// Entry node with two options. One enters the backstory at MainHistory01. The other goes
		// to End01, which closes the conversation without writing any quest state.
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5252");
		ScriptShadows.dialogue_add_question("#5253", "MainHistory01");
		ScriptShadows.dialogue_add_question("#5254", "End01");
	}

	public static void MainHistory01()
	{
		// Marks main2_7 finished with value 6 as soon as this first backstory node runs. Taking
		// the skip option straight away therefore still leaves that write in place.
		Script.quest.setQuestFinished("main2_7", 6);
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5256");
		// #111 continues to the next numbered node and #13 jumps to MainHistory35. Nodes 01
		// through 33 all offer this pair, so the player can leave the chain at any point and still
		// pass through 35 to 39, which set main2_8 before reaching the hub.
		ScriptShadows.dialogue_add_question("#111", "MainHistory02");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory02()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		// These are independent ifs, not else-if. When more than one of Kalig, eria and archer is
		// enabled, each matching dialogue_init runs in that order. When none is enabled, no line
		// is set but both options are still added. Kalig and archer share one line key here.
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100042", "#5257");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100042", "#5258");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100042", "#5257");
		}
		ScriptShadows.dialogue_add_question("#111", "MainHistory03");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5259");
		ScriptShadows.dialogue_add_question("#111", "MainHistory04");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		// Same three independent checks as MainHistory02, but here each of Kalig, eria and archer
		// has its own line key.
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100042", "#5260");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100042", "#5261");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100042", "#5262");
		}
		ScriptShadows.dialogue_add_question("#111", "MainHistory05");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory05()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5263");
		ScriptShadows.dialogue_add_question("#111", "MainHistory06");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory06()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5264");
		ScriptShadows.dialogue_add_question("#111", "MainHistory07");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory07()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5265");
		ScriptShadows.dialogue_add_question("#111", "MainHistory08");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory08()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5266");
		ScriptShadows.dialogue_add_question("#111", "MainHistory09");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory09()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5267");
		ScriptShadows.dialogue_add_question("#111", "MainHistory10");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory10()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5268");
		ScriptShadows.dialogue_add_question("#111", "MainHistory11");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory11()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5269");
		ScriptShadows.dialogue_add_question("#111", "MainHistory12");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory12()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5270");
		ScriptShadows.dialogue_add_question("#111", "MainHistory13");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory13()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5271");
		ScriptShadows.dialogue_add_question("#111", "MainHistory14");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory14()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5272");
		ScriptShadows.dialogue_add_question("#111", "MainHistory15");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory15()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5273");
		ScriptShadows.dialogue_add_question("#111", "MainHistory16");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory16()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5274");
		ScriptShadows.dialogue_add_question("#111", "MainHistory17");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory17()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5275");
		ScriptShadows.dialogue_add_question("#111", "MainHistory18");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory18()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5276");
		ScriptShadows.dialogue_add_question("#111", "MainHistory19");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory19()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5277");
		ScriptShadows.dialogue_add_question("#111", "MainHistory20");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory20()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5278");
		ScriptShadows.dialogue_add_question("#111", "MainHistory21");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory21()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		// Same independent checks again; here Kalig and eria share one line key and archer has
		// another.
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100042", "#5279");
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.dialogue_init("#100042", "#5279");
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_init("#100042", "#5280");
		}
		ScriptShadows.dialogue_add_question("#111", "MainHistory22");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory22()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5281");
		ScriptShadows.dialogue_add_question("#111", "MainHistory23");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory23()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5282");
		ScriptShadows.dialogue_add_question("#111", "MainHistory24");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory24()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5283");
		ScriptShadows.dialogue_add_question("#111", "MainHistory25");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory25()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5284");
		ScriptShadows.dialogue_add_question("#111", "MainHistory26");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory26()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5285");
		ScriptShadows.dialogue_add_question("#111", "MainHistory27");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory27()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5286");
		ScriptShadows.dialogue_add_question("#111", "MainHistory28");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory28()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5287");
		ScriptShadows.dialogue_add_question("#111", "MainHistory29");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory29()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5288");
		ScriptShadows.dialogue_add_question("#111", "MainHistory30");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory30()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5289");
		ScriptShadows.dialogue_add_question("#111", "MainHistory31");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory31()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5290");
		ScriptShadows.dialogue_add_question("#111", "MainHistory32");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory32()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5291");
		ScriptShadows.dialogue_add_question("#111", "MainHistory33");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory33()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5292");
		ScriptShadows.dialogue_add_question("#111", "MainHistory34");
		ScriptShadows.dialogue_add_question("#13", "MainHistory35");
	}

	public static void MainHistory34()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5293");
		// Last node of the skippable part. It has only the continue option, because its next node
		// is MainHistory35, which is also the skip target of every earlier node.
		ScriptShadows.dialogue_add_question("#111", "MainHistory35");
	}

	public static void MainHistory35()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5294");
		// Reached either by continuing from 34 or through the skip option of any node from 01 to
		// 33. From here the chain runs forward to 39 with no way to skip.
		ScriptShadows.dialogue_add_question("#111", "MainHistory36");
	}

	public static void MainHistory36()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5295");
		// With Zaar learned, the player sees the extra node MainHistory37 before 38. Otherwise the
		// chain goes straight to 38, so both paths meet again there.
		if (ScriptShadows.is_learned_player("Zaar"))
		{
			ScriptShadows.dialogue_add_question("#111", "MainHistory37");
		}
		else
		{
			ScriptShadows.dialogue_add_question("#111", "MainHistory38");
		}
	}

	public static void MainHistory37()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5296");
		ScriptShadows.dialogue_add_question("#111", "MainHistory38");
	}

	public static void MainHistory38()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5297");
		ScriptShadows.dialogue_add_question("#111", "MainHistory39");
	}

	public static void MainHistory39()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5298");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Sets main2_8 to 2 in the same call that offers the way into MainChoice, so the state is
		// written as soon as this node is shown, before the hub is entered.
		Script.quest.setQuestState("main2_8", 2);
	}

	/// <summary>
	/// Hub that every topic's final node returns to. It rebuilds the option list from current state
	/// on each visit, so a topic whose helper has moved on from its offer value disappears. Most
	/// topics work this way: helper 1 offers the topic and the topic's last node writes 2. A few
	/// topics use 2 as the offer value and 3 as the closed value.
	/// </summary>
	public static void MainChoice()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		// The greeting is drawn again on every visit, so returning from a topic can show a
		// different opening line. Each of the values 1 to 5 is mapped to its own line key by the
		// five ifs below.
		int greetingIndex = ScriptShadows.random(1, 5);
		if (greetingIndex == 1)
		{
			ScriptShadows.dialogue_init("#100042", "#5299");
		}
		if (greetingIndex == 2)
		{
			ScriptShadows.dialogue_init("#100042", "#5300");
		}
		if (greetingIndex == 3)
		{
			ScriptShadows.dialogue_init("#100042", "#5301");
		}
		if (greetingIndex == 4)
		{
			ScriptShadows.dialogue_init("#100042", "#5302");
		}
		if (greetingIndex == 5)
		{
			ScriptShadows.dialogue_init("#100042", "#5303");
		}
		// Crucible, ZaarWork, Consume and Projection each need only their own helper at 1, with no
		// check on which players are enabled or learned.
		if (Script.quest.getQuestHelperState("ch2krcrucible") == 1)
		{
			ScriptShadows.dialogue_add_question("#5304", "Crucible41_01");
		}
		if (Script.quest.getQuestHelperState("ch2krzaarwork") == 1)
		{
			ScriptShadows.dialogue_add_question("#5305", "ZaarWork42_01");
		}
		if (Script.quest.getQuestHelperState("ch2krconsume") == 1)
		{
			ScriptShadows.dialogue_add_question("#5306", "Consume43_01");
		}
		if (Script.quest.getQuestHelperState("ch2krprojection") == 1)
		{
			ScriptShadows.dialogue_add_question("#5307", "Projection416_01");
		}
		// These four companion topics also need ch2souls at 2, a value Consume43_07 writes, so
		// they appear once the Consume topic has been finished. Kalig, eria and archer are tested
		// with is_enabled_player, and Zaar with is_learned_player.
		if (ScriptShadows.is_enabled_player("Kalig") && Script.quest.getQuestHelperState("ch2souls") == 2 && Script.quest.getQuestHelperState("ch2krkalig") == 1)
		{
			ScriptShadows.dialogue_add_question("#5308", "Kalig44_01");
		}
		if (ScriptShadows.is_enabled_player("eria") && Script.quest.getQuestHelperState("ch2souls") == 2 && Script.quest.getQuestHelperState("ch2krevia") == 1)
		{
			ScriptShadows.dialogue_add_question("#5309", "Evia45_01");
		}
		if (ScriptShadows.is_enabled_player("archer") && Script.quest.getQuestHelperState("ch2souls") == 2 && Script.quest.getQuestHelperState("ch2krjasker") == 1)
		{
			ScriptShadows.dialogue_add_question("#5310", "Jasker46_01");
		}
		if (ScriptShadows.is_learned_player("Zaar") && Script.quest.getQuestHelperState("ch2souls") == 2 && Script.quest.getQuestHelperState("ch2krzaar") == 1)
		{
			ScriptShadows.dialogue_add_question("#5311", "Zaar47_01");
		}
		// Curse is offered at ch2finalcurse 2. Jasker46_04 and Zaar47_04 write that value when the
		// helper is at 1, and Curse48_06 closes the topic by writing 3.
		if (Script.quest.getQuestHelperState("ch2finalcurse") == 2)
		{
			ScriptShadows.dialogue_add_question("#5312", "Curse48_01");
		}
		// The outer check needs ch2krblind at 1. Either demon helper at 2 adds the same Blind
		// option, and the else-if keeps that option from being added twice when both helpers are
		// 2.
		if (Script.quest.getQuestHelperState("ch2krblind") == 1)
		{
			if (Script.quest.getQuestHelperState("ch1blinddemon") == 2)
			{
				ScriptShadows.dialogue_add_question("#5314", "Blind49_01");
			}
			else if (Script.quest.getQuestHelperState("ch2blinddemon") == 2)
			{
				ScriptShadows.dialogue_add_question("#5314", "Blind49_01");
			}
		}
		// Offered only while main1_5A is 2 or 3. Nemek410_05 writes 4, which falls outside that
		// range and removes the option.
		if (ScriptShadows.is_enabled_player("Kalig") && Script.quest.getQuestState("main1_5A") > 1 && Script.quest.getQuestState("main1_5A") < 4)
		{
			ScriptShadows.dialogue_add_question("#5315", "Nemek410_01");
		}
		// Tomb needs eria enabled, main1_5B at exactly 4 and ch2krtomb at 1. Tomb411_05 sets
		// ch2krtomb to 2 to close it.
		if (ScriptShadows.is_enabled_player("eria") && Script.quest.getQuestState("main1_5B") == 4 && Script.quest.getQuestHelperState("ch2krtomb") == 1)
		{
			ScriptShadows.dialogue_add_question("#5316", "Tomb411_01");
		}
		// Kiri needs archer enabled, main1_5C above 1 and ch2sebekankrenze at 1. Finishing Kiri
		// sets that helper to 2, which swaps this option for the KiriSebekan option below.
		if (ScriptShadows.is_enabled_player("archer") && Script.quest.getQuestState("main1_5C") > 1 && Script.quest.getQuestHelperState("ch2sebekankrenze") == 1)
		{
			ScriptShadows.dialogue_add_question("#5317", "Kiri412_01");
		}
		// Sebekans needs ch2sebekan at 2, which Kiri412_09 can write, and ch2krsebekan still at 1.
		if (Script.quest.getQuestHelperState("ch2sebekan") == 2 && Script.quest.getQuestHelperState("ch2krsebekan") == 1)
		{
			ScriptShadows.dialogue_add_question("#5313", "Sebekans413_01");
		}
		// KiriSebekan is offered at ch2sebekankrenze 2 and closed when KiriSebekan414_03 writes 3.
		// The Kiri option tests the same helper for 1, so the two options are never offered
		// together.
		if (Script.quest.getQuestHelperState("ch2sebekankrenze") == 2)
		{
			ScriptShadows.dialogue_add_question("#5318", "KiriSebekan414_01");
		}
		// Trust is offered at ch2distrustkrenze 2. ZaarWork42_05 writes that value and Trust415_06
		// closes the topic with 3.
		if (Script.quest.getQuestHelperState("ch2distrustkrenze") == 2)
		{
			ScriptShadows.dialogue_add_question("#5319", "Trust415_01");
		}
		// Rest has no condition and is added last, so the hub always offers at least this option.
		// Choosing it leads through the Rest417 nodes into the cutscene and never returns to the
		// hub.
		ScriptShadows.dialogue_add_question("#5320", "Rest417_01");
	}

	/// <summary>
	/// Topic nodes alternate the camera between follow_player for the player's lines and
	/// follow_actor on ch1_h_krenze_real for the replies. The first key passed to dialogue_init
	/// changes along with the camera target.
	/// </summary>
	public static void Crucible41_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5321");
		ScriptShadows.dialogue_add_question("#111", "Crucible41_02");
	}

	public static void Crucible41_02()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5322");
		ScriptShadows.dialogue_add_question("#111", "Crucible41_03");
	}

	public static void Crucible41_03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5323");
		ScriptShadows.dialogue_add_question("#111", "Crucible41_04");
	}

	public static void Crucible41_04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5324");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// The helper is written in the same call that offers the way back to the hub. MainChoice
		// therefore already sees 2 and drops the Crucible option on the next visit.
		Script.quest.setQuestHelperState("ch2krcrucible", 2);
	}

	public static void ZaarWork42_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5325");
		ScriptShadows.dialogue_add_question("#111", "ZaarWork42_02");
	}

	public static void ZaarWork42_02()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5326");
		// With Zaar learned, the player gets the extra exchange in ZaarWork42_03 and 04 before
		// reaching 05. Otherwise the topic goes straight to 05, so both paths write the same
		// helper states.
		if (ScriptShadows.is_learned_player("Zaar"))
		{
			ScriptShadows.dialogue_add_question("#111", "ZaarWork42_03");
		}
		else
		{
			ScriptShadows.dialogue_add_question("#111", "ZaarWork42_05");
		}
	}

	public static void ZaarWork42_03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#5327");
		ScriptShadows.dialogue_add_question("#111", "ZaarWork42_04");
	}

	public static void ZaarWork42_04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5328");
		ScriptShadows.dialogue_add_question("#111", "ZaarWork42_05");
	}

	public static void ZaarWork42_05()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5329");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Closes this topic and, by writing ch2distrustkrenze 2, opens the Trust topic in the hub.
		// Unlike the ch2finalcurse writes elsewhere in this class, this write does not check the
		// helper's current value first.
		Script.quest.setQuestHelperState("ch2krzaarwork", 2);
		Script.quest.setQuestHelperState("ch2distrustkrenze", 2);
	}

	public static void Consume43_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5336");
		ScriptShadows.dialogue_add_question("#111", "Consume43_02");
	}

	public static void Consume43_02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5337");
		ScriptShadows.dialogue_add_question("#111", "Consume43_03");
	}

	public static void Consume43_03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5338");
		ScriptShadows.dialogue_add_question("#111", "Consume43_04");
	}

	public static void Consume43_04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5339");
		ScriptShadows.dialogue_add_question("#111", "Consume43_05");
	}

	public static void Consume43_05()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5340");
		ScriptShadows.dialogue_add_question("#111", "Consume43_06");
	}

	public static void Consume43_06()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5341");
		ScriptShadows.dialogue_add_question("#111", "Consume43_07");
	}

	public static void Consume43_07()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5342");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Closing Consume also sets ch2souls to 2. That is the shared condition that unlocks the
		// Kalig, Evia, Jasker and Zaar topics on the next visit to the hub.
		Script.quest.setQuestHelperState("ch2krconsume", 2);
		Script.quest.setQuestHelperState("ch2souls", 2);
	}

	public static void Kalig44_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5343");
		ScriptShadows.dialogue_add_question("#111", "Kalig44_02");
	}

	public static void Kalig44_02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#5344");
		ScriptShadows.dialogue_add_question("#111", "Kalig44_03");
	}

	public static void Kalig44_03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5345");
		ScriptShadows.dialogue_add_question("#111", "Kalig44_04");
	}

	public static void Kalig44_04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5346");
		ScriptShadows.dialogue_add_question("#111", "Kalig44_05");
	}

	public static void Kalig44_05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#5347");
		ScriptShadows.dialogue_add_question("#111", "Kalig44_06");
	}

	public static void Kalig44_06()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5348");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Setting ch2krkalig to 2 removes the Kalig option, which the hub offers only while this
		// helper is 1.
		Script.quest.setQuestHelperState("ch2krkalig", 2);
	}

	public static void Evia45_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5349");
		ScriptShadows.dialogue_add_question("#111", "Evia45_02");
	}

	public static void Evia45_02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#5350");
		ScriptShadows.dialogue_add_question("#111", "Evia45_03");
	}

	public static void Evia45_03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5351");
		ScriptShadows.dialogue_add_question("#111", "Evia45_04");
	}

	public static void Evia45_04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5352");
		ScriptShadows.dialogue_add_question("#111", "Evia45_05");
	}

	public static void Evia45_05()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5353");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Setting ch2krevia to 2 removes the Evia option from the hub.
		Script.quest.setQuestHelperState("ch2krevia", 2);
	}

	public static void Jasker46_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5354");
		ScriptShadows.dialogue_add_question("#111", "Jasker46_02");
	}

	public static void Jasker46_02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#5355");
		ScriptShadows.dialogue_add_question("#111", "Jasker46_03");
	}

	public static void Jasker46_03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5356");
		ScriptShadows.dialogue_add_question("#111", "Jasker46_04");
	}

	public static void Jasker46_04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5357");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// The guard advances ch2finalcurse only from 1 to 2. Finishing Jasker after Zaar, or after
		// Curse has written 3, leaves the value as it is, and either companion topic on its own is
		// enough to open Curse.
		Script.quest.setQuestHelperState("ch2krjasker", 2);
		if (Script.quest.getQuestHelperState("ch2finalcurse") == 1)
		{
			Script.quest.setQuestHelperState("ch2finalcurse", 2);
		}
	}

	public static void Zaar47_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5358");
		ScriptShadows.dialogue_add_question("#111", "Zaar47_02");
	}

	public static void Zaar47_02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#5359");
		ScriptShadows.dialogue_add_question("#111", "Zaar47_03");
	}

	public static void Zaar47_03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5360");
		ScriptShadows.dialogue_add_question("#111", "Zaar47_04");
	}

	public static void Zaar47_04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5361");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Same guarded advance as Jasker46_04. Example: with ch2finalcurse at 1, finishing this
		// topic writes 2 and the hub then offers Curse; at 3 nothing changes.
		Script.quest.setQuestHelperState("ch2krzaar", 2);
		if (Script.quest.getQuestHelperState("ch2finalcurse") == 1)
		{
			Script.quest.setQuestHelperState("ch2finalcurse", 2);
		}
	}

	public static void Curse48_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5362");
		ScriptShadows.dialogue_add_question("#111", "Curse48_02");
	}

	public static void Curse48_02()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5363");
		ScriptShadows.dialogue_add_question("#111", "Curse48_03");
	}

	public static void Curse48_03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5364");
		// Chooses the next node in priority order. Example: archer enabled goes to 04 whatever the
		// Zaar state; archer not enabled but Zaar learned goes to 05; neither goes straight to 06.
		// Every path ends at Curse48_06.
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.dialogue_add_question("#111", "Curse48_04");
		}
		else if (ScriptShadows.is_learned_player("Zaar"))
		{
			ScriptShadows.dialogue_add_question("#111", "Curse48_05");
		}
		else
		{
			ScriptShadows.dialogue_add_question("#111", "Curse48_06");
		}
	}

	public static void Curse48_04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		// This node is reached only with archer enabled, and its line still depends on Zaar.
		// Example: archer enabled and Zaar learned shows #5367, then moves on to Curse48_06.
		if (ScriptShadows.is_learned_player("Zaar"))
		{
			ScriptShadows.dialogue_init("#100042", "#5367");
		}
		else
		{
			ScriptShadows.dialogue_init("#100042", "#5365");
		}
		ScriptShadows.dialogue_add_question("#111", "Curse48_06");
	}

	public static void Curse48_05()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100042", "#5366");
		ScriptShadows.dialogue_add_question("#111", "Curse48_06");
	}

	public static void Curse48_06()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5368");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Writing 3 closes Curse, because the hub offers it only at exactly 2.
		Script.quest.setQuestHelperState("ch2finalcurse", 3);
	}

	public static void Blind49_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5378");
		ScriptShadows.dialogue_add_question("#111", "Blind49_02");
	}

	public static void Blind49_02()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5379");
		ScriptShadows.dialogue_add_question("#111", "Blind49_03");
	}

	public static void Blind49_03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5380");
		ScriptShadows.dialogue_add_question("#111", "Blind49_04");
	}

	public static void Blind49_04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5381");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Setting ch2krblind to 2 fails the hub's outer check, so neither demon branch can add the
		// Blind option again.
		Script.quest.setQuestHelperState("ch2krblind", 2);
	}

	public static void Nemek410_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5382");
		ScriptShadows.dialogue_add_question("#111", "Nemek410_02");
	}

	public static void Nemek410_02()
	{
		ScriptShadows.follow_player();
		// ch1nemeksearch at 2 picks one line and any other value picks the other. Nemek410_03
		// repeats the same test, so both nodes follow the same branch.
		if (Script.quest.getQuestHelperState("ch1nemeksearch") == 2)
		{
			ScriptShadows.dialogue_init("#100027", "#5383");
		}
		else
		{
			ScriptShadows.dialogue_init("#100027", "#5384");
		}
		ScriptShadows.dialogue_add_question("#111", "Nemek410_03");
	}

	public static void Nemek410_03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		if (Script.quest.getQuestHelperState("ch1nemeksearch") == 2)
		{
			ScriptShadows.dialogue_init("#100042", "#5385");
		}
		else
		{
			ScriptShadows.dialogue_init("#100042", "#5386");
		}
		ScriptShadows.dialogue_add_question("#111", "Nemek410_04");
	}

	public static void Nemek410_04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5387");
		ScriptShadows.dialogue_add_question("#111", "Nemek410_05");
	}

	public static void Nemek410_05()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5388");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Writing 4 to main1_5A puts it outside the hub's range of 2 to 3, which removes the Nemek
		// option.
		Script.quest.setQuestState("main1_5A", 4);
	}

	public static void Tomb411_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5389");
		ScriptShadows.dialogue_add_question("#111", "Tomb411_02");
	}

	public static void Tomb411_02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#5390");
		ScriptShadows.dialogue_add_question("#111", "Tomb411_03");
	}

	public static void Tomb411_03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5391");
		ScriptShadows.dialogue_add_question("#111", "Tomb411_04");
	}

	public static void Tomb411_04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5392");
		ScriptShadows.dialogue_add_question("#111", "Tomb411_05");
	}

	public static void Tomb411_05()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5393");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Setting ch2krtomb to 2 closes the Tomb option. This node also writes main1_5A to 4, the
		// value that puts the Nemek option out of range.
		Script.quest.setQuestState("main1_5A", 4);
		Script.quest.setQuestHelperState("ch2krtomb", 2);
	}

	public static void Kiri412_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5394");
		ScriptShadows.dialogue_add_question("#111", "Kiri412_02");
	}

	public static void Kiri412_02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#5395");
		ScriptShadows.dialogue_add_question("#111", "Kiri412_03");
	}

	public static void Kiri412_03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5396");
		ScriptShadows.dialogue_add_question("#111", "Kiri412_04");
	}

	public static void Kiri412_04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#5397");
		ScriptShadows.dialogue_add_question("#111", "Kiri412_05");
	}

	public static void Kiri412_05()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5398");
		ScriptShadows.dialogue_add_question("#111", "Kiri412_06");
	}

	public static void Kiri412_06()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5399");
		ScriptShadows.dialogue_add_question("#111", "Kiri412_07");
	}

	public static void Kiri412_07()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5400");
		ScriptShadows.dialogue_add_question("#111", "Kiri412_08");
	}

	public static void Kiri412_08()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5401");
		ScriptShadows.dialogue_add_question("#111", "Kiri412_09");
	}

	public static void Kiri412_09()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#5402");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Writing 2 closes Kiri and opens KiriSebekan. ch2sebekan is advanced only from 1, so with
		// ch2krsebekan still at 1 this can also open Sebekans on the next visit to the hub.
		Script.quest.setQuestHelperState("ch2sebekankrenze", 2);
		if (Script.quest.getQuestHelperState("ch2sebekan") == 1)
		{
			Script.quest.setQuestHelperState("ch2sebekan", 2);
		}
	}

	public static void Sebekans413_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5403");
		ScriptShadows.dialogue_add_question("#111", "Sebekans413_02");
	}

	public static void Sebekans413_02()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5404");
		ScriptShadows.dialogue_add_question("#111", "Sebekans413_03");
	}

	public static void Sebekans413_03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5405");
		ScriptShadows.dialogue_add_question("#111", "Sebekans413_04");
	}

	public static void Sebekans413_04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5406");
		ScriptShadows.dialogue_add_question("#111", "Sebekans413_05");
	}

	public static void Sebekans413_05()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5407");
		ScriptShadows.dialogue_add_question("#111", "Sebekans413_06");
	}

	public static void Sebekans413_06()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5408");
		ScriptShadows.dialogue_add_question("#111", "Sebekans413_07");
	}

	public static void Sebekans413_07()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5409");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Setting ch2krsebekan to 2 removes the Sebekans option, which the hub offers only while
		// this helper is 1.
		Script.quest.setQuestHelperState("ch2krsebekan", 2);
	}

	public static void KiriSebekan414_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#5410");
		ScriptShadows.dialogue_add_question("#111", "KiriSebekan414_02");
	}

	public static void KiriSebekan414_02()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5411");
		ScriptShadows.dialogue_add_question("#111", "KiriSebekan414_03");
	}

	public static void KiriSebekan414_03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5412");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Sets main1_5C to 3 and ch2sebekankrenze to 3. The helper value fails both the Kiri test
		// for 1 and the KiriSebekan test for 2, so neither option returns.
		Script.quest.setQuestState("main1_5C", 3);
		Script.quest.setQuestHelperState("ch2sebekankrenze", 3);
	}

	public static void Trust415_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5330");
		ScriptShadows.dialogue_add_question("#111", "Trust415_02");
	}

	public static void Trust415_02()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5331");
		ScriptShadows.dialogue_add_question("#111", "Trust415_03");
	}

	public static void Trust415_03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5332");
		// Same Zaar branch as in ZaarWork: learned players hear the extra line in Trust415_04, and
		// both paths continue to Trust415_05.
		if (ScriptShadows.is_learned_player("Zaar"))
		{
			ScriptShadows.dialogue_add_question("#111", "Trust415_04");
		}
		else
		{
			ScriptShadows.dialogue_add_question("#111", "Trust415_05");
		}
	}

	public static void Trust415_04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#5333");
		ScriptShadows.dialogue_add_question("#111", "Trust415_05");
	}

	public static void Trust415_05()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5334");
		ScriptShadows.dialogue_add_question("#111", "Trust415_06");
	}

	public static void Trust415_06()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5335");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Writing 3 closes Trust, because the hub offers it only at exactly 2.
		Script.quest.setQuestHelperState("ch2distrustkrenze", 3);
	}

	public static void Projection416_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5369");
		ScriptShadows.dialogue_add_question("#111", "Projection416_02");
	}

	public static void Projection416_02()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5370");
		ScriptShadows.dialogue_add_question("#111", "Projection416_03");
	}

	public static void Projection416_03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5371");
		ScriptShadows.dialogue_add_question("#111", "Projection416_04");
	}

	public static void Projection416_04()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5372");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Setting ch2krprojection to 2 removes the Projection option from the hub.
		Script.quest.setQuestHelperState("ch2krprojection", 2);
	}

	/// <summary>
	/// The Rest topic runs five linear nodes with no branching and no state writes before the
	/// cutscene starts.
	/// </summary>
	public static void Rest417_01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5373");
		ScriptShadows.dialogue_add_question("#111", "Rest417_02");
	}

	public static void Rest417_02()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5374");
		ScriptShadows.dialogue_add_question("#111", "Rest417_03");
	}

	public static void Rest417_03()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5375");
		ScriptShadows.dialogue_add_question("#111", "Rest417_04");
	}

	public static void Rest417_04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#5376");
		ScriptShadows.dialogue_add_question("#111", "Rest417_05");
	}

	public static void Rest417_05()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5377");
		// Last conversational node. Its option leads to FadeIn instead of MainChoice, which starts
		// the timed cutscene.
		ScriptShadows.dialogue_add_question("#111", "FadeIn");
	}

	public static void End01()
	{
		ScriptShadows.follow_actor("ch1_h_krenze_real");
		ScriptShadows.dialogue_init("#100042", "#5255");
		// The only way out before the hub. End simply ends the dialogue.
		ScriptShadows.dialogue_add_question("#111", "End");
	}

	public static void FadeIn()
	{
		// From here on, nodes are chained by wait with this class name and a method name. If each
		// delay counts from the call that schedules it, the timeline runs Spawn at 1 s,
		// StartDialog at 1.5 s, FadeOutEvanger at 2.5 s and Evanger01 at 3.5 s.
		Script.dialogue.hideDialogue();
		// Controls and cutscene skip stay disabled until Evanger01 turns them back on.
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.fade_in(1.1f, 1f);
		ScriptShadows.wait(1f, "dialogue_krenze_main", "Spawn");
	}

	public static void Spawn()
	{
		// Both NPCs are enabled before their move_to calls, and StartDialog is scheduled 0.5 s
		// later.
		ScriptShadows.switch_to_live_real();
		ScriptShadows.enable_actor("valkarin_npc");
		ScriptShadows.enable_actor("evanger_npc");
		ScriptShadows.move_to("valkarin_npc", "ch2_oa_valkarin_init_cs_move");
		ScriptShadows.move_to("evanger_npc", "ch2_oa_evanger_npc_init_cs_move");
		ScriptShadows.wait(0.5f, "dialogue_krenze_main", "StartDialog");
	}

	public static void StartDialog()
	{
		MusicPlayer.Pause(0.5f);
		Script.fx.spawnFXOnActor("sfx_general_tension_spawner", "valkarin_npc", false);
		ScriptShadows.follow_actor("evanger_npc");
		// Both waits are scheduled from this call, so FadeOutEvanger runs one second before
		// Evanger01 shows the first line.
		ScriptShadows.wait(1f, "dialogue_krenze_main", "FadeOutEvanger");
		ScriptShadows.wait(2f, "dialogue_krenze_main", "Evanger01");
	}

	public static void FadeOutEvanger()
	{
		// Only fades and schedules nothing. The dialogue chain continues from the separate wait
		// that StartDialog set for Evanger01.
		ScriptShadows.fade_out(0f, 1f);
	}

	public static void Evanger01()
	{
		// Restores the dialogue view, controls and skip that FadeIn turned off, so the Evanger
		// exchange is interactive.
		ScriptShadows.show_dialogue();
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.follow_actor("evanger_npc");
		ScriptShadows.dialogue_init("#100060", "#5841");
		ScriptShadows.dialogue_add_question("#111", "Evanger02");
	}

	public static void Evanger02()
	{
		// Turns valkarin_npc toward evanger_npc before the camera cuts to it; Evanger03 turns them
		// the other way.
		ScriptShadows.look_at("valkarin_npc", "evanger_npc");
		ScriptShadows.follow_actor("valkarin_npc");
		ScriptShadows.dialogue_init("#100061", "#5842");
		ScriptShadows.dialogue_add_question("#111", "Evanger03");
	}

	public static void Evanger03()
	{
		ScriptShadows.look_at("evanger_npc", "valkarin_npc");
		ScriptShadows.follow_actor("evanger_npc");
		ScriptShadows.dialogue_init("#100060", "#5843");
		ScriptShadows.dialogue_add_question("#111", "Evanger04");
	}

	public static void Evanger04()
	{
		ScriptShadows.follow_actor("valkarin_npc");
		ScriptShadows.dialogue_init("#100061", "#5844");
		ScriptShadows.dialogue_add_question("#111", "Evanger05");
	}

	public static void Evanger05()
	{
		ScriptShadows.follow_actor("evanger_npc");
		ScriptShadows.dialogue_init("#100060", "#5845");
		ScriptShadows.dialogue_add_question("#111", "Evanger06");
	}

	public static void Evanger06()
	{
		// Keeps the camera on evanger_npc for a second line in a row. Its option leads to
		// EvangerCustom, a node with no dialogue line.
		ScriptShadows.follow_actor("evanger_npc");
		ScriptShadows.dialogue_init("#100060", "#5846");
		ScriptShadows.dialogue_add_question("#111", "EvangerCustom");
	}

	public static void EvangerCustom()
	{
		// Turns evanger_npc toward ch2_oa_movebox, then waits 0.15 s before Evanger07 moves it
		// there.
		ScriptShadows.look_at("evanger_npc", "ch2_oa_movebox");
		ScriptShadows.wait(0.15f, "dialogue_krenze_main", "Evanger07");
	}

	public static void Evanger07()
	{
		Script.dialogue.hideDialogue();
		// Enables the two devourer actors and sends both NPCs to new boxes. It then locks controls
		// and skip again for the part that needs no input.
		ScriptShadows.enable_actor("devourer_valkarin");
		ScriptShadows.enable_actor("devourer_evanger");
		ScriptShadows.move_to("evanger_npc", "ch2_oa_movebox");
		ScriptShadows.move_to("valkarin_npc", "ch2_oa_valkarin_fightbox");
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.follow_actor("valkarin_npc");
		// Counted from this call, the barrier cast runs at 4 s, its earth-crack effect at 5.8 s (4
		// + 1.8), and the fade to black at 8.5 s.
		ScriptShadows.wait(4f, "dialogue_krenze_main", "ValkarinCastBarrier1");
		ScriptShadows.wait(8.5f, "dialogue_krenze_main", "Evanger08");
	}

	public static void ValkarinCastBarrier1()
	{
		Script.actor.actorLookatHelper("valkarin_npc", "valkarin_oasis_barrier_1_helper");
		// The skill is cast after valkarin_npc is turned to the barrier helper, and
		// ValkarinBarrierFx later spawns its effect at that same helper.
		Script.actor.cast("valkarin_npc", "valkarin_oasis_barrier_skill", null);
		ScriptShadows.wait(1.8f, "dialogue_krenze_main", "ValkarinBarrierFx");
	}

	public static void ValkarinBarrierFx()
	{
		Script.fx.spawnFX("sfx_valkarin_proj_earth_crack_spawner", "valkarin_oasis_barrier_1_helper", false);
	}

	public static void Evanger08()
	{
		// Saving is disabled before the fade to black. EndEvanger08 is scheduled 1 s later, the
		// same value passed to Fade.
		ScriptShadows.disable_save();
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 1f, 1f, null, null);
		ScriptShadows.wait(1f, "dialogue_krenze_main", "EndEvanger08");
	}

	public static void EndEvanger08()
	{
		// All of this node runs while the screen is black. It ends the dialogue, moves actors and
		// the player to their fight positions, creates the obstacle and sets up evanger_npc.
		Script.dialogue.endDialogue(true);
		ScriptShadows.disable_controls();
		ScriptShadows.teleport_to("devourer_evanger", "ch2_oa_evangerbox_fightstart");
		ScriptShadows.teleport_to("evanger_npc", "ch2_oa_evangerbox_fightstart");
		// The disable and the re-enable of evanger_npc run back to back after its teleport. It is
		// then stopped, turned toward ch2_o_bridge_kolizia and given makeHostile with false.
		ScriptShadows.disable_actor("evanger_npc");
		ScriptShadows.teleport_player("ch2_oa_playerbox_awake");
		ScriptShadows.create_obstacle("ch2_o_magicwallvalkarin_kolizia");
		ScriptShadows.teleport_to("ch1_h_krenze_real", "krenze_position_after_evanger");
		Script.actor.enableActor(true, "evanger_npc");
		Script.actor.stopActor("evanger_npc");
		Script.actor.actorLookatHelper("evanger_npc", "ch2_o_bridge_kolizia");
		Script.actor.makeHostile("evanger_npc", false);
		// The player and ch1_h_krenze_real are turned to face each other. Evanger09 follows 2 s
		// later.
		ScriptShadows.player_look_at("ch1_h_krenze_real");
		ScriptShadows.look_at_player("ch1_h_krenze_real");
		ScriptShadows.wait(2f, "dialogue_krenze_main", "Evanger09");
	}

	public static void Evanger09()
	{
		// Turns the player toward krenze_position_after_evanger, the point Krenze was teleported
		// to, then fades back from black. Evanger10 follows 2 s later.
		ScriptShadows.player_look_at("krenze_position_after_evanger");
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 1f, 1f, null, null);
		ScriptShadows.wait(2f, "dialogue_krenze_main", "Evanger10");
	}

	public static void Evanger10()
	{
		// Controls and skip return only here, about 4 s after EndEvanger08 began. They had been
		// off since Evanger07.
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		Script.quest.setQuestHelperState("ch2_o_bossfight_ready", 2);
		// Sets ch2_o_bossfight_ready to 2 first and then hands control to
		// dialogue_krenze_awake.lua. Nothing in this class runs after this call.
		ScriptShadows.start_dialogue("dialogue_krenze_awake.lua", true);
	}

	public static void End()
	{
		// Reached only through End01. It ends the dialogue with true and writes no quest state.
		Script.dialogue.endDialogue(true);
	}
}
