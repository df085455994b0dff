/*
 * Drives a branching conversation with ch1_h_krenze as a chain of static methods: each one sets a
 * single dialogue line with dialogue_init and uses dialogue_add_question to name, as a string, the
 * method that the "#111" answer leads to. Start and Main02 to Main12 play a linear scene with
 * carissa_ai, broken by CarissaLeave, which hides the dialogue, plays the gate and effect
 * sequence, and resumes in Main11 through ScriptShadows.wait. Choice is the hub. It offers one
 * entry per topic, based on quest and helper states. Every topic chain except Catacombs28 returns
 * to Choice after changing the state that controls its own entry, so the menu changes on the next
 * visit. Catacombs28 alone leads to End, which fades Krenze out and closes the dialogue through
 * two timed waits. Renaming any method breaks the string links that point to it.
 */
using UnityEngine;

/// <summary>
/// All members are static and the class keeps no fields. ScriptShadows.wait receives this class's
/// name as a string, so renaming the class breaks the timed steps in CarissaLeave and End.
/// </summary>
public class dialogue_krenze_main2 {

//************************************************************************************************************
//ENTYLET
//************************************************************************************************************ 

  public dialogue_krenze_main2() {
  }

  /// <summary>
  /// Entry point of the scene. It calls makeHostile with false on carissa_ai before anything else
  /// and calls showDialogue last, so the panel opens with line #3651 and its answer already set up.
  /// Main01 sets up the same node without these two calls.
  /// </summary>
  public static void Start() {
    Script.actor.makeHostile("carissa_ai", false);

    // carissa_ai is turned toward ch1_h_krenze once here. Later nodes only change the follow
    // target, until Main11 sets both actors' facing again after Carissa has moved.
    ScriptShadows.look_at("carissa_ai", "ch1_h_krenze");
    ScriptShadows.follow_actor("carissa_ai");

//init beszelgetes
    ScriptShadows.dialogue_init("#100043", "#3651");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Main02");

	Script.dialogue.showDialogue();
  }

  /// <summary>
  /// Same node as Start, without the hostility change and without opening the panel. It is for a
  /// caller that already has the dialogue shown.
  /// </summary>
  public static void Main01() {
    ScriptShadows.look_at("carissa_ai", "ch1_h_krenze");
    ScriptShadows.follow_actor("carissa_ai");

//init beszelgetes
    ScriptShadows.dialogue_init("#100043", "#3651");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Main02");
  }

  /// <summary>
  /// In this chain the follow target and the first argument of dialogue_init change together:
  /// carissa_ai goes with "#100043" and ch1_h_krenze with "#100042". A new node that swaps speaker
  /// needs both changed.
  /// </summary>
  public static void Main02() {
    ScriptShadows.follow_actor("ch1_h_krenze");
//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3652");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Main03");
  }

  /// <summary>
  /// Main02 and Main03 are consecutive Krenze lines, so the follow target stays on ch1_h_krenze and
  /// only the text id moves on, from #3652 to #3653.
  /// </summary>
  public static void Main03() {
    ScriptShadows.follow_actor("ch1_h_krenze");
//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3653");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Main04");
  }

  /// <summary>
  /// Switches back to carissa_ai for line #3654. The answer continues to Main05.
  /// </summary>
  public static void Main04() {
    ScriptShadows.follow_actor("carissa_ai");
//init beszelgetes
    ScriptShadows.dialogue_init("#100043", "#3654");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Main05");
  }

  public static void Main05() {
    ScriptShadows.follow_actor("ch1_h_krenze");
//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3655");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Main06");
  }

  public static void Main06() {
    ScriptShadows.follow_actor("carissa_ai");
//init beszelgetes
    ScriptShadows.dialogue_init("#100043", "#3656");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Main07");
  }

  /// <summary>
  /// Main07 and Main08 both keep the follow target on ch1_h_krenze, giving two Krenze lines in a
  /// row (#3657, #3658).
  /// </summary>
  public static void Main07() {
    ScriptShadows.follow_actor("ch1_h_krenze");
//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3657");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Main08");

  }

