/// <summary>
/// Handles talks with the merchant actor merch_wanion: a one-off tariff exchange, a first-meeting
/// greeting, and a repeatable menu of topics, shop, junk selling and goodbye. Start picks the
/// branch from quest helper states and quest stages. Each conversation step sets the follow target
/// to the speaker, shows one line and adds options whose second argument names the next method.
/// Topic branches set their helper to 2 when done and return to Start, which rebuilds the menu
/// without them. The tariff branch pays 20 gold and sets tariff_side1_108 from ch1rabbath and
/// ch1tesset; End closes the dialogue and schedules a random parting popup.
/// </summary>
public class dialogue_wanion
{
	#region Events, Subroutines, and Cutscenes
	public static void Start()
	{
		ScriptShadows.follow_actor("merch_wanion");
		// The tariff branch needs ch1wanion still 1 and the tariff quest past stage 1, and returns
		// early so the menu below is not built. Once WanionTariff04 or WanionTariff05 sets
		// ch1wanion to 2, it never opens again.
		if (Script.quest.getQuestHelperState( "ch1wanion") == 1 && Script.quest.getQuestState("tariff_side1_108") > 1)
		{
			ScriptShadows.follow_player();
			if (ScriptShadows.is_player("Kalig")){
				ScriptShadows.dialogue_init("#100027","#6708");
			}
			if (ScriptShadows.is_player("eria")){
				ScriptShadows.dialogue_init("#100001","#6709");
			}
			if (ScriptShadows.is_player("archer")){
				ScriptShadows.dialogue_init("#100022","#6710");
			}
			ScriptShadows.dialogue_add_question("#111","WanionTariff02");
			return;
		}
		else if (Script.quest.getQuestHelperState("dialogue_wanion_intro") == 1)
		{
			ScriptShadows.follow_actor("merch_wanion");
			ScriptShadows.dialogue_init("#100062","#6700");
			ScriptShadows.dialogue_add_question("#111","Intro02");
			Script.quest.setQuestHelperState("dialogue_wanion_intro",2);
		}
		else
		{
			ScriptShadows.follow_actor("merch_wanion");
			// One of three greetings, chosen by comparing tRand with 1, 2 and 3.
			int tRand =  ScriptShadows.random(1,3);
			if (tRand == 1)
			{
				ScriptShadows.dialogue_init("#100062","#6702");
			}
			if (tRand == 2)
			{
				ScriptShadows.dialogue_init("#100062","#6703");
			}
			if (tRand == 3)
			{
				ScriptShadows.dialogue_init("#100062","#6704");
			}
			// Each topic appears only while its helper is still 1 and its quest condition holds;
			// finishing the topic sets the helper to 2 and drops it from the rebuilt menu.
			if (Script.quest.getQuestHelperState( "ch1_wanion_bodies") == 1 && Script.quest.getQuestState("ishkai_side1_109") == 4)
			{
				ScriptShadows.dialogue_add_question("#4121","WanBodies01");
			}
			if (Script.quest.getQuestHelperState( "ch1_wanion_tholesura") == 1 && Script.quest.getQuestHelperState( "ch1tholesura") == 2)
			{
				ScriptShadows.dialogue_add_question("#4122","WanTholeSura01");
			}
			if (Script.quest.getQuestHelperState( "ch1_wanion_faysura") == 1 && Script.quest.getQuestState("ishkai_side1_109") == 5)
			{
				ScriptShadows.dialogue_add_question("#4123","WanFaySura01");
			}
			if (Script.quest.getQuestHelperState( "ch1_wanion_kench") == 1 && Script.quest.getQuestHelperState( "ch1kench") == 2)
			{
				ScriptShadows.dialogue_add_question("#4124","WanKench01");
			}
			ScriptShadows.dialogue_add_question("#3916","Shop");
			// The Game.player test comes before HasJunkItems, so the call is skipped when there is
			// no player. The label suffix is formatted as " (text: value)"; with text T and a sell
			// value of 40 it reads " (T: 40)".
			if (Game.player && Game.player.HasJunkItems())
			{
				Script.dialogue.addDialogueQuestion(204447, "Junk", string.Format(" ({0}: {1})", GFLanguageManager.GetText(2129), Script.shop.getJunkItemsSellValue("wanion").ToString()), false);
			}
			ScriptShadows.dialogue_add_question("#21001","End");
		}
	}
	
