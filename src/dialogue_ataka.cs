/*
 * Runs every conversation with the actor ch3_bc_ataka as a chain of static steps. Each step points
 * the camera with follow_player or follow_actor, shows one line with dialogue_init, and registers
 * what comes next by passing the name of a method of this class to dialogue_add_question, or to
 * ScriptShadows.wait in timed cutscenes. Start picks the entry point from quest flags, and most
 * paths end up in MainChoice, the hub that offers topics gated on quest and helper states. Topics
 * mostly need their own flag at 1 and set it to 2 at their last step, which removes them from the
 * hub; many also set flags that unlock other topics. Because steps are named by strings, renaming
 * a method breaks every string that refers to it.
 */
using UnityEngine;

/// <summary>
/// Holds only static methods and no fields, so all progress lives in Script.quest, Script.karma and
/// the item checks, and the same conversation can be entered again at any time.
/// </summary>
public class dialogue_ataka
{

	
	/// <summary>
	/// Entry point that chooses one of three openings by checking quest flags in priority order.
	/// The intro wins over the scene entry, and the scene entry wins over the ordinary greeting,
	/// because each later test sits in an else branch.
	/// </summary>
	public static void Start() {
		if(Script.quest.getQuestHelperState("dialogue_ataka_intro") == 1){
			// Setting the flag to 2 as the intro starts, before any of it has played, means that
			// leaving the talk midway still stops the intro from running again.
			Script.quest.setQuestHelperState("dialogue_ataka_intro", 2);
			// Marks main3_1 finished, with the value 3, as soon as the intro begins rather than
			// when it ends.
			Script.quest.setQuestFinished("main3_1", 3);
			ScriptShadows.follow_player();
			// Player-side lines in this file pair follow_player with the first key #100049, and
			// the actor's lines pair follow_actor("ch3_bc_ataka") with #100054. Keep those pairs
			// together when adding steps.
			ScriptShadows.dialogue_init("#100049", "#6100");
			// Every single-option step in this file uses #111 as its label. The second argument is
			// the name of the method that runs when the option is picked.
			ScriptShadows.dialogue_add_question("#111", "IntroFirst_Main02");	
		}

		else if(Script.quest.getQuestState("main3_8") > 10 && Script.quest.getQuestHelperState("ch3lust") == 2 
			&& Script.quest.getQuestHelperState("ch3demonataka") == 1 && Script.quest.getQuestHelperState("ch3lustsated") == 1){
			// This branch is reached when main3_8 is above 10, ch3lust is 2, ch3demonataka is 1
			// and ch3lustsated is 1. It shows the same line as SexScene514_01 and then jumps
			// straight to SexScene514_02. SexScene514_11 sets ch3lustsated to 2 and Demon518_11
			// sets ch3demonataka to 2, and either change stops this branch from matching.
			ScriptShadows.follow_player();
			ScriptShadows.dialogue_init("#100049", "#6221");
			ScriptShadows.dialogue_add_question("#111", "SexScene514_02");
		}
		
		else {
			// After Demon518_11 has set ch3demonataka to 2, the greeting becomes one fixed line
			// instead of a random pick.
			if(Script.quest.getQuestHelperState("ch3demonataka") == 2){
				ScriptShadows.follow_actor("ch3_bc_ataka");
				ScriptShadows.dialogue_init("#100054", "#6141");
			}
			else {
				ScriptShadows.follow_actor("ch3_bc_ataka");
				// The if chain below maps q from 1 to 5 onto five greeting lines. Each if is
				// tested separately, but a given q can match only one of them.
				int q = ScriptShadows.random(1, 5);
				if(q == 1){ScriptShadows.dialogue_init("#100054", "#6142");}
				  if(q == 2){ScriptShadows.dialogue_init("#100054", "#6143");}
				  if(q == 3){ScriptShadows.dialogue_init("#100054", "#6144");}
				  if(q == 4){ScriptShadows.dialogue_init("#100054", "#6145");}
				  if(q == 5){ScriptShadows.dialogue_init("#100054", "#6146");}
			}
			// Both greeting branches continue into MainChoice, which shows its own random line
			// before listing the topics.
			ScriptShadows.dialogue_add_question("#111", "MainChoice");	
		}
	}

	
	/// <summary>
	/// Hub that almost every topic returns to. It shows one of five random lines and then registers
	/// one option for each topic whose gate holds on this pass. Because the gates are re-read every
	/// time the hub runs, a flag changed at the end of a topic takes effect at once when the hub
	/// comes back.
	/// </summary>
	public static void MainChoice() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		int q = ScriptShadows.random(1, 5);
			if(q == 1){ScriptShadows.dialogue_init("#100054", "#6147");}
			if(q == 2){ScriptShadows.dialogue_init("#100054", "#6148");}
			if(q == 3){ScriptShadows.dialogue_init("#100054", "#6149");}
			if(q == 4){ScriptShadows.dialogue_init("#100054", "#6150");}
			if(q == 5){ScriptShadows.dialogue_init("#100054", "#6151");}
		// The Taymuria topic is offered while ataka_taymuria is 1, and Taymuria51_07 sets it to 2.
		if(Script.quest.getQuestHelperState("ataka_taymuria") == 1){
		ScriptShadows.dialogue_add_question("#6152", "Taymuria51_01");
		}
		// The Berserkers topic also needs ch3berserkers at 2, which Taymuria51_07 sets, so
		// Taymuria has to be heard first.
		if(Script.quest.getQuestHelperState("ataka_berserkers") == 1 && Script.quest.getQuestHelperState("ch3berserkers") == 2){
		ScriptShadows.dialogue_add_question("#6153", "Berserkers52_01");
		}
		if(Script.quest.getQuestHelperState("ataka_general") == 1){
		ScriptShadows.dialogue_add_question("#6154", "General53_01");			
		}
		if(Script.quest.getQuestHelperState("ataka_curse") == 1){
		ScriptShadows.dialogue_add_question("#6155", "Curse54_01");
		}
		// Nemek is offered only while Kalig is enabled and main1_5A is strictly between 1 and 5,
		// that is 2, 3 or 4. Nemek55_06 sets main1_5A to 5, which falls outside that window.
		if(ScriptShadows.is_enabled_player("Kalig") && Script.quest.getQuestState("main1_5A") > 1
			&& Script.quest.getQuestState("main1_5A") < 5){
		ScriptShadows.dialogue_add_question("#6156", "Nemek55_01");
		}
		// Both Kiri offers appear together only while main2_12 is exactly 5. The help path moves
		// it to 6 and the hostage path to 7, so taking either one removes both offers.
		if(Script.quest.getQuestState("main2_12") == 5){
			ScriptShadows.dialogue_add_question("#6157", "KiriHelp56_01");
			ScriptShadows.dialogue_add_question("#6158", "KiriHostage57_01");
		}
		// KiriHomeHelp needs the beacon and home flags at 2, while KiriHomeHostage needs
		// ch3kiricaptured at 2, which only the hostage path sets. That ties each home topic to the
		// earlier Kiri choice.
		if(Script.quest.getQuestHelperState("ataka_kirihomehelp") == 1 && Script.quest.getQuestHelperState("ch3kiribeacon") == 2
			&& Script.quest.getQuestHelperState("ch3kirihome") == 2){
			ScriptShadows.dialogue_add_question("#6159", "KiriHomeHelp58_01");
		}
		if(Script.quest.getQuestHelperState("ataka_kirihomehostage") == 1 && Script.quest.getQuestHelperState("ch3kiricaptured") == 2
			&& Script.quest.getQuestHelperState("ch3kirihome") == 2){
			ScriptShadows.dialogue_add_question("#6160", "KiriHomeHostage59_01");
		}
		// The Supplies topic is offered while supply_side2_104_4 is 2 or 3, and Supplies510_08
		// moves it to 4.
		if(Script.quest.getQuestState("supply_side2_104_4") > 1 && Script.quest.getQuestState("supply_side2_104_4") < 4){
			ScriptShadows.dialogue_add_question("#6161", "Supplies510_01");			
		}
		// The three Lust topics all need ch3demonataka at 1 and pass control along through two
		// flags. Lust01 needs ch3lust2 at 1 and raises ch3lust from 1 to 2. Lust02 needs ch3lust
		// at 2 and raises ch3lust2 from 1 to 2. Lust03 needs ch3lust2 at 2 with ch3lustsated still
		// at 1.
		if(Script.quest.getQuestHelperState("ataka_lust01") == 1 && Script.quest.getQuestHelperState("ch3lust2") == 1
			&& Script.quest.getQuestHelperState("ch3demonataka") == 1){
			ScriptShadows.dialogue_add_question("#6162", "Lust01_511_01");			
		}
		if(Script.quest.getQuestHelperState("ataka_lust02") == 1 && Script.quest.getQuestHelperState("ch3lust") == 2
			&& Script.quest.getQuestHelperState("ch3demonataka") == 1){
			ScriptShadows.dialogue_add_question("#6163", "Lust02_512_01");			
		}
		// Lust03 has no ataka_ flag of its own and its steps set nothing, so whether it is offered
		// depends only on these three flags.
		if(Script.quest.getQuestHelperState("ch3lust2") == 2 && Script.quest.getQuestHelperState("ch3demonataka") == 1
			&& Script.quest.getQuestHelperState("ch3lustsated") == 1){
			ScriptShadows.dialogue_add_question("#6164", "Lust03_513_01");			
		}
		// Demon needs ch3lust at 2, which IntroFirst_Choice_4_8_05 or Lust01_511_07 sets.
		if(Script.quest.getQuestHelperState("ataka_demon") == 1 && Script.quest.getQuestHelperState("ch3lust") == 2){
			ScriptShadows.dialogue_add_question("#6165", "Demon518_01");
		}
		// Wilds needs main3_8 above 1, which Berserkers52_04 sets to 2, and ch3demonataka at 2,
		// which Demon518_11 sets. Both of those topics must be done before this one appears.
		if(Script.quest.getQuestHelperState("ataka_wilds") == 1 && Script.quest.getQuestState("main3_8") > 1 
			&& Script.quest.getQuestHelperState("ch3demonataka") == 2){
			ScriptShadows.dialogue_add_question("#6166", "Wilds521_01");
		}
		// Shaman opens once Wilds521_06 has set ch3cursedshaman to 2.
		if(Script.quest.getQuestHelperState("ataka_shaman") == 1 && Script.quest.getQuestHelperState("ch3cursedshaman") == 2){
			ScriptShadows.dialogue_add_question("#6167", "Shaman522_01");
		}
		// Heart opens once SexScene514_11 has set ch3lustsated to 2.
		if(Script.quest.getQuestHelperState("ataka_heart") == 1 && Script.quest.getQuestHelperState("ch3lustsated") == 2){
			ScriptShadows.dialogue_add_question("#6168", "Heart524_01");			
		}
		// This gate checks that the item is held. Finishing the topic does not remove the item, so
		// only ataka_serpentcrown keeps the topic from coming back.
		if(Script.quest.getQuestHelperState("ataka_serpentcrown") == 1 && ScriptShadows.has_item("special_serpentcrown")){
			ScriptShadows.dialogue_add_question("#6169", "SerpentCrown523_01");			
		}
		// These three options have no gate and are added on every pass through the hub. Matters515
		// is the only path here that reaches End, while the two gate topics leave the dialogue
		// through their cutscenes.
		ScriptShadows.dialogue_add_question("#6171", "GateBSP516_01");
		ScriptShadows.dialogue_add_question("#6172", "GateTaymuria517_01");
		ScriptShadows.dialogue_add_question("#6170", "Matters515_01");
	
	}
	
	

	
	// ------------------
	// INTRODUCTION - FIRST-TIME
	// ------------------	
	public static void IntroFirst_Main02() {
		// The first-time intro runs as a fixed chain from here to IntroFirst_Main06, switching the
		// camera each time the speaker key changes.
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6101");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Main03");
	}
	public static void IntroFirst_Main03() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6102");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Main04");
	}
	public static void IntroFirst_Main04() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6103");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Main05");
	}
	public static void IntroFirst_Main05() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6104");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Main06");
	}
	public static void IntroFirst_Main06() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6105");
		// Three-way branch. A and B each add two player lines and then rejoin at
		// IntroFirst_4_4_01. C skips the 4_4 steps and runs the ChoiceC lines into
		// IntroFirst_Choice_4_7_01.
		ScriptShadows.dialogue_add_question("#6106", "IntroFirst_ChoiceA_01");	// CHOICE A
		ScriptShadows.dialogue_add_question("#6109", "IntroFirst_ChoiceB_01");	// CHOICE B
		ScriptShadows.dialogue_add_question("#6112", "IntroFirst_ChoiceC_01");	// CHOICE C
	}
	
	// ------------------
	// CHOICE A - APPEASING
	// ------------------	
	public static void IntroFirst_ChoiceA_01() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6107");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_ChoiceA_02");
	}
	public static void IntroFirst_ChoiceA_02() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6108");
		// Choice A rejoins the shared continuation here, the same target that Choice B uses.
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_4_4_01");
	}
	
	// ------------------
	// CHOICE B - CHALLENGING
	// ------------------	
	public static void IntroFirst_ChoiceB_01() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6110");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_ChoiceB_02");
	}
	public static void IntroFirst_ChoiceB_02() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6111");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_4_4_01");
	}
	
	// ------------------
	// Continuaiton
	// ------------------	
	public static void IntroFirst_4_4_01() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6115");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_4_4_02");
	}
	public static void IntroFirst_4_4_02() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6116");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_4_4_03");
	}
	public static void IntroFirst_4_4_03() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6117");
		// Reuses the #6112 label and the IntroFirst_ChoiceC_01 target from IntroFirst_Main06, so
		// the C route is still open after the 4_4 steps.
		ScriptShadows.dialogue_add_question("#6122", "IntroFirst_Choice_4_7_01");	// CHOICE D
		ScriptShadows.dialogue_add_question("#6118", "IntroFirst_Choice_4_5_01");	// PLAYER Q
		ScriptShadows.dialogue_add_question("#6112", "IntroFirst_ChoiceC_01");		// CHOICE C
	}


	// ------------------
	// CHOICE A - Player's question
	// ------------------
	public static void IntroFirst_Choice_4_5_01() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6119");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Choice_4_5_02");
	}
	public static void IntroFirst_Choice_4_5_02() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6120");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Choice_4_5_03");
	}
	public static void IntroFirst_Choice_4_5_03() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6121");
		// The player-question path runs into choice C rather than back to the 4_4_03 menu, so
		// after it the conversation always continues through the ChoiceC lines and then 4_7.
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_ChoiceC_01");
	}
	
	// ------------------
	// CHOICE C - NO HELP
	// ------------------
	public static void IntroFirst_ChoiceC_01() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6113");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_ChoiceC_02");
	}
	public static void IntroFirst_ChoiceC_02() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6114");
		// Choice C always leads into the 4_7 chain, whether it was reached from IntroFirst_Main06,
		// IntroFirst_4_4_03 or the 4_5 path.
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Choice_4_7_01");
	}

	// ------------------
	// CHOICE D - CHANGE THE TOPIC
	// ------------------

	public static void IntroFirst_Choice_4_7_01() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6123");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Choice_4_7_02");
	}
	public static void IntroFirst_Choice_4_7_02() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6124");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Choice_4_7_03");
	}
	public static void IntroFirst_Choice_4_7_03() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6125");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Choice_4_7_04");
	}
	public static void IntroFirst_Choice_4_7_04() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6126");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Choice_4_7_05");
	}
	public static void IntroFirst_Choice_4_7_05() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6127");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Choice_4_7_06");
	}
	public static void IntroFirst_Choice_4_7_06() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6128");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Choice_4_7_07");
	}
	public static void IntroFirst_Choice_4_7_07() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6129");
		// Last branch of the intro. E goes straight to the closing 4_9 lines, while the player
		// question runs the 4_8 lines first and then joins 4_9 too.
		ScriptShadows.dialogue_add_question("#6136", "IntroFirst_Choice_4_9_01");	// CHOICE E
		ScriptShadows.dialogue_add_question("#6130", "IntroFirst_Choice_4_8_01");	// PLAYER Q
	}
	
	// ------------------
	// PLAYER ASKS
	// ------------------
	
	public static void IntroFirst_Choice_4_8_01() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6131");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Choice_4_8_02");
	}
	public static void IntroFirst_Choice_4_8_02() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6132");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Choice_4_8_03");
	}
	public static void IntroFirst_Choice_4_8_03() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6133");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Choice_4_8_04");
	}
	public static void IntroFirst_Choice_4_8_04() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6134");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Choice_4_8_05");
	}
	public static void IntroFirst_Choice_4_8_05() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6135");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Choice_4_9_01");
		// Runs after the next option is registered and sets ch3lust to 2 whatever its previous
		// value. That opens the Lust02 and Demon gates in MainChoice, and it means the conditional
		// raise in Lust01_511_07, which acts only on 1, then has nothing to do.
		Script.quest.setQuestHelperState("ch3lust", 2);		
	}
	
	// ------------------
	// CHOICE E
	// ------------------
	public static void IntroFirst_Choice_4_9_01() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6137");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Choice_4_9_02");
	}
	public static void IntroFirst_Choice_4_9_02() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6138");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Choice_4_9_03");
	}
	public static void IntroFirst_Choice_4_9_03() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6139");
		ScriptShadows.dialogue_add_question("#111", "IntroFirst_Choice_4_9_04");
	}
	

	// ------------------
	// END OF CONVERSATION
	// ------------------
	
	public static void IntroFirst_Choice_4_9_04() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6140");
		// The intro ends by entering the hub rather than closing the dialogue, so the first visit
		// rolls straight into a random MainChoice line and the topic list.
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
	}

	
	// --------------------
	
	
	
	// ------------------
	// QUESTIONS
	// ------------------	

	// ------------------
	// Taymuria
	// ------------------
	public static void Taymuria51_01 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6173");
		ScriptShadows.dialogue_add_question("#111", "Taymuria51_02");
	}	
	
	public static void Taymuria51_02 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6174");
		ScriptShadows.dialogue_add_question("#111", "Taymuria51_03");
	}
		
	public static void Taymuria51_03 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6175");
		ScriptShadows.dialogue_add_question("#111", "Taymuria51_04");
	}
	
	public static void Taymuria51_04 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6176");
		ScriptShadows.dialogue_add_question("#111", "Taymuria51_05");
	}
	
	public static void Taymuria51_05 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6177");
		ScriptShadows.dialogue_add_question("#111", "Taymuria51_06");
	}
	
	public static void Taymuria51_06 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6178");
		ScriptShadows.dialogue_add_question("#111", "Taymuria51_07");
	}
	public static void Taymuria51_07 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6179");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Closing ataka_taymuria drops this topic from the hub. Setting ch3berserkers to 2 opens
		// Berserkers, as long as ataka_berserkers is still 1.
		Script.quest.setQuestHelperState("ataka_taymuria", 2);
		Script.quest.setQuestHelperState("ch3berserkers", 2);
	
	}

	
	// ------------------
	// Berserkers
	// ------------------
	public static void Berserkers52_01 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6180");
		ScriptShadows.dialogue_add_question("#111", "Berserkers52_02");
	}
	public static void Berserkers52_02 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6181");
		ScriptShadows.dialogue_add_question("#111", "Berserkers52_03");
	}
	public static void Berserkers52_03 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6182");
		ScriptShadows.dialogue_add_question("#111", "Berserkers52_04");
	}
	public static void Berserkers52_04 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6183");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Besides closing its own topic, this step sets ch3exitgate to 2, which switches
		// GateTaymuria517_02 to the opening branch. It also sets main3_8 to 2 and activates it,
		// which satisfies the main3_8 > 1 part of the Wilds gate.
		Script.quest.setQuestHelperState("ataka_berserkers", 2);
		Script.quest.setQuestHelperState("ch3exitgate", 2);
		Script.quest.setQuestState("main3_8", 2);
  		Script.quest.setQuestActive("main3_8", true);

	}
	
	// ------------------
	// General
	// ------------------
	public static void General53_01 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6184");
		ScriptShadows.dialogue_add_question("#111", "General53_02");
	}
	public static void General53_02 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6185");
		ScriptShadows.dialogue_add_question("#111", "General53_03");
	}
	public static void General53_03 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6186");
		ScriptShadows.dialogue_add_question("#111", "General53_04");
	}
	public static void General53_04 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6187");
		ScriptShadows.dialogue_add_question("#111", "General53_05");
	}
	public static void General53_05 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6188");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// General and Curse each close only their own flag, so they affect no other gate.
		Script.quest.setQuestHelperState("ataka_general", 2);
	}
	
	// ------------------
	// Curse
	// ------------------
	public static void Curse54_01 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6189");
		ScriptShadows.dialogue_add_question("#111", "Curse54_02");
	}
	public static void Curse54_02 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6190");
		ScriptShadows.dialogue_add_question("#111", "Curse54_03");
	}
	public static void Curse54_03 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6191");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		Script.quest.setQuestHelperState("ataka_curse", 2);
	}

	// ------------------
	// Nemek
	// ------------------
	public static void Nemek55_01 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6192");
		ScriptShadows.dialogue_add_question("#111", "Nemek55_02");
	}
	public static void Nemek55_02 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6193");
		ScriptShadows.dialogue_add_question("#111", "Nemek55_03");
	}
	public static void Nemek55_03 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6194");
		ScriptShadows.dialogue_add_question("#111", "Nemek55_04");
	}
	public static void Nemek55_04 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6195");
		ScriptShadows.dialogue_add_question("#111", "Nemek55_05");
	}
	public static void Nemek55_05 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6196");
		ScriptShadows.dialogue_add_question("#111", "Nemek55_06");
	}
	public static void Nemek55_06 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6197");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// ch3moonhowlerseal is set to 2 here. Setting main1_5A to 5 takes it out of the 2 to 4
		// window in MainChoice, so Nemek is not offered again.
		Script.quest.setQuestHelperState("ch3moonhowlerseal", 2);
		Script.quest.setQuestState("main1_5A", 5);
	}
	
	// ------------------
	// Kiri's Invitation (Help)
	// ------------------
	public static void KiriHelp56_01 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6288");
		ScriptShadows.dialogue_add_question("#111", "KiriHelp56_02");
	}	
	public static void KiriHelp56_02 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6289");
		ScriptShadows.dialogue_add_question("#111", "KiriHelp56_03");
	}
	public static void KiriHelp56_03 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6290");
		ScriptShadows.dialogue_add_question("#111", "KiriHelp56_04");
	}	
	public static void KiriHelp56_04 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6291");
		ScriptShadows.dialogue_add_question("#111", "KiriHelp56_05");
	}	
	public static void KiriHelp56_05 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6292");
		ScriptShadows.dialogue_add_question("#111", "KiriHelp56_06");
	}
	public static void KiriHelp56_06 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6293");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Help path: it raises mercy karma, moves main2_12 from 5 to 6, which closes both Kiri
		// offers, and makes the ch3_bc_beacon object interactable.
		Script.karma.increaseMercy();
		Script.quest.setQuestState("main2_12", 6);
		Script.obj.makeInteractable("ch3_bc_beacon", true);
	}
	
	// ------------------
	// Kiri's Invitation (Hostage)
	// ------------------
	public static void KiriHostage57_01 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6294");
		ScriptShadows.dialogue_add_question("#111", "KiriHostage57_02");
	}
	public static void KiriHostage57_02 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6295");
		ScriptShadows.dialogue_add_question("#111", "KiriHostage57_03");
	}
	public static void KiriHostage57_03 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6296");
		ScriptShadows.dialogue_add_question("#111", "KiriHostage57_04");
	}
	public static void KiriHostage57_04 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6297");
		ScriptShadows.dialogue_add_question("#111", "KiriHostage57_05");
	}
	public static void KiriHostage57_05 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6298");
		ScriptShadows.dialogue_add_question("#111", "KiriHostage57_06");
	}
	public static void KiriHostage57_06 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6299");
		ScriptShadows.dialogue_add_question("#111", "KiriHostage57_07");
		// The hostage path records cruelty and sets main2_12 to 7 and ch3kiricaptured to 2 in the
		// last chosen step, before the timed cutscene starts. ch3kiricaptured later gates
		// KiriHomeHostage in MainChoice.
		Script.karma.increaseCruelty();
		Script.quest.setQuestState("main2_12", 7);
		Script.quest.setQuestHelperState("ch3kiricaptured", 2);

	}
	
	// -----------------
	public static void KiriHostage57_07 () {
		// Ends the dialogue rather than hiding it, then runs a timed cutscene. At t=0 the fade
		// starts with controls and skipping off; at t=1.5 s the player is moved and ch3_bc_kiri
		// appears; at t=3.0 s the fade reverses; at t=4.0 s controls return and main2_12 goes from
		// 7 to 8.
		Script.dialogue.endDialogue(true);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();		
		ScriptShadows.fade_in(0,1);
		ScriptShadows.wait (1.5f,"dialogue_ataka","KiriHostage57_08");
	}

	public static void KiriHostage57_08 () {	
		// ch3_bc_kiri is enabled during the fade, and player and actor are turned to face each
		// other before the fade is reversed.
		ScriptShadows.teleport_player("ch3_bc_kirihelper_zaar");		
		ScriptShadows.enable_actor("ch3_bc_kiri");
		ScriptShadows.player_look_at ("ch3_bc_kiri");
		ScriptShadows.look_at_player("ch3_bc_kiri");
		ScriptShadows.wait (1.5f,"dialogue_ataka","KiriHostage57_09");
	}
	
	public static void KiriHostage57_09 () {	
		ScriptShadows.fade_out(0,1);
		ScriptShadows.wait (1,"dialogue_ataka","KiriHostage57_10");
	}
	
	public static void KiriHostage57_10 () {	
		// Controls and cutscene skipping come back only here, so any change that ends this chain
		// early must also restore them.
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		Script.quest.setQuestState("main2_12", 8);
	}	
	
	// ------------------
	// Kiri's Home (Help)
	// ------------------
	public static void KiriHomeHelp58_01 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6300");
		ScriptShadows.dialogue_add_question("#111", "KiriHomeHelp58_02");
	}	
	public static void KiriHomeHelp58_02 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6301");
		ScriptShadows.dialogue_add_question("#111", "KiriHomeHelp58_03");
	}
	public static void KiriHomeHelp58_03 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6302");
		ScriptShadows.dialogue_add_question("#111", "KiriHomeHelp58_04");
	}	


	public static void KiriHomeHelp58_04 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6303");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Both Kiri home paths finish main2_12 with the same value 11. Each clears only its own
		// ataka_ flag.
		Script.quest.setQuestHelperState("ataka_kirihomehelp", 2);	
		Script.quest.setQuestFinished("main2_12", 11);
	}
	
	// ------------------
	// Kiri's Home (Hostage)
	// ------------------
	public static void KiriHomeHostage59_01 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6304");
		ScriptShadows.dialogue_add_question("#111", "KiriHomeHostage59_02");
	}	
	public static void KiriHomeHostage59_02 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6305");
		ScriptShadows.dialogue_add_question("#111", "KiriHomeHostage59_03");
	}
	public static void KiriHomeHostage59_03 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6306");
		ScriptShadows.dialogue_add_question("#111", "KiriHomeHostage59_04");
	}
	public static void KiriHomeHostage59_04 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6307");
		ScriptShadows.dialogue_add_question("#111", "KiriHomeHostage59_05");
	}
	public static void KiriHomeHostage59_05 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6308");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		Script.quest.setQuestHelperState("ataka_kirihomehostage", 2);
		// Same finishing call as the help path, so main2_12 ends at 11 whichever way Kiri was
		// handled.
		Script.quest.setQuestFinished("main2_12", 11);
	}
	
	// ------------------
	// Supplies Manifest
	// ------------------	
	public static void Supplies510_01 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6198");
		ScriptShadows.dialogue_add_question("#111", "Supplies510_02");
	}
	public static void Supplies510_02 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6199");
		ScriptShadows.dialogue_add_question("#111", "Supplies510_03");
	}
	public static void Supplies510_03 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6200");
		ScriptShadows.dialogue_add_question("#111", "Supplies510_04");
	}
	public static void Supplies510_04 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6201");
		ScriptShadows.dialogue_add_question("#111", "Supplies510_05");
	}	
	public static void Supplies510_05 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6202");
		ScriptShadows.dialogue_add_question("#111", "Supplies510_06");
	}
	public static void Supplies510_06 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6203");
		ScriptShadows.dialogue_add_question("#111", "Supplies510_07");
	}
	public static void Supplies510_07 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6204");
		ScriptShadows.dialogue_add_question("#111", "Supplies510_08");
	}	
	public static void Supplies510_08 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6205");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Adds the manifest item and sets supply_side2_104_4 to 4, which is past the 2 to 3 window
		// that offers this topic.
		ScriptShadows.add_item("special_manifest");
  		Script.quest.setQuestState("supply_side2_104_4", 4);

	}
	
	
	// ------------------
	// N. Lust
	// ------------------	
	public static void Lust01_511_01 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6206");
		ScriptShadows.dialogue_add_question("#111", "Lust01_511_02");
	}	
	public static void Lust01_511_02 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6207");
		ScriptShadows.dialogue_add_question("#111", "Lust01_511_03");
	}
	public static void Lust01_511_03 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6208");
		ScriptShadows.dialogue_add_question("#111", "Lust01_511_04");
	}
	public static void Lust01_511_04 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6209");
		ScriptShadows.dialogue_add_question("#111", "Lust01_511_05");
	}
	public static void Lust01_511_05 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6210");
		ScriptShadows.dialogue_add_question("#111", "Lust01_511_06");
	}
	public static void Lust01_511_06 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6211");
		ScriptShadows.dialogue_add_question("#111", "Lust01_511_07");
	}
	public static void Lust01_511_07 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6212");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Raises ch3lust only from 1 and leaves any other value as it is. If
		// IntroFirst_Choice_4_8_05 has already set it to 2, this does nothing.
		if(Script.quest.getQuestHelperState("ch3lust") == 1){
			Script.quest.setQuestHelperState("ch3lust", 2);
		}
		Script.quest.setQuestHelperState("ataka_lust01", 2);

	}
	
	// ------------------
	// N. Lust
	// ------------------	
	public static void Lust02_512_01 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6213");
		ScriptShadows.dialogue_add_question("#111", "Lust02_512_02");
	}	
	public static void Lust02_512_02 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6214");
		ScriptShadows.dialogue_add_question("#111", "Lust02_512_03");
	}
	public static void Lust02_512_03 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6215");
		ScriptShadows.dialogue_add_question("#111", "Lust02_512_04");
	}
	public static void Lust02_512_04 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6216");
		ScriptShadows.dialogue_add_question("#111", "Lust02_512_05");
	}
	public static void Lust02_512_05 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6217");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Raises ch3lust2 only from 1. Moving it to 2 closes the Lust01 gate, which needs 1, and
		// opens the Lust03 gate.
		if(Script.quest.getQuestHelperState("ch3lust2") == 1){
			Script.quest.setQuestHelperState("ch3lust2", 2);
		}
		Script.quest.setQuestHelperState("ataka_lust02", 2);

	}
	
	// ------------------
	// N. Lust
	// ------------------	
	public static void Lust03_513_01 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6218");
		ScriptShadows.dialogue_add_question("#111", "Lust03_513_02");
	}	
	public static void Lust03_513_02 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6219");
		ScriptShadows.dialogue_add_question("#111", "Lust03_513_03");
	}
	public static void Lust03_513_03 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6220");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
	}
	// ------------------
	// N. Lust - Sex Scene
	// ------------------	
	public static void SexScene514_01 () {
		// Shows the same line and continues to the same step as the second branch of Start.
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6221");
		ScriptShadows.dialogue_add_question("#111", "SexScene514_02");
	}	
	public static void SexScene514_02 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6222");
		ScriptShadows.dialogue_add_question("#111", "SexScene514_03");
	}
	public static void SexScene514_03 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6223");
		ScriptShadows.dialogue_add_question("#111", "SexScene514_04");
	}	
	public static void SexScene514_04 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6224");
		ScriptShadows.dialogue_add_question("#111", "SexScene514_05");
	}
	
	//-----------------------------------------------
	
	public static void SexScene514_05 () {
		// Hides the dialogue instead of ending it, so the conversation can carry on after the
		// scene; SexSceneB reopens it with show_dialogue. At t=0 the fade starts and controls
		// lock; at t=2 s both actors move to the ..2 markers; at t=4 s the fade has reversed and
		// dialogue and controls return.
		Script.dialogue.hideDialogue();
		ScriptShadows.fade_in(0,1);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();		
		ScriptShadows.wait (2f,"dialogue_ataka","SexSceneA");
	}
	public static void SexSceneA () {
		ScriptShadows.teleport_player("ch3_bc_sexscene_player2");		
		ScriptShadows.teleport_to("ch3_bc_ataka", "ch3_bc_sexscene_ataka2");
		// The camera target set here stays through SexSceneB to SexScene514_08, because none of
		// those steps call follow_player or follow_actor.
		ScriptShadows.follow_actor("ch3_bc_sexscene_video");
		ScriptShadows.fade_out(0,1);		
		ScriptShadows.wait (2f,"dialogue_ataka","SexSceneB");
	}	
	
	public static void SexSceneB () {
		ScriptShadows.show_dialogue();	
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();		
    
		ScriptShadows.dialogue_init("#100049", "#6225");
		ScriptShadows.dialogue_add_question("#111", "SexScene514_06");
	}
	public static void SexScene514_06 () {
		ScriptShadows.dialogue_init("#100054", "#6226");
		ScriptShadows.dialogue_add_question("#111", "SexScene514_07");
	}	
	public static void SexScene514_07 () {
		ScriptShadows.dialogue_init("#100049", "#6227");
		ScriptShadows.dialogue_add_question("#111", "SexScene514_08");
	}
	public static void SexScene514_08 () {
		ScriptShadows.dialogue_init("#100054", "#6228");
		ScriptShadows.dialogue_add_question("#111", "SexSceneC");
	}
	
	//-----------------------------------------------
	public static void SexSceneC () {
		// Second timed switch: the dialogue is hidden and controls lock again. After 2 s SexSceneD
		// moves both actors to the other markers, and after another 2 s SexScene514_09 restores
		// dialogue and controls.
		Script.dialogue.hideDialogue();
		ScriptShadows.fade_in(0,1);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();		
		// One event is sent each time this step runs, with the Add operation, so replaying the
		// scene sends it again.
		ShadowNetwork.SendEvent(ShadowNetwork.EventType.ZAAR_GETS_LUCKY,NetworkManager.EventValueOp.Add);
		ScriptShadows.wait (2f,"dialogue_ataka","SexSceneD");
	}	
		
	public static void SexSceneD () {
		ScriptShadows.teleport_player("ch3_bc_sexscene_player");		
		ScriptShadows.teleport_to("ch3_bc_ataka", "ch3_bc_sexscene_ataka");
		ScriptShadows.player_look_at ("ch3_bc_ataka");
		ScriptShadows.look_at_player("ch3_bc_ataka");
		// The camera returns to ch3_bc_ataka before the fade is reversed, so the view is on the
		// actor when it clears.
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.fade_out(0,1);		
		ScriptShadows.wait (2f,"dialogue_ataka","SexScene514_09");
	}
	
	public static void SexScene514_09 () {
		ScriptShadows.show_dialogue();	
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();		
		
		ScriptShadows.follow_actor("ch3_bc_ataka");		
		ScriptShadows.dialogue_init("#100054", "#6229");
		ScriptShadows.dialogue_add_question("#111", "SexScene514_10");
	}
	public static void SexScene514_10 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6230");
		ScriptShadows.dialogue_add_question("#111", "SexScene514_11");
	}	
	public static void SexScene514_11 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6231");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Setting ch3lustsated to 2 closes the Start entry, the Lust03 offer and the special line
		// in Matters515_02, and it opens the Heart topic.
		Script.quest.setQuestHelperState("ch3lustsated", 2);

	}
	// ------------------
	// The rest...
	// ------------------	
	public static void Matters515_01 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6232");
		ScriptShadows.dialogue_add_question("#111", "Matters515_02");
	}
	public static void Matters515_02 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		// q chooses the line: 1 gives #6233, 2 gives #6234, and 3 gives #6235 only while ch3lust
		// is 2 and ch3lustsated is 1, falling back to #6233 otherwise. For example, with ch3lust
		// at 2 after the intro and ch3lustsated at 2 after the scene, q = 3 shows #6233.
		int q = ScriptShadows.random(1, 3);
			if(q == 1){ScriptShadows.dialogue_init("#100054", "#6233");}
			if(q == 2){ScriptShadows.dialogue_init("#100054", "#6234");}
			if(q == 3){
				if(Script.quest.getQuestHelperState("ch3lust") == 2 && Script.quest.getQuestHelperState("ch3lustsated") == 1){
					ScriptShadows.dialogue_init("#100054", "#6235");
				}
				else {
					ScriptShadows.dialogue_init("#100054", "#6233");
				}
			}
		// Unlike the other topics, this one leads to End and closes the dialogue instead of
		// returning to MainChoice.
		ScriptShadows.dialogue_add_question("#111", "End");
	}
	// ------------------
	// GATE TO BSP
	// ------------------
	
	public static void GateBSP516_01 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6236");
		ScriptShadows.dialogue_add_question("#111", "GateBSP516_02");
	}
	
	public static void GateBSP516_02 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6237");
		ScriptShadows.dialogue_add_question("#111", "GateBSP516_03");
	}
	
	public static void GateBSP516_03 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6238");
		ScriptShadows.dialogue_add_question("#111", "GateBSP516_04");
	}
	public static void GateBSP516_04 () {
		// Opens both BSP gate halves while the fade starts. At t=1.5 s the travel point becomes
		// interactable and the player is moved to ch3_bc_teleportbox_bsp facing its helper; at
		// t=3.0 s the fade reverses; at t=4.0 s controls and skipping return. No quest flag
		// changes, so this can be repeated from the hub.
		Script.dialogue.endDialogue(true);
		ScriptShadows.fade_in(0,1);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		
		Script.playHelperAnimation("ch3_bc_bsp_right", "open");
		Script.playHelperAnimation("ch3_bc_bsp_left", "open");
		ScriptShadows.wait (1.5f,"dialogue_ataka","GateBSP516_05Blend");		
	}
	
	public static void GateBSP516_05Blend() {
		Script.obj.makeInteractable("ch3_bc_travelpoint_bsp", true);
		ScriptShadows.teleport_player("ch3_bc_teleportbox_bsp");
		ScriptShadows.player_look_at ("ch3_bc_teleportbox_bsp_helper");
		ScriptShadows.wait (1.5f,"dialogue_ataka","GateBSP516_05");
	}
	
	public static void GateBSP516_05 () {	
		ScriptShadows.fade_out(0,1);		
		ScriptShadows.wait (1f,"dialogue_ataka","GateBSP516_06");
	}
	
	public static void GateBSP516_06 () {	
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
	}
	// ------------------
	// GATE TO TAYMURIA
	// ------------------
	
	public static void GateTaymuria517_01 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6239");
		ScriptShadows.dialogue_add_question("#111", "GateTaymuria517_02");
	}
	
	public static void GateTaymuria517_02 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		// When ch3exitgate is 2, which Berserkers52_04 sets, the option leads to the gate
		// cutscene. Any other value shows a different line and returns to the hub without ending
		// the dialogue.
		if(Script.quest.getQuestHelperState("ch3exitgate") == 2){
		ScriptShadows.dialogue_init("#100054", "#6240");
		ScriptShadows.dialogue_add_question("#111", "GateTaymuria517_03");
		}
		else {
		ScriptShadows.dialogue_init("#100054", "#6241");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");		
		}
	}
	public static void GateTaymuria517_03 () {
		// Same timing as the BSP gate: the teleport at t=1.5 s, the fade reversal at t=3.0 s and
		// controls back at t=4.0 s.
		Script.dialogue.endDialogue(true);
		ScriptShadows.fade_in(0,1);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.wait (1.5f,"dialogue_ataka","GateTaymuria517_04Blend");		
	}
	
	public static void GateTaymuria517_04Blend() {
		ScriptShadows.teleport_player("ch3_bc_teleportbox_tay");
		// The gate opens only while ch3_bc_taymuriagateopened is exactly 1, and the flag is then
		// set to 2, so the animations, obstacle removal and travel-point unlock run once unless
		// something resets it. With any other value the player is still moved but the gate is left
		// as it is.
		if (Script.quest.getQuestHelperState("ch3_bc_taymuriagateopened") == 1){
			Script.playHelperAnimation("ch3_bc_taymuriagate_left", "open");
			Script.playHelperAnimation("ch3_bc_taymuriagate_right", "open");
			ScriptShadows.remove_obstacle("ch3_bc_taymuriagate_kolizia");
			Script.obj.makeInteractable("ch3_bc_travelpoint_twilds", true);
			Script.quest.setQuestHelperState("ch3_bc_taymuriagateopened", 2);
		}
		ScriptShadows.wait (1.5f,"dialogue_ataka","GateTaymuria517_04");
	}
	
	public static void GateTaymuria517_04 () {	
		ScriptShadows.fade_out(0,1);		
		ScriptShadows.wait (1f,"dialogue_ataka","GateTaymuria517_05");
	}

	public static void GateTaymuria517_05 () {	
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
	}
	// ------------------
	// DEMON
	// ------------------	
	public static void Demon518_01 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6242");
		ScriptShadows.dialogue_add_question("#111", "Demon518_02");
	}	
	public static void Demon518_02 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6243");
		ScriptShadows.dialogue_add_question("#111", "Demon518_03");
	}	
	public static void Demon518_03 () {
		ScriptShadows.follow_player();
		// This step, Demon518_B01 and Demon518_B03 pass #100000 as the first key instead of
		// #100049, while the camera stays on the player.
		ScriptShadows.dialogue_init("#100000", "#6244");
		ScriptShadows.dialogue_add_question("#111", "Demon518_04");
	}
	public static void Demon518_04 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6245");
		ScriptShadows.dialogue_add_question("#111", "Demon518_05");
	}
	public static void Demon518_05 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6246");
		ScriptShadows.dialogue_add_question("#111", "Demon518_06");
	}
	public static void Demon518_06 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6247");
		ScriptShadows.dialogue_add_question("#111", "Demon518_07");
	}
	public static void Demon518_07 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6248");
		ScriptShadows.dialogue_add_question("#111", "Demon518_08");
	}
	public static void Demon518_08 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6249");
		ScriptShadows.dialogue_add_question("#111", "Demon518_09");
	}
	public static void Demon518_09 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6250");
		ScriptShadows.dialogue_add_question("#111", "Demon518_10");
	}
	public static void Demon518_10 () {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6251");
		ScriptShadows.dialogue_add_question("#111", "Demon518_11");
	}
	public static void Demon518_11 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6252");
		ScriptShadows.dialogue_add_question("#111", "Demon518_12");
		// All Demon state changes happen here, before the question in Demon518_13, so both answers
		// return to MainChoice with the same flags. ch3demonataka at 2 closes the Lust topics and
		// the scene entry in Start, switches Start to its fixed greeting and, once main3_8 is
		// above 1, opens Wilds.
		Script.quest.setQuestHelperState("ch3demon", 2);
		Script.quest.setQuestHelperState("ch3demonataka", 2);
		Script.quest.setQuestHelperState("ataka_demon", 2);
		Script.karma.increaseMercy();
	}
	public static void Demon518_12 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6253");
		ScriptShadows.dialogue_add_question("#111", "Demon518_13");
	}
	
	public static void Demon518_13 () {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6254");
		// Neither answer changes any flag; they differ only in the lines shown before returning to
		// MainChoice.
		ScriptShadows.dialogue_add_question("#6255", "Demon518_A01");	// PLAYER Q
		ScriptShadows.dialogue_add_question("#6256", "Demon518_B01");	// PLAYER Q
	}
	
	// ------------------
	// RIGHT ANSWER
	// ------------------
	
	public static void Demon518_A01() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6257");
		ScriptShadows.dialogue_add_question("#111", "Demon518_A02");
	}
	public static void Demon518_A02() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6258");
		ScriptShadows.dialogue_add_question("#111", "Demon518_A03");
	}
	public static void Demon518_A03() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6259");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
	}
	
	// ------------------
	// WRONG ANSWER
	// ------------------
	
	public static void Demon518_B01() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#6260");
		ScriptShadows.dialogue_add_question("#111", "Demon518_B02");
	}
	public static void Demon518_B02() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6261");
		ScriptShadows.dialogue_add_question("#111", "Demon518_B03");
	}
	public static void Demon518_B03() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#6262");
		ScriptShadows.dialogue_add_question("#111", "Demon518_B04");
	}
	public static void Demon518_B04() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6263");
		ScriptShadows.dialogue_add_question("#111", "Demon518_B05");
	}
	public static void Demon518_B05() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6264");
		ScriptShadows.dialogue_add_question("#111", "Demon518_B06");
	}
	public static void Demon518_B06() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6265");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
	}
	
	// ------------------
	// WILDS
	// ------------------
	public static void Wilds521_01() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6266");
		ScriptShadows.dialogue_add_question("#111", "Wilds521_02");
	}
	public static void Wilds521_02() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6267");
		ScriptShadows.dialogue_add_question("#111", "Wilds521_03");
	}
	public static void Wilds521_03() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6268");
		ScriptShadows.dialogue_add_question("#111", "Wilds521_04");
	}
	public static void Wilds521_04() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6269");
		ScriptShadows.dialogue_add_question("#111", "Wilds521_05");
	}
	public static void Wilds521_05() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6270");
		ScriptShadows.dialogue_add_question("#111", "Wilds521_06");
	}
	public static void Wilds521_06() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6271");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		Script.quest.setQuestHelperState("ataka_wilds", 2);
		// ch3cursedshaman at 2 opens the Shaman topic, as long as ataka_shaman is still 1.
		Script.quest.setQuestHelperState("ch3cursedshaman", 2);
	}
	
	// ------------------
	// CURSED SHAMAN
	// ------------------	
	public static void Shaman522_01() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6272");
		ScriptShadows.dialogue_add_question("#111", "Shaman522_02");
	}
	public static void Shaman522_02() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6273");
		ScriptShadows.dialogue_add_question("#111", "Shaman522_03");
	}
	public static void Shaman522_03() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6274");
		ScriptShadows.dialogue_add_question("#111", "Shaman522_04");
	}
	public static void Shaman522_04() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6275");
		ScriptShadows.dialogue_add_question("#111", "Shaman522_05");
	}
	public static void Shaman522_05() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6276");
		ScriptShadows.dialogue_add_question("#111", "Shaman522_06");
	}
	public static void Shaman522_06() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6277");
		ScriptShadows.dialogue_add_question("#111", "Shaman522_07");
	}
	public static void Shaman522_07() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6278");
		ScriptShadows.dialogue_add_question("#111", "Shaman522_08");
	}
	public static void Shaman522_08() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6279");
		ScriptShadows.dialogue_add_question("#111", "Shaman522_09");
	}
	public static void Shaman522_09() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6280");
		ScriptShadows.dialogue_add_question("#111", "Shaman522_10");
	}
	public static void Shaman522_10() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6281");
		ScriptShadows.dialogue_add_question("#111", "Shaman522_11");
	}
	public static void Shaman522_11() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6282");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		Script.quest.setQuestHelperState("ataka_shaman", 2);
		// Closes the topic and sets ch3densok to 2.
		Script.quest.setQuestHelperState("ch3densok", 2);
	}
	
	// ------------------
	// SERPENT CROWN
	// ------------------	
	public static void SerpentCrown523_01() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6283");
		ScriptShadows.dialogue_add_question("#111", "SerpentCrown523_02");
	}
	public static void SerpentCrown523_02() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6284");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// The item check in MainChoice still passes after this step, so this flag alone keeps the
		// topic out of the hub.
		Script.quest.setQuestHelperState("ataka_serpentcrown", 2);

	}
	
	// ------------------
	// HEART
	// ------------------	
	public static void Heart524_01() {
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#6285");
		ScriptShadows.dialogue_add_question("#111", "Heart524_02");
	}
	public static void Heart524_02() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6286");
		ScriptShadows.dialogue_add_question("#111", "Heart524_03");
	}
	public static void Heart524_03() {
		ScriptShadows.follow_actor("ch3_bc_ataka");
		ScriptShadows.dialogue_init("#100054", "#6287");
		ScriptShadows.dialogue_add_question("#111", "MainChoice");
		// Heart closes only its own flag.
		Script.quest.setQuestHelperState("ataka_heart", 2);

	}
	
	// ------------------
	// END OF CONVERSATION
	// ------------------	
	public static void End () {
		// Passes true to endDialogue, as the gate and hostage cutscenes do before their fades.
		Script.dialogue.endDialogue(true);
	}
}