  public static void Main08() {
    ScriptShadows.follow_actor("ch1_h_krenze");
//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3658");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Main09");
  }

  public static void Main09() {
    ScriptShadows.follow_actor("carissa_ai");
//init beszelgetes
    ScriptShadows.dialogue_init("#100043", "#3659");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Main10");
  }

  /// <summary>
  /// Last node before the cutscene. Its answer calls CarissaLeave instead of another Main node, so
  /// the #3660 line is the last one shown before the dialogue panel is hidden.
  /// </summary>
  public static void Main10() {
    ScriptShadows.follow_actor("ch1_h_krenze");
//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3660");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "CarissaLeave");
  }

  /// <summary>
  /// Cutscene step between the two halves of the opening scene. It undoes the effects started by
  /// dialogue_krenze_start4, opens the iron gate, walks carissa_ai away, and after a 2-second wait
  /// hands control to Main11. The dialogue panel and player controls stay off for that whole wait.
  /// </summary>
  public static void CarissaLeave() {
    // Puts Krenze into the Stand_Breath animation state before the effects fade, so he does not
    // keep the previous pose while the chains disappear.
    Script.actor.setTrigger("ch1_h_krenze", "Stand_Breath");

    // castingFx and chainsFx are static fields of another class, read here. Each is checked for
    // null before its FadeOut, which runs over 3 seconds on all components; that is longer than
    // the 2-second wait at the end of this method, so the fade is still running when Main11
    // starts.
    if (dialogue_krenze_start4.castingFx != null) {
       dialogue_krenze_start4.castingFx.FadeOut(FX.ComponentMask.All, 3f);
    }
    if (dialogue_krenze_start4.chainsFx != null) {
      dialogue_krenze_start4.chainsFx.FadeOut(FX.ComponentMask.All, 3f);
    }

    // The chain_stop effect is attached to carissa_ai, not to a helper, so it plays where she
    // stands before move_to starts her walk.
    Script.fx.spawnFXOnActor("chain_stop_fx_spawner", "carissa_ai", false);
    // Controls and the dialogue panel are switched off here, and Main11 switches both back on. Any
    // path that returns from this cutscene without going through Main11 would leave them off.
    ScriptShadows.disable_controls();
    Script.dialogue.hideDialogue();

    // carissa_ai walks to the h_carissa_leavehelper point. follow_actor keeps the view on her
    // during the walk instead of on Krenze.
    ScriptShadows.move_to("carissa_ai", "h_carissa_leavehelper");
    ScriptShadows.follow_actor("carissa_ai");

    Script.fx.spawnFX("iron_gate_open_fx_spawner", "gate_a_r", false);

    // The two gate halves are handled the same way. Each helper and its ObjectAnimator is tested
    // with the implicit bool check, so a missing helper or animator only skips that half's "open"
    // animation instead of stopping the cutscene.
    Helper irongateArightCorner = Script.getHelper("gate_a_r");
    if (irongateArightCorner) {
      ObjectAnimator irongateArightCornerObjAnim = irongateArightCorner.GetComponent<ObjectAnimator>();
      if (irongateArightCornerObjAnim) irongateArightCornerObjAnim.PlayAnimation("open", true);
    }
    Helper irongateAleftCorner = Script.getHelper("gate_a_l");
    if (irongateAleftCorner) {
      ObjectAnimator irongateAleftCornerObjAnim = irongateAleftCorner.GetComponent<ObjectAnimator>();
      if (irongateAleftCornerObjAnim) irongateAleftCornerObjAnim.PlayAnimation("open", true);
    }

    // The collision for ch1_h_irongate_kolizia is removed after the open animations start, so the
    // passage becomes walkable in the same step as the gate visually opens.
    ScriptShadows.remove_obstacle("ch1_h_irongate_kolizia");

   //eltunteti a particle-deket
    ScriptShadows.stop_particle("fx_krenze_csvortex");
    ScriptShadows.stop_particle("fx_spellball01");

    // Resumes after 2 seconds by calling Main11 through this class's name and method name as
    // strings.
    ScriptShadows.wait(2f, "dialogue_krenze_main2", "Main11");
  }