	/// <summary>
	/// The merchant's reply, picked per player character; the speaker key stays the merchant's in
	/// all three.
	/// </summary>
	public static void WanionTariff02 ()
	{
		ScriptShadows.follow_actor("merch_wanion");
		if (ScriptShadows.is_player("Kalig")){
			ScriptShadows.dialogue_init("#100062","#6711");
		}
		if (ScriptShadows.is_player("eria")){
			ScriptShadows.dialogue_init("#100062","#6712");
		}
		if (ScriptShadows.is_player("archer")){
			ScriptShadows.dialogue_init("#100062","#6713");
		}
		ScriptShadows.dialogue_add_question("#111","WanionTariff03");
	}
	
	/// <summary>
	/// The player's answer, after which WanionTariff04 decides the outcome.
	/// </summary>
	public static void WanionTariff03 ()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig")){
			ScriptShadows.dialogue_init("#100027","#6714");
		}
		if (ScriptShadows.is_player("eria")){
			ScriptShadows.dialogue_init("#100001","#6715");
		}
		if (ScriptShadows.is_player("archer")){
			ScriptShadows.dialogue_init("#100022","#6716");
		}
		ScriptShadows.dialogue_add_question("#111","WanionTariff04");
	}
	
	/// <summary>
	/// Kalig gets one more exchange through WanionTariff05, which pays out the same way; eria and
	/// archer are paid here and the talk ends.
	/// </summary>
	public static void WanionTariff04 ()
	{
		ScriptShadows.follow_actor("merch_wanion");
		if (ScriptShadows.is_player("Kalig")){
			ScriptShadows.dialogue_init("#100062","#6717");
			ScriptShadows.dialogue_add_question("#111","WanionTariff05");
		}
		if (ScriptShadows.is_player("eria")){
			ScriptShadows.dialogue_init("#100062","#6718");
			ScriptShadows.dialogue_add_question("#111","End");
			Script.quest.setQuestHelperState( "ch1wanion", 2);
			ScriptShadows.add_gold(20);
			// Tariff stage from two helpers: ch1rabbath 1 with ch1tesset 1 gives 5, ch1rabbath 1
			// alone gives 7, ch1tesset 1 alone gives 8, and neither gives 9. Example: ch1rabbath 2
			// with ch1tesset 1 reaches the outer else and sets 8.
			if (Script.quest.getQuestHelperState( "ch1rabbath") == 1)
			{
				if (Script.quest.getQuestHelperState( "ch1tesset") == 1)
				{
					Script.quest.setQuestState("tariff_side1_108", 5);
				}
				else
				{
					Script.quest.setQuestState("tariff_side1_108", 7);
				}
			}
			else{
				if (Script.quest.getQuestHelperState( "ch1tesset") == 1)
				{
					Script.quest.setQuestState("tariff_side1_108", 8);
				}
				else
				{
					Script.quest.setQuestState("tariff_side1_108", 9);
				}
			}
		}
		// Same payout and stage rules as the eria branch above.
		if (ScriptShadows.is_player("archer")){
			ScriptShadows.dialogue_init("#100062","#6719");
			ScriptShadows.dialogue_add_question("#111","End");
			Script.quest.setQuestHelperState( "ch1wanion", 2);
			ScriptShadows.add_gold(20);
			if (Script.quest.getQuestHelperState( "ch1rabbath") == 1)
			{
				if (Script.quest.getQuestHelperState( "ch1tesset") == 1)
				{
					Script.quest.setQuestState("tariff_side1_108", 5);
				}
				else
				{
					Script.quest.setQuestState("tariff_side1_108", 7);
				}
			}
			else{
				if (Script.quest.getQuestHelperState( "ch1tesset") == 1)
				{
					Script.quest.setQuestState("tariff_side1_108", 8);
				}
				else
				{
					Script.quest.setQuestState("tariff_side1_108", 9);
				}
			}
		}
	}
	
	/// <summary>
	/// Kalig's last line, then the same payout as WanionTariff04: 20 gold, ch1wanion set to 2, and
	/// tariff_side1_108 set to 5, 7, 8 or 9.
	/// </summary>
	public static void WanionTariff05 ()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027","#6720");
		ScriptShadows.dialogue_add_question("#111","End");
		Script.quest.setQuestHelperState( "ch1wanion", 2);
		ScriptShadows.add_gold(20);
		if (Script.quest.getQuestHelperState( "ch1rabbath") == 1)
		{
			if (Script.quest.getQuestHelperState( "ch1tesset") == 1)
			{
				Script.quest.setQuestState("tariff_side1_108", 5);
			}
			else
			{
				Script.quest.setQuestState("tariff_side1_108", 7);
			}
		}
		else{
			if (Script.quest.getQuestHelperState( "ch1tesset") == 1)
			{
				Script.quest.setQuestState("tariff_side1_108", 8);
			}
			else
			{
				Script.quest.setQuestState("tariff_side1_108", 9);
			}
		}
	}
	
	/// <summary>
	/// Builds the same menu as Start's repeat branch, except that WanFaySura01 here also needs
	/// ch1wanionsura to be 1.
	/// </summary>
	public static void Intro02 ()
	{
		ScriptShadows.follow_actor("merch_wanion");
		ScriptShadows.dialogue_init("#100062","#6701");
		if (Script.quest.getQuestHelperState( "ch1_wanion_bodies") == 1 && Script.quest.getQuestState("ishkai_side1_109") == 4)
		{
			ScriptShadows.dialogue_add_question("#4121","WanBodies01");
		}
		if (Script.quest.getQuestHelperState( "ch1_wanion_tholesura") == 1 && Script.quest.getQuestHelperState( "ch1tholesura") == 2)
		{
			ScriptShadows.dialogue_add_question("#4122","WanTholeSura01");
		}
		if (Script.quest.getQuestHelperState( "ch1_wanion_faysura") == 1 && Script.quest.getQuestState("ishkai_side1_109") == 5 && Script.quest.getQuestHelperState( "ch1wanionsura") == 1)
		{
			ScriptShadows.dialogue_add_question("#4123","WanFaySura01");
		}
		if (Script.quest.getQuestHelperState( "ch1_wanion_kench") == 1 && Script.quest.getQuestHelperState( "ch1kench") == 2)
		{
			ScriptShadows.dialogue_add_question("#4124","WanKench01");
		}
		ScriptShadows.dialogue_add_question("#3916","Shop");
		if (Game.player && Game.player.HasJunkItems())
		{
			Script.dialogue.addDialogueQuestion(204447, "Junk", string.Format(" ({0}: {1})", GFLanguageManager.GetText(2129), Script.shop.getJunkItemsSellValue("wanion").ToString()), false);
		}
		ScriptShadows.dialogue_add_question("#21001","End");
	}
	
	public static void WanBodies01 ()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig")){
			ScriptShadows.dialogue_init("#100027","#6773");
		}
		if (ScriptShadows.is_player("eria")){
			ScriptShadows.dialogue_init("#100001","#6774");
		}
		if (ScriptShadows.is_player("archer")){
			ScriptShadows.dialogue_init("#100022","#6775");
		}
		ScriptShadows.dialogue_add_question("#111","WanBodies02");
	}
	
	/// <summary>
	/// The merchant's reply; WanBodies03 then closes the topic.
	/// </summary>
	public static void WanBodies02 ()
	{
		ScriptShadows.follow_actor("merch_wanion");
		ScriptShadows.dialogue_init("#100062","#6776");
		ScriptShadows.dialogue_add_question("#111","WanBodies03");
	}
	
	/// <summary>
	/// Returns to Start to rebuild the menu; setting ch1_wanion_bodies to 2 drops this topic from
	/// it.
	/// </summary>
	public static void WanBodies03 ()
	{
		ScriptShadows.follow_actor("merch_wanion");
		ScriptShadows.dialogue_init("#100062","#6777");
		ScriptShadows.dialogue_add_question("#111","Start");
		Script.quest.setQuestHelperState("ch1_wanion_bodies",2);
	}
	
	public static void WanTholeSura01 ()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig")){
			ScriptShadows.dialogue_init("#100027","#4197");
		}
		if (ScriptShadows.is_player("eria")){
			ScriptShadows.dialogue_init("#100001","#4198");
		}
		if (ScriptShadows.is_player("archer")){
			ScriptShadows.dialogue_init("#100022","#4199");
		}
		ScriptShadows.dialogue_add_question("#111","WanTholeSura02");
	}
	
	public static void WanTholeSura02 ()
	{
		ScriptShadows.follow_actor("merch_wanion");
		ScriptShadows.dialogue_init("#100062","#6778");
		ScriptShadows.dialogue_add_question("#111","WanTholeSura03");
	}
	
	/// <summary>
	/// Besides closing the topic, sets ch1wanionsura to 2. When ch1fayruzsura is already 2 it moves
	/// ishkai_side1_109 to 5, the stage Start's WanFaySura01 option requires, so that topic can
	/// show in the rebuilt menu.
	/// </summary>
	public static void WanTholeSura03 ()
	{
		ScriptShadows.follow_actor("merch_wanion");
		ScriptShadows.dialogue_init("#100062","#6779");
		ScriptShadows.dialogue_add_question("#111","Start");
		Script.quest.setQuestHelperState("ch1_wanion_tholesura",2);
		Script.quest.setQuestHelperState("ch1wanionsura",2);
		if (Script.quest.getQuestHelperState("ch1fayruzsura") == 2)
		{
			Script.quest.setQuestState("ishkai_side1_109",5);
		}
	}
	
	public static void WanFaySura01 ()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig")){
			ScriptShadows.dialogue_init("#100027","#6780");
		}
		if (ScriptShadows.is_player("eria")){
			ScriptShadows.dialogue_init("#100001","#6781");
		}
		if (ScriptShadows.is_player("archer")){
			ScriptShadows.dialogue_init("#100022","#6782");
		}
		ScriptShadows.dialogue_add_question("#111","WanFaySura02");
	}
	
	/// <summary>
	/// Closes the Fay topic and goes back to the menu.
	/// </summary>
	public static void WanFaySura02 ()
	{
		ScriptShadows.follow_actor("merch_wanion");
		ScriptShadows.dialogue_init("#100062","#6783");
		ScriptShadows.dialogue_add_question("#111","Start");
		Script.quest.setQuestHelperState("ch1_wanion_faysura",2);
	}
	
	public static void WanKench01 ()
	{
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player("Kalig")){
			ScriptShadows.dialogue_init("#100027","#4239");
		}
		if (ScriptShadows.is_player("eria")){
			ScriptShadows.dialogue_init("#100001","#4240");
		}
		if (ScriptShadows.is_player("archer")){
			ScriptShadows.dialogue_init("#100022","#4241");
		}
		ScriptShadows.dialogue_add_question("#111","WanKench02");
	}
	
	/// <summary>
	/// Closes the Kench topic and goes back to the menu.
	/// </summary>
	public static void WanKench02 ()
	{
		ScriptShadows.follow_actor("merch_wanion");
		ScriptShadows.dialogue_init("#100062","#6784");
		ScriptShadows.dialogue_add_question("#111","Start");
		Script.quest.setQuestHelperState("ch1_wanion_kench",2);
	}

	/// <summary>
	/// Closes the dialogue first, then opens the shop with the wanion key and merch_wanion as its
	/// actor.
	/// </summary>
	public static void Shop ()
	{
		Script.dialogue.endDialogue(true);
		ScriptShadows.start_shop("wanion","merch_wanion");
	}

	/// <summary>
	/// Sells using the same wanion key the Junk label's value was computed with, then closes the
	/// dialogue.
	/// </summary>
	public static void Junk()
	{
		Script.shop.sellJunkItems("wanion");
		Script.dialogue.endDialogue(true);
	}
	
	/// <summary>
	/// Closes the dialogue, then schedules this class's wanion_close02 by name, with 1 as the wait
	/// argument.
	/// </summary>
	public static void End ()
	{
		Script.dialogue.endDialogue(true);
		ScriptShadows.wait(1,"dialogue_wanion","wanion_close02");
	}
	
	/// <summary>
	/// Parting popup over merch_wanion, one of three lines by tRand, with 2.0f as its time
	/// argument.
	/// </summary>
	public static void wanion_close02 ()
	{
		int tRand =  ScriptShadows.random(1,3);
		if (tRand == 1)
		{
			ScriptShadows.add_actor_popup("merch_wanion","#6705",2.0f);
		}
		if (tRand == 2)
		{
			ScriptShadows.add_actor_popup("merch_wanion","#6706",2.0f);
		}
		if (tRand == 3)
		{
			ScriptShadows.add_actor_popup("merch_wanion","#6707",2.0f);
		}
	}
	#endregion
}
