/*
 * Runs a conversation with the merchant actor "merch_akram" as a chain of static steps. Each step
 * sets the speaker and text, then adds answers whose second argument names the next method of this
 * class to run. Start and AkramIntro02 build the main menu, and the topic chains alternate a
 * player line with a merchant reply before returning to Start. Quest helper states act as shared
 * flags: a topic is offered while its flag is 1, and the chain's last step sets it to 2, so each
 * topic is heard once. Shop, Junk and End close the dialogue.
 */
using UnityEngine;

public class dialogue_akram  {

	/// <summary>
	/// Entry point of the conversation and the step that every topic chain returns to through
	/// "Start". When the intro flag is 1, it shows the first greeting, sets the flag to 2 and hands
	/// the menu to AkramIntro02; otherwise it picks a greeting and builds the menu itself.
	/// </summary>
	public static void Start() {
		ScriptShadows.follow_actor("merch_akram");
		if(Script.quest.getQuestHelperState("dialogue_akram_intro")==1)
		{
			ScriptShadows.follow_actor("merch_akram");
			ScriptShadows.dialogue_init("#100064","#6750");
			ScriptShadows.dialogue_add_question("#111","AkramIntro02");
			Script.quest.setQuestHelperState("dialogue_akram_intro",2);
		} else {
		ScriptShadows.follow_actor("merch_akram");
		// One of three greeting lines is chosen on each visit, so repeat visits vary.
		int chosen_sentence = ScriptShadows.random (1, 3);
		if (chosen_sentence == 1) {
				ScriptShadows.dialogue_init ("#100064", "#6752");
			}
			if (chosen_sentence == 2) {
				ScriptShadows.dialogue_init ("#100064", "#6753");
			}
			if (chosen_sentence == 3) {
				ScriptShadows.dialogue_init ("#100064", "#6754");
			}
				// These topic answers match the ones in AkramIntro02 and must be kept in step with
				// them. Each one needs its own flag at 1 plus a stage of a related quest: for
				// example, the bodies topic appears when ch1_akram_bodies is 1 and
				// ishkai_side1_109 is 4, while the Fay Sura topic waits for stage 5 of the same
				// quest.
				if (Script.quest.getQuestHelperState ("ch1_akram_bodies") == 1 && Script.quest.getQuestState ("ishkai_side1_109") == 4) {
					ScriptShadows.dialogue_add_question ("#4121", "AkrBodies01");
				}
				if (Script.quest.getQuestHelperState ("ch1_akram_tholesura") == 1 && Script.quest.getQuestHelperState ("ch1tholesura") == 2) {
					ScriptShadows.dialogue_add_question ("#4122", "AkrTholeSura01");
				}
				if (Script.quest.getQuestHelperState ("ch1_akram_faysura") == 1 && Script.quest.getQuestState ("ishkai_side1_109") == 5) {
					ScriptShadows.dialogue_add_question ("#4123", "AkrFaySura01");
				}
				if (Script.quest.getQuestHelperState ("ch1_akram_kench") == 1 && Script.quest.getQuestHelperState ("ch1kench") == 2) {
					ScriptShadows.dialogue_add_question ("#4124", "AkrKench01");
				}
				ScriptShadows.dialogue_add_question ("#3916", "Shop");
				// The junk answer is added only when a player exists and holds junk. Its label
				// appends localized text 2129 and the sell value from the akram shop, computed
				// when the menu is built.
				if (Game.player != null && Game.player.HasJunkItems ()) {
					Script.dialogue.addDialogueQuestion (204447, "Junk", " (" + GFLanguageManager.GetText (2129) + ": " + Script.shop.getJunkItemsSellValue ("akram").ToString () + ")", false);
				}
				ScriptShadows.dialogue_add_question ("#21001", "End");
			}
		}
	/// <summary>
	/// Second screen of the intro; it builds the same menu as the else branch of Start, but with a
	/// fixed greeting.
	/// </summary>
	public static void AkramIntro02() {
		ScriptShadows.follow_actor("merch_akram");
		ScriptShadows.dialogue_init("#100064","#6751");
		
		if(Script.quest.getQuestHelperState("ch1_akram_bodies")==1 && Script.quest.getQuestState("ishkai_side1_109")==4)
		{
			ScriptShadows.dialogue_add_question("#4121","AkrBodies01");
		}
		if(Script.quest.getQuestHelperState("ch1_akram_tholesura")==1 && Script.quest.getQuestHelperState("ch1tholesura")==2)
		{
			ScriptShadows.dialogue_add_question("#4122","AkrTholeSura01");
		}
		if(Script.quest.getQuestHelperState("ch1_akram_faysura")==1 && Script.quest.getQuestState("ishkai_side1_109")==5)
		{
			ScriptShadows.dialogue_add_question("#4123","AkrFaySura01");
		}
		if(Script.quest.getQuestHelperState("ch1_akram_kench")==1 && Script.quest.getQuestHelperState("ch1kench")==2)
		{
			ScriptShadows.dialogue_add_question("#4124","AkrKench01");
		}
		ScriptShadows.dialogue_add_question("#3916","Shop");
		if(Game.player!=null && Game.player.HasJunkItems())
		{
			Script.dialogue.addDialogueQuestion(204447,"Junk"," ("+GFLanguageManager.GetText(2129)+": "+Script.shop.getJunkItemsSellValue("akram").ToString()+")", false);
		}
		ScriptShadows.dialogue_add_question("#21001","End");
	}
	/// <summary>
	/// The player's line is chosen by which character is played (Kalig, eria or archer), each with
	/// its own speaker id; the other topic chains use the same three speaker ids in the same order.
	/// </summary>
	public static void AkrBodies01() {
		ScriptShadows.follow_player();
		if (ScriptShadows.is_player ("Kalig")) {
			ScriptShadows.dialogue_init ("#100027", "#6773");
		}
		if (ScriptShadows.is_player ("eria")) {
			ScriptShadows.dialogue_init ("#100001", "#6774");
		}
		if (ScriptShadows.is_player ("archer")) {
			ScriptShadows.dialogue_init ("#100022", "#6775");
		}
		ScriptShadows.dialogue_add_question ("#111", "AkrBodies02");
	}
	public static void AkrBodies02() {
		ScriptShadows.follow_actor("merch_akram");
		ScriptShadows.dialogue_init("#100064","#6851");
		ScriptShadows.dialogue_add_question("#111","Start");
		// Setting the flag to 2 after the reply drops this topic from the menu that Start
		// rebuilds.
		Script.quest.setQuestHelperState("ch1_akram_bodies",2);
	}
	public static void AkrTholeSura01() {
		ScriptShadows.follow_player();
		if(ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027","#4197");
		}
		if(ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001","#4198");
		}
		if(ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022","#4199");
		}
		ScriptShadows.dialogue_add_question("#111","AkrTholeSura02");
	}
	