  /// <summary>
  /// Restores what CarissaLeave turned off, in the reverse order: panel, then controls. Then it
  /// sets both actors to face each other from their new positions, because carissa_ai has moved
  /// since Start.
  /// </summary>
  public static void Main11() {
    ScriptShadows.show_dialogue();
    ScriptShadows.enable_controls();
    ScriptShadows.look_at("carissa_ai", "ch1_h_krenze");
    ScriptShadows.look_at("ch1_h_krenze", "carissa_ai");
    ScriptShadows.follow_actor("carissa_ai");

  //init beszelgetes
    ScriptShadows.dialogue_init("#100043", "#3661");
  //kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Main12");
  }

  /// <summary>
  /// Last linear node. Its answer goes to Choice, so from here on the conversation runs through the
  /// topic menu.
  /// </summary>
  public static void Main12() {
    ScriptShadows.follow_actor("ch1_h_krenze");
//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3662");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Choice");
  }

  /// <summary>
  /// Passed to moveTo in Choice as a delegate. It disables carissa_ai and calls enableActor with
  /// false for devourer_carissa, so both actors are handled together once moveTo invokes it.
  /// </summary>
  public static void DisableCarissa() {
    ScriptShadows.disable_actor("carissa_ai");
    Script.actor.enableActor(false, "devourer_carissa");
  }

//*********************************************************************************************
//ALTALANOS RESZ
//*********************************************************************************************
  public static void Choice() {
    // Hub node, re-entered at the end of every topic chain except Catacombs28. It rebuilds the
    // answer list from quest states on each visit, so states changed inside a chain take effect
    // the next time the menu is built.
    ScriptShadows.follow_actor("ch1_h_krenze");
    ScriptShadows.look_at_player("ch1_h_krenze");

    // Each of the three players is checked separately. Every enabled one turns toward Krenze, and
    // disabled ones are left as they are.
    if (ScriptShadows.is_enabled_player("Kalig")) {
      ScriptShadows.player_look_at("ch1_h_krenze");
    }

    if (ScriptShadows.is_enabled_player("eria")) {
      ScriptShadows.player_look_at("ch1_h_krenze");
    }

    if (ScriptShadows.is_enabled_player("archer")) {
      ScriptShadows.player_look_at("ch1_h_krenze");
    }

    // One-time branch. It runs only while the dialogue_krenze_carissa helper state is 1 and sets
    // that state to 2 before leaving, so later visits to Choice take the random greeting instead.
    // On the first visit it also finishes main1_6 with 3, grants 100 exp, enables saving and sends
    // carissa_ai to h_carissa_spawner with DisableCarissa as the moveTo callback.
    if (Script.quest.getQuestHelperState("dialogue_krenze_carissa") == 1) {   //ch1_intro 3/10-es quest
      Script.quest.setQuestFinished("main1_6", 3);								//ch1_main 8/3-as quest
//exp hozzaadasa
      ScriptShadows.add_exp(100);
//save engedelyezese
      ScriptShadows.enable_save();
//carissa a csopper kapu mellett vart
      Script.actor.moveTo("carissa_ai", "h_carissa_spawner", DisableCarissa);
//lezartuk, hogy carissa a csopperkapunal vart
      Script.quest.setQuestHelperState("dialogue_krenze_carissa", 2);
      // Greeting used only for that first visit. It replaces the random greeting below.
      ScriptShadows.dialogue_init("#100042", "#3663");
    } else {
      // Picks one of three greeting lines by comparing the value from random(1, 3) with 1, 2 and 3
      // in separate ifs. For example, a result of 2 selects #3895.
      int greetingIndex = ScriptShadows.random(1, 3);
	  //valasz a krenze-nek
      if (greetingIndex == 1) {
        ScriptShadows.dialogue_init("#100042", "#3897");
      }
      if (greetingIndex == 2) {
        ScriptShadows.dialogue_init("#100042", "#3895");
      }
      if (greetingIndex == 3) {
        ScriptShadows.dialogue_init("#100042", "#3896");
      }
    }

    // The ch1Carissa helper state moves the menu through its topics. With 1, Demon21 is offered
    // and its last node sets 2. With 2, Carissa22 is offered and its last node sets 3. At 3
    // neither entry appears.
    if (Script.quest.getQuestHelperState("ch1Carissa") == 1) {   //ch1_intro 3/11-es quest
    	ScriptShadows.dialogue_add_question("#3664", "Demon21_01");
    }

    if (Script.quest.getQuestHelperState("ch1Carissa") == 2) {   //ch1_intro 3/11-es quest
    	ScriptShadows.dialogue_add_question("#3665", "Carissa22_01");
    }

    // ch1Mara works the same way. State 1 offers Valkarin23, whose fifth node sets 2. State 2
    // offers Mara24, which sets 3 at its end.
    if (Script.quest.getQuestHelperState("ch1Mara") == 1) {   //ch1_nemek 2/11-es quest
    	ScriptShadows.dialogue_add_question("#3666", "Valkarin23_01");
    }

    if (Script.quest.getQuestHelperState("ch1Mara") == 2) {   //ch1_nemek 2/11-es quest
    	ScriptShadows.dialogue_add_question("#3667", "Mara24_01");
    }

    // main1_7 state 1 offers Escape25, and Escape25_05 sets it to 2. That removes this entry and
    // makes the Catacombs28 entry below appear on the next visit.
    if (Script.quest.getQuestState("main1_7") == 1) {   //ch1_main 8/6-os quest
    	ScriptShadows.dialogue_add_question("#3668", "Escape25_01");
    }

    // Both conditions must hold: Kalig enabled and main1_5A at 2. Nemek26_12 sets main1_5A to 3,
    // which removes the entry for good.
    if (ScriptShadows.is_enabled_player("Kalig") && Script.quest.getQuestState("main1_5A") == 2) {   //ch1_main 6A/3-as quest
    	ScriptShadows.dialogue_add_question("#3669", "Nemek26_01");
    }

    // The irritating helper state 1 offers this topic, and Irritating27_05 sets it to 2, so it is
    // asked once.
    if (Script.quest.getQuestHelperState("irritating") == 1) {   //ch1_intro 3/12-es quest
    	ScriptShadows.dialogue_add_question("#3670", "Irritating27_01");
    }

    // Only entry whose chain ends in End instead of Choice. Choosing it closes the conversation.
    if (Script.quest.getQuestState("main1_7") == 2) {   //ch1_main 8/7-es quest
    	ScriptShadows.dialogue_add_question("#3671", "Catacombs28_01");
    }
  }

//*********************************************************************************************
//Demon21
//*********************************************************************************************
  public static void Demon21_01() {
  	// Player lines use follow_player and the "#100000" speaker id, where Krenze's lines use
  	// follow_actor("ch1_h_krenze") and "#100042".
  	ScriptShadows.follow_player();
//init beszelgetes
    ScriptShadows.dialogue_init("#100000", "#3689");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Demon21_02");
  }

  public static void Demon21_02() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3690");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Demon21_03");
  }

  public static void Demon21_03() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3691");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Demon21_04");
  }

  public static void Demon21_04() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3692");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Choice");
    // The state change is placed after the answer is registered. Choice reads it only when the
    // answer is taken, so the order inside this method does not matter, and the next menu offers
    // Carissa22 instead of Demon21.
    Script.quest.setQuestHelperState("ch1Carissa", 2);
  }

//*********************************************************************************************
//Carissa22
//*********************************************************************************************
  public static void Carissa22_01() {
  	// Carissa22 alternates player (#3693, #3695) and Krenze lines (#3694, #3696 to #3698) by
  	// switching between follow_player and follow_actor.
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100000", "#3693");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Carissa22_02");
  }

  public static void Carissa22_02() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3694");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Carissa22_03");
  }

  public static void Carissa22_03() {
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100000", "#3695");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Carissa22_04");
  }

  public static void Carissa22_04() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3696");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Carissa22_05");
  }

  public static void Carissa22_05() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3697");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Carissa22_06");
  }

  public static void Carissa22_06() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3698");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Choice");
    // Sets ch1Carissa to 3, which matches neither test in Choice, so no Carissa topic is offered
    // again.
    Script.quest.setQuestHelperState("ch1Carissa", 3);
  }