	public static void AkrTholeSura02() {
		ScriptShadows.follow_actor("merch_akram");
		ScriptShadows.dialogue_init("#100064","#6852");
		
		ScriptShadows.dialogue_add_question("#111","AkrTholeSura03");
	}
	public static void AkrTholeSura03() {
		ScriptShadows.follow_actor("merch_akram");
		ScriptShadows.dialogue_init("#100064","#6853");
		ScriptShadows.dialogue_add_question("#111","Start");
		Script.quest.setQuestHelperState("ch1_akram_tholesura",2);
	}
	
	public static void AkrFaySura01() {
		ScriptShadows.follow_player();
		if(ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027","#6780");
		}
		if(ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001","#6781");
		}
		if(ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022","#6782");
		}
		ScriptShadows.dialogue_add_question("#111","AkrFaySura02");
	}
	
	public static void AkrFaySura02() {
		ScriptShadows.follow_actor("merch_akram");
		ScriptShadows.dialogue_init("#100064","#6854");
		
		ScriptShadows.dialogue_add_question("#111","AkrFaySura03");
	}
	/// <summary>
	/// Last step of the Fay Sura chain. Besides closing its own topic, it marks ch1akramsura as
	/// done. The quest ishkai_side1_109 moves to stage 6 here only if ch1rabbathsura is already 2.
	/// </summary>
	public static void AkrFaySura03() {
		ScriptShadows.follow_actor("merch_akram");
		ScriptShadows.dialogue_init("#100064","#6855");
		ScriptShadows.dialogue_add_question("#111","Start");
		Script.quest.setQuestHelperState("ch1_akram_faysura",2);
		Script.quest.setQuestHelperState("ch1akramsura",2);
		if(Script.quest.getQuestHelperState("ch1rabbathsura")==2)
		{
			Script.quest.setQuestState("ishkai_side1_109",6);
		}
	}
	
	public static void AkrKench01() {
		ScriptShadows.follow_player();
		if(ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.dialogue_init("#100027","#4239");
		}
		if(ScriptShadows.is_player("eria"))
		{
			ScriptShadows.dialogue_init("#100001","#4240");
		}
		if(ScriptShadows.is_player("archer"))
		{
			ScriptShadows.dialogue_init("#100022","#4241");
		}
		ScriptShadows.dialogue_add_question("#111","AkrKench02");
	}
	
	public static void AkrKench02() {
		ScriptShadows.follow_actor("merch_akram");
		ScriptShadows.dialogue_init("#100064","#6856");
		ScriptShadows.dialogue_add_question("#111","Start");
		Script.quest.setQuestHelperState("ch1_akram_kench",2);
	}
	/// <summary>
	/// The dialogue is closed first, then the shop opens with shop id "akram" for the actor
	/// merch_akram.
	/// </summary>
	public static void Shop() {
		Script.dialogue.endDialogue(true);
		ScriptShadows.start_shop("akram","merch_akram");
	}
	/// <summary>
	/// Sells the player's junk to the akram shop, whose value the Junk answer label showed, then
	/// closes the dialogue.
	/// </summary>
	public static void Junk() {
		Script.shop.sellJunkItems("akram");
		Script.dialogue.endDialogue(true);
	}
	/// <summary>
	/// Closes the dialogue, then opens the crafting screen.
	/// </summary>
	public static void Craft() {
		Script.dialogue.endDialogue(true);
		ScriptShadows.open_craft();
	}
	/// <summary>
	/// After closing, this schedules akram_close02 on dialogue_akram one second later, so the
	/// farewell appears after the dialogue has ended.
	/// </summary>
	public static void End() {
		Script.dialogue.endDialogue(true);
		ScriptShadows.wait(1f, "dialogue_akram","akram_close02");
	}
	public static void akram_close02() {
		// Shows one of three farewell lines above the merchant for 2 seconds.
		int chosen_sentence = ScriptShadows.random (1, 3);
		if (chosen_sentence == 1) {
			ScriptShadows.add_actor_popup ("merch_akram", "#6755", 2f);
		}
		if (chosen_sentence == 2) {
			ScriptShadows.add_actor_popup ("merch_akram", "#6756", 2f);
		}
		if (chosen_sentence == 3) {
			ScriptShadows.add_actor_popup ("merch_akram", "#6757", 2f);
		}
	}
}