//*********************************************************************************************
//Valkarin23
//*********************************************************************************************
  public static void Valkarin23_01() {
  	// Start of the Valkarin23 chain offered when ch1Mara is 1. It can branch into Jasker nodes
  	// twice, at Valkarin23_04 and Valkarin23_07.
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100000", "#3699");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Valkarin23_02");
  }

  public static void Valkarin23_02() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3700");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Valkarin23_03");
  }

  public static void Valkarin23_03() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3701");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Valkarin23_04");
  }

  public static void Valkarin23_04() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3702");
//kerdes hozzaadasanak parancsa

	//ha csak jasker aktiv a valaszadas jasker-nek szol
	if (ScriptShadows.is_enabled_player("archer")) {
	    // The test looks only at whether "archer" is enabled. With archer enabled the answer
	    // detours through Valkarin23_Jasker01 and Jasker02, which rejoin at Valkarin23_05;
	    // otherwise it goes straight to Valkarin23_05.
	    ScriptShadows.dialogue_add_question("#111", "Valkarin23_Jasker01");
	} else {
	    ScriptShadows.dialogue_add_question("#111", "Valkarin23_05");
	}
  }

  public static void Valkarin23_Jasker01() {
  	// Jasker lines use speaker id "#100022" with follow_player.
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100022", "#3706");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Valkarin23_Jasker02");
  }

  public static void Valkarin23_Jasker02() {
  	ScriptShadows.follow_actor("ch1_h_krenze");
//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3707");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Valkarin23_05");
  }

  public static void Valkarin23_05() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3703");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Valkarin23_06");
    // The state moves to 2 here in the middle of the chain, not at its end. Because Choice reads
    // it only on the next visit, the remaining nodes still play, and afterwards Mara24 is offered
    // instead of Valkarin23.
    Script.quest.setQuestHelperState("ch1Mara", 2);
  }

  public static void Valkarin23_06() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3704");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Valkarin23_07");
  }

  public static void Valkarin23_07() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3705");
//kerdes hozzaadasanak parancsa

	//ha csak jasker aktiv a valaszadas jasker-nek szol
	if (ScriptShadows.is_enabled_player("archer")) {
	    // Second archer check. With archer enabled the chain ends through Jasker03 to Jasker05
	    // before returning to Choice; without it, this node returns to Choice directly.
	    ScriptShadows.dialogue_add_question("#111", "Valkarin23_Jasker03");
	} else {
	    ScriptShadows.dialogue_add_question("#111", "Choice");
	}
  }

  public static void Valkarin23_Jasker03() {
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100022", "#3708");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Valkarin23_Jasker04");
  }

  /// <summary>
  /// Jasker03 and Jasker04 are two player-side lines in a row (#3708, #3709), both with
  /// follow_player.
  /// </summary>
  public static void Valkarin23_Jasker04() {
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100022", "#3709");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Valkarin23_Jasker05");
  }

  public static void Valkarin23_Jasker05() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3710");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Choice");
  }

//*********************************************************************************************
//Mara24
//*********************************************************************************************
  public static void Mara24_01() {
  	// Start of the Mara24 chain offered when ch1Mara is 2. Its main path runs 01, 02, 03, 04, 05
  	// and back to Choice.
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100000", "#3711");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Mara24_02");
  }

  public static void Mara24_02() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3712");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Mara24_03");
  }

  public static void Mara24_03() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3713");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Mara24_04");
  }

  /// <summary>
  /// The Evia nodes form their own chain (Evia01 to Evia04) with speaker id "#100001" on the player
  /// side. It rejoins the main path at Mara24_04.
  /// </summary>
  public static void Mara24_Evia01() {
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100001", "#3716");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Mara24_Evia02");
  }

  public static void Mara24_Evia02() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3717");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Mara24_Evia03");
  }

  public static void Mara24_Evia03() {
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100001", "#3718");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Mara24_Evia04");
  }

  public static void Mara24_Evia04() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3719");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Mara24_04");
  }

  public static void Mara24_04() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3714");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Mara24_05");
  }

  public static void Mara24_05() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3715");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Choice");
    // Sets ch1Mara to 3, past both values Choice tests, which closes this pair of topics.
    Script.quest.setQuestHelperState("ch1Mara", 3);
  }

//*********************************************************************************************
//Escape25
//*********************************************************************************************
  public static void Escape25_01() {
  	// Start of the Escape25 chain, offered while main1_7 is 1. It grants an item, can detour
  	// through Kalig lines, and advances several quests before returning to Choice.
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100000", "#3672");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Escape25_02");
  }

  public static void Escape25_02() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3673");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Escape25_03");
  }

  public static void Escape25_03() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3674");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Escape25_04");
    // special_skullkey is added while line #3674 is set up, so the item arrives as this line is
    // shown, before the Kalig check in the next node.
    ScriptShadows.add_item("special_skullkey", string.Empty, null, false);
  }

  public static void Escape25_04() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3675");
//kerdes hozzaadasanak parancsa

	//van Kalig a csapatban
	if (ScriptShadows.is_enabled_player("Kalig")) {
	    // With Kalig enabled, four extra nodes (Kalig01 to Kalig04, using speaker "#100027") run
	    // before rejoining at Escape25_05; otherwise the chain goes there directly.
	    ScriptShadows.dialogue_add_question("#111", "Escape25_Kalig01");
	} else {
	    ScriptShadows.dialogue_add_question("#111", "Escape25_05");
	}
  }

  public static void Escape25_Kalig01() {
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100027", "#3679");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Escape25_Kalig02");
  }

  public static void Escape25_Kalig02() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3680");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Escape25_Kalig03");
  }

  public static void Escape25_Kalig03() {
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100027", "#3681");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Escape25_Kalig04");
  }

  public static void Escape25_Kalig04() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3682");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Escape25_05");
  }

  public static void Escape25_05() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3676");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Escape25_06");
    // Quest changes for this topic happen together: main1_3 is finished with 9, 50 exp is granted,
    // and main1_7 is set to state 2 and made active. State 2 is what Choice uses to swap the
    // Escape25 entry for Catacombs28.
    Script.quest.setQuestFinished("main1_3", 9); //ch1_main 3/9-es quest
    ScriptShadows.add_exp(50);
    Script.quest.setQuestState("main1_7", 2); //ch1_main 8/7-es quest
    Script.quest.setQuestActive("main1_7", true); //ch1_main 8/7-es quest
  }

  public static void Escape25_06() {
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100000", "#3677");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Escape25_07");
  }

  public static void Escape25_07() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3678");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Choice");
  }

//*********************************************************************************************
//Nemek26
//*********************************************************************************************
  public static void Nemek26_01() {
  	// Start of the Nemek26 chain, reached only with Kalig enabled. It mixes player lines under
  	// "#100000", Kalig lines under "#100027" (the same id used in the Escape25 Kalig nodes) and
  	// Krenze lines.
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100000", "#3720");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Nemek26_02");
  }

  public static void Nemek26_02() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3721");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Nemek26_03");
  }

  /// <summary>
  /// Nemek26_03 to Nemek26_05 keep follow_player while the speaker id alternates between "#100027"
  /// and "#100000", so the view stays on the player side across three lines.
  /// </summary>
  public static void Nemek26_03() {
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100027", "#3722");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Nemek26_04");
  }

  public static void Nemek26_04() {
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100000", "#3723");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Nemek26_05");
  }

  public static void Nemek26_05() {
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100027", "#3724");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Nemek26_06");
  }

  public static void Nemek26_06() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3725");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Nemek26_07");
  }

  public static void Nemek26_07() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3726");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Nemek26_08");
  }

  public static void Nemek26_08() {
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100000", "#3727");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Nemek26_09");
  }

  public static void Nemek26_09() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3728");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Nemek26_10");
  }

  public static void Nemek26_10() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3729");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Nemek26_11");
  }

  public static void Nemek26_11() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3730");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Nemek26_12");
  }

  public static void Nemek26_12() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3731");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Choice");
    // Moving main1_5A to 3 fails the Choice test for this topic, which needs state 2. End applies
    // the same value when Kalig is enabled.
    Script.quest.setQuestState("main1_5A", 3); //ch1_main 6A/3-as quest igy nem kell visszamenni a iron_barred_gate_shed kapunál <-- igy elrejtjuk a nemek-es questet
    // Sets the ch1nemeksearch helper to 2 together with the quest state, so both change in the
    // same step as the last Nemek26 line.
    Script.quest.setQuestHelperState("ch1nemeksearch", 2);
  }

//*********************************************************************************************
//Irritating27
//*********************************************************************************************
  public static void Irritating27_01() {
  	// Start of the Irritating27 chain, offered while the irritating helper is 1. It alternates
  	// player and Krenze lines over five nodes.
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100000", "#3732");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Irritating27_02");
  }

  public static void Irritating27_02() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3733");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Irritating27_03");
  }

  public static void Irritating27_03() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3734");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Irritating27_04");
  }

  public static void Irritating27_04() {
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100000", "#3735");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Irritating27_05");
  }

  public static void Irritating27_05() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3736");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Choice");
    // Sets irritating to 2, which removes the entry from the next menu.
    Script.quest.setQuestHelperState("irritating", 2);
  }

//*********************************************************************************************
//Catacombs28
//*********************************************************************************************
  public static void Catacombs28_01() {
  	// Start of the Catacombs28 chain, offered once main1_7 is 2. Unlike the other topics it does
  	// not return to Choice.
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100000", "#3683");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Catacombs28_02");
  }

  public static void Catacombs28_02() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3684");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Catacombs28_03");
  }

  public static void Catacombs28_03() {
  	ScriptShadows.follow_player();

//init beszelgetes
    ScriptShadows.dialogue_init("#100000", "#3685");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Catacombs28_04");
  }

  public static void Catacombs28_04() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3686");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Catacombs28_05");
  }

  public static void Catacombs28_05() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3687");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "Catacombs28_06");
  }

  /// <summary>
  /// Final spoken line. Its answer calls End, so after this node the menu is not rebuilt and the
  /// conversation closes.
  /// </summary>
  public static void Catacombs28_06() {
  	ScriptShadows.follow_actor("ch1_h_krenze");

//init beszelgetes
    ScriptShadows.dialogue_init("#100042", "#3688");
//kerdes hozzaadasanak parancsa
    ScriptShadows.dialogue_add_question("#111", "End");
  }

//****************************************************************
//*	VEGE
//****************************************************************
  public static void End() {
    // Applies the same main1_5A value as Nemek26_12 when Kalig is enabled, so the Nemek26 topic
    // cannot be reached later even if it was never chosen.
    if (ScriptShadows.is_enabled_player("Kalig")) {
 		Script.quest.setQuestState("main1_5A", 3); //ch1_main 6A/3-as quest igy nem kell visszamenni a iron_barred_gate_shed kapunál <-- igy elrejtjuk a nemek-es questet
    }

    // The panel is hidden before Krenze's exit animation, effect and fade start, so the exit plays
    // without dialogue on screen.
    Script.dialogue.hideDialogue();
    Script.actor.setTrigger("ch1_h_krenze", "MagicStart");
    Script.fx.spawnFXOnActor("krenze_disappear_spawner", "ch1_h_krenze", true);
    // The fade runs for 2.5 seconds. The waits below add up to 3.5 seconds (0.5 plus 3) before
    // End03 disables the actor, so the fade finishes first.
    Script.actor.fadeOut("ch1_h_krenze", 2.5f);
    ScriptShadows.enable_save(); //save engedelyezese
    // Saving is enabled here, but the autosave happens only in End03, after both waits.
    ScriptShadows.wait(0.5f, "dialogue_krenze_main2", "End02");
  }

  public static void End02() {
    // Second timed step. It only waits 3 seconds and then calls End03 by name.
    ScriptShadows.wait(3f, "dialogue_krenze_main2", "End03");
  }

  public static void End03() {
  	// Ends the dialogue, disables ch1_h_krenze after his fade has completed, and then triggers an
  	// autosave, in that order.
  	Script.dialogue.endDialogue(true);
    ScriptShadows.disable_actor("ch1_h_krenze");
    ScriptShadows.autosave(false);
  }
}
