/*
 * Runs a cutscene where shade actors appear one per moon totem the player holds. Each shade's
 * dialogue consumes its totem and raises the quest helper counter "ch3_moontotem_counter". Control
 * moves from step to step through dialogue answer callbacks. Start picks the lowest-numbered totem
 * held, and each shade's reply leads to the next higher totem, then to a four-step final sequence
 * when the counter is exactly 5, or else to a routine that hides the visible shades. The only
 * state shared between steps is the player's inventory, the quest helper counter and whether each
 * shade actor is active.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using FullSerializer;
using UnityEngine;

/// <summary>
/// All members are static and the class has no fields, so every call reads progress fresh from the
/// inventory and quest state.
/// </summary>
public class dialogue_shades_moontotems {

	/// <summary>
	/// Locks player controls and cutscene skipping, then starts the reveal for the first totem
	/// found. Each reveal coroutine turns both back on later. If no totem is held, none of the
	/// branches run and nothing re-enables them here.
	/// </summary>
	public static void Start (){
		Script.dialogue.hideDialogue ();
		ScriptShadows.disable_controls ();
		ScriptShadows.disable_cutscene_skip ();
		// The checks run in ascending totem order and each ends with return, so only one reveal
		// starts. Holding totems 02 and 04, for example, starts the new-shade reveal, and 04 is
		// reached later through that shade's reply.
		if(ScriptShadows.has_item("special_moontotem01"))
		{
			Game.DoCoroutine(StartWaningShadeCo(0.0f));
			return;
		}
		if(ScriptShadows.has_item("special_moontotem02"))
		{
			Game.DoCoroutine(StartNewShadeCo(0.0f));
			return;
		}
		if(ScriptShadows.has_item("special_moontotem03"))
		{
			Game.DoCoroutine(StartWaxingShadeCo(0.0f));
			return;
		}
		if(ScriptShadows.has_item("special_moontotem04"))
		{
			Game.DoCoroutine(StartFullShadeCo(0.0f));
			return;
		}
	}

	/// <summary>
	/// These parameterless void wrappers let a coroutine step be handed to dialogue_add_question as
	/// an answer callback. Each one starts its coroutine through Game.DoCoroutine with no delay.
	/// </summary>
	public static void StartWaningShade()
	{
		Game.DoCoroutine(StartWaningShadeCo(0.0f));
	}

	public static void StartNewShade()
	{
		Game.DoCoroutine(StartNewShadeCo(0.0f));
	}
	public static void StartWaxingShade()
	{
		Game.DoCoroutine(StartWaxingShadeCo(0.0f));
	}
	public static void StartFullShade()
	{
		Game.DoCoroutine(StartFullShadeCo(0.0f));		
	}

	/// <summary>
	/// The reveal takes delay + 0.5 + 0.5 + 1.0 + 1.0 seconds, which is 3 seconds at zero delay,
	/// before the dialogue opens.
	/// </summary>
	public static System.Collections.IEnumerator StartWaningShadeCo(float delay)
	{
		yield return new WaitForSeconds(delay); 

		// The actor is moved to its spawn marker before the camera follows it and before the show
		// effect is spawned on it, so both happen at the new position.
		Script.actor.actorTeleport (Game.Instance.GetActor ("shade_waning"),"ch3_tay_barrowspawn_waning");
		ScriptShadows.follow_actor ("shade_waning");
		yield return new WaitForSeconds(0.5f);
		Script.fx.spawnFXOnActor("fx_shade_show","shade_waning",false);
		ScriptShadows.player_look_at ("ch3_tay_barrowspawn_waning");

		yield return new WaitForSeconds(0.5f);
		
		Script.actor.fadeIn ("shade_waning", 1.0f);
		
		yield return new WaitForSeconds(1.0f);
		
		// The actor is enabled once its one-second fade-in has had time to finish.
		// FinalTotem_01_Co later relies on this active state to skip a second reveal.
		Script.actor.enableActor (true, "shade_waning");
		ScriptShadows.look_at_player ("shade_waning");
		ScriptShadows.follow_actor ("shade_waning");
		
		// This undoes the disable_controls and disable_cutscene_skip calls made in Start, or in
		// the previous step of the chain.
		ScriptShadows.enable_controls ();
		ScriptShadows.enable_cutscene_skip ();
		
		yield return new WaitForSeconds (1.0f);
		ScriptShadows.dialogue_init ("#100090", "#11055");

		// Adds one to the counter but never lets it go past 5. A stored value of 4 becomes 5; a
		// stored 5 becomes 6 and is clamped back to 5.
		int temp_mode = Script.quest.getQuestHelperState ("ch3_moontotem_counter");
		temp_mode++;
		if(temp_mode > 5)
		{
			temp_mode = 5;
		}
		Script.quest.setQuestHelperState ("ch3_moontotem_counter", temp_mode);
		// The totem is taken and the experience granted as soon as the dialogue opens, before the
		// player picks the reply.
		ScriptShadows.remove_item ("special_moontotem01", 1);
		ScriptShadows.add_exp (10000);				
		// Picks a single reply for this dialogue: the next totem still held, then the final
		// sequence, then the hide routine. Only totems numbered above this one are checked,
		// because lower ones are handled first by the ascending order in Start.
		if(ScriptShadows.has_item("special_moontotem02"))
		{
			ScriptShadows.dialogue_add_question ("#111", StartNewShade);
		}
		else if(ScriptShadows.has_item("special_moontotem03"))
		{
			ScriptShadows.dialogue_add_question ("#111", StartWaxingShade);
		}
		else if(ScriptShadows.has_item("special_moontotem04"))
		{
			ScriptShadows.dialogue_add_question ("#111", StartFullShade);
		}
		else if(Script.quest.getQuestHelperState ("ch3_moontotem_counter") == 5)
		{
			ScriptShadows.dialogue_add_question ("#111", FinalTotemStart);
		}
		else
		{
			ScriptShadows.dialogue_add_question ("#111", EndHideShades);	
		}

	}

	public static System.Collections.IEnumerator StartNewShadeCo(float delay)
	{
		yield return new WaitForSeconds(delay); 
		
		// This coroutine runs from the previous shade's reply, so that shade's open dialogue is
		// hidden before the next reveal starts.
		Script.dialogue.hideDialogue ();
		
		Script.actor.actorTeleport (Game.Instance.GetActor ("shade_new"),"ch3_tay_barrowspawn_new");
		ScriptShadows.follow_actor ("shade_new");
		yield return new WaitForSeconds(0.5f);
		Script.fx.spawnFXOnActor("fx_shade_show","shade_new",false);
		ScriptShadows.player_look_at ("ch3_tay_barrowspawn_new");
		
		yield return new WaitForSeconds(0.5f);
		
		Script.actor.fadeIn ("shade_new", 1.0f);
		
		yield return new WaitForSeconds(1.0f);
		
		Script.actor.enableActor (true, "shade_new");
		ScriptShadows.look_at_player ("shade_new");
		ScriptShadows.follow_actor ("shade_new");
		
		ScriptShadows.enable_controls ();
		ScriptShadows.enable_cutscene_skip ();
		
		yield return new WaitForSeconds (1.0f);
		ScriptShadows.dialogue_init ("#100090", "#11056");
		
		int temp_mode = Script.quest.getQuestHelperState ("ch3_moontotem_counter");
		temp_mode++;
		if(temp_mode > 5)
		{
			temp_mode = 5;
		}
		Script.quest.setQuestHelperState ("ch3_moontotem_counter", temp_mode);
		ScriptShadows.remove_item ("special_moontotem02", 1);
		ScriptShadows.add_exp (10000);				
		// Totem 01 is not checked here. The ascending order of Start and of the waning reply means
		// it has already been handled before this shade is reached.
		if(ScriptShadows.has_item("special_moontotem03"))
		{
			ScriptShadows.dialogue_add_question ("#111", StartWaxingShade);
		}
		else if(ScriptShadows.has_item("special_moontotem04"))
		{
			ScriptShadows.dialogue_add_question ("#111", StartFullShade);
		}
		else if(Script.quest.getQuestHelperState ("ch3_moontotem_counter") == 5)
		{
			ScriptShadows.dialogue_add_question ("#111", FinalTotemStart);
		}
		else
		{
			ScriptShadows.dialogue_add_question ("#111", EndHideShades);	
		}
	}

	public static System.Collections.IEnumerator StartWaxingShadeCo(float delay)
	{
		yield return new WaitForSeconds(delay); 
		
		Script.dialogue.hideDialogue ();
		
		Script.actor.actorTeleport (Game.Instance.GetActor ("shade_waxing"),"ch3_tay_barrowspawn_waxing");
		ScriptShadows.follow_actor ("shade_waxing");
		yield return new WaitForSeconds(0.5f);
		Script.fx.spawnFXOnActor("fx_shade_show","shade_waxing",false);
		ScriptShadows.player_look_at ("ch3_tay_barrowspawn_waxing");
		
		yield return new WaitForSeconds(0.5f);
		
		Script.actor.fadeIn ("shade_waxing", 1.0f);
		
		yield return new WaitForSeconds(1.0f);
		
		Script.actor.enableActor (true, "shade_waxing");
		ScriptShadows.look_at_player ("shade_waxing");
		ScriptShadows.follow_actor ("shade_waxing");
		
		ScriptShadows.enable_controls ();
		ScriptShadows.enable_cutscene_skip ();
		
		yield return new WaitForSeconds (1.0f);
		ScriptShadows.dialogue_init ("#100090", "#11057");
		
		int temp_mode = Script.quest.getQuestHelperState ("ch3_moontotem_counter");
		temp_mode++;
		if(temp_mode > 5)
		{
			temp_mode = 5;
		}
		Script.quest.setQuestHelperState ("ch3_moontotem_counter", temp_mode);
		ScriptShadows.remove_item ("special_moontotem03", 1);
		ScriptShadows.add_exp (10000);				
		// Only totem 04 can still follow the waxing shade.
		if(ScriptShadows.has_item("special_moontotem04"))
		{
			ScriptShadows.dialogue_add_question ("#111", StartFullShade);
		}
		else if(Script.quest.getQuestHelperState ("ch3_moontotem_counter") == 5)
		{
			ScriptShadows.dialogue_add_question ("#111", FinalTotemStart);
		}
		else
		{
			ScriptShadows.dialogue_add_question ("#111", EndHideShades);	
		}
	}

	public static System.Collections.IEnumerator StartFullShadeCo(float delay)
	{
		yield return new WaitForSeconds(delay); 
		
		Script.dialogue.hideDialogue ();
		
		Script.actor.actorTeleport (Game.Instance.GetActor ("shade_full"),"ch3_tay_barrowspawn_full");
		ScriptShadows.follow_actor ("shade_full");
		yield return new WaitForSeconds(0.5f);
		Script.fx.spawnFXOnActor("fx_shade_show","shade_full",false);
		ScriptShadows.player_look_at ("ch3_tay_barrowspawn_full");
		
		yield return new WaitForSeconds(0.5f);
		
		Script.actor.fadeIn ("shade_full", 1.0f);
		
		yield return new WaitForSeconds(1.0f);
		
		Script.actor.enableActor (true, "shade_full");
		ScriptShadows.look_at_player ("shade_full");
		ScriptShadows.follow_actor ("shade_full");
		
		ScriptShadows.enable_controls ();
		ScriptShadows.enable_cutscene_skip ();
		
		yield return new WaitForSeconds (1.0f);
		ScriptShadows.dialogue_init ("#100090", "#11058");

		int temp_mode = Script.quest.getQuestHelperState ("ch3_moontotem_counter");
		temp_mode++;
		if(temp_mode > 5)
		{
			temp_mode = 5;
		}
		Script.quest.setQuestHelperState ("ch3_moontotem_counter", temp_mode);
		ScriptShadows.remove_item ("special_moontotem04", 1);
		ScriptShadows.add_exp (10000);				
		// The full-moon shade is last in order, so its reply goes either to the final sequence or
		// to the hide routine.
		if(Script.quest.getQuestHelperState ("ch3_moontotem_counter") == 5)
		{
			ScriptShadows.dialogue_add_question ("#111", FinalTotemStart);
		}
		else
		{
			ScriptShadows.dialogue_add_question ("#111", EndHideShades);	
		}
	}

	/// <summary>
	/// Opens the waning shade's dialogue directly, with no teleport, effect or fade. It assumes the
	/// shade is already placed and visible. It applies the same capped counter update as the
	/// coroutine path, but its replies lead to the *_Start variants, not the coroutine reveals.
	/// </summary>
	public static void Shade_Waning_01()
	{
		ScriptShadows.show_dialogue ();
		
		ScriptShadows.enable_controls ();
		ScriptShadows.enable_cutscene_skip ();
		ScriptShadows.look_at_player ("shade_waning");
		ScriptShadows.player_look_at ("shade_waning");
		ScriptShadows.follow_actor ("shade_waning");
		ScriptShadows.dialogue_init ("#100090", "#11055");		
		// Capped at 5, the same as in the coroutine reveals.
		int temp_mode = Script.quest.getQuestHelperState ("ch3_moontotem_counter");
		temp_mode++;
		if(temp_mode > 5)
		{
			temp_mode = 5;
		}
		Script.quest.setQuestHelperState ("ch3_moontotem_counter", temp_mode);
		ScriptShadows.remove_item ("special_moontotem01", 1);
		ScriptShadows.add_exp (10000);		
		if(ScriptShadows.has_item("special_moontotem02"))
		{
			// These callbacks continue on the non-coroutine path, whose steps only turn the camera
			// and player toward a shade.
			ScriptShadows.dialogue_add_question ("#111", Shade_New_Start);
		}
		else if(ScriptShadows.has_item("special_moontotem03"))
		{
			ScriptShadows.dialogue_add_question ("#111", Shade_Waxing_Start);
		}
		else if(ScriptShadows.has_item("special_moontotem04"))
		{
			ScriptShadows.dialogue_add_question ("#111", Shade_Full_Start);
		}
		else if(Script.quest.getQuestHelperState ("ch3_moontotem_counter") == 5)
		{
			ScriptShadows.dialogue_add_question ("#111", FinalTotemStart);
		}
		else
		{
			ScriptShadows.dialogue_add_question ("#111", EndHideShades);	
		}
	}

	/// <summary>
	/// Locks controls, points the shade, camera and player at each other, then opens the dialogue
	/// 0.2 seconds later through Shade_New_01.
	/// </summary>
	public static void Shade_New_Start()
	{
		ScriptShadows.disable_controls ();
		ScriptShadows.disable_cutscene_skip ();
		
		ScriptShadows.look_at_player ("shade_new");
		ScriptShadows.follow_actor ("shade_new");
		ScriptShadows.player_look_at ("shade_new");
		Script.CallWithDelay (0.2f, Shade_New_01);
	}

	/// <summary>
	/// Re-enables the controls locked in Shade_New_Start and opens the new shade's dialogue.
	/// </summary>
	public static void Shade_New_01()
	{
		ScriptShadows.show_dialogue ();
		
		ScriptShadows.enable_controls ();
		ScriptShadows.enable_cutscene_skip ();		
		ScriptShadows.look_at_player ("shade_new");
		ScriptShadows.player_look_at ("shade_new");
		ScriptShadows.follow_actor ("shade_new");
		ScriptShadows.dialogue_init ("#100090", "#11056");
		
		// This increment has no cap at 5. A value of 4 becomes 5 and takes the final branch; a
		// value of 5 becomes 6, fails the equality test below and falls through to EndHideShades.
		int temp_mode = Script.quest.getQuestHelperState ("ch3_moontotem_counter");
		temp_mode++;
		Script.quest.setQuestHelperState ("ch3_moontotem_counter", temp_mode);
		ScriptShadows.remove_item ("special_moontotem02", 1);
		ScriptShadows.add_exp (10000);
		if(ScriptShadows.has_item("special_moontotem03"))
		{
			ScriptShadows.dialogue_add_question ("#111", Shade_Waxing_Start);
		}
		else if(ScriptShadows.has_item("special_moontotem04"))
		{
			ScriptShadows.dialogue_add_question ("#111", Shade_Full_Start);
		}
		else if(Script.quest.getQuestHelperState ("ch3_moontotem_counter") == 5)
		{
			ScriptShadows.dialogue_add_question ("#111", FinalTotemStart);
		}
		else
		{
			ScriptShadows.dialogue_add_question ("#111", EndHideShades);	
		}
	}

	/// <summary>
	/// Same pattern as Shade_New_Start, but for the waxing shade.
	/// </summary>
	public static void Shade_Waxing_Start()
	{
		ScriptShadows.disable_controls ();
		ScriptShadows.disable_cutscene_skip ();
		ScriptShadows.look_at_player ("shade_waxing");
		ScriptShadows.follow_actor ("shade_waxing");
		ScriptShadows.player_look_at ("shade_waxing");
		Script.CallWithDelay (0.2f, Shade_Waxing_01);
	}

	/// <summary>
	/// Same as Shade_New_01 for the waxing shade: the counter is again raised without a cap, and
	/// only totem 04 is checked next.
	/// </summary>
	public static void Shade_Waxing_01()
	{
		ScriptShadows.show_dialogue ();
		
		ScriptShadows.enable_controls ();
		ScriptShadows.enable_cutscene_skip ();
		ScriptShadows.look_at_player ("shade_waxing");
		ScriptShadows.player_look_at ("shade_waxing");
		ScriptShadows.follow_actor ("shade_waxing");
		ScriptShadows.dialogue_init ("#100090", "#11057");
		
		int temp_mode = Script.quest.getQuestHelperState ("ch3_moontotem_counter");
		temp_mode++;
		Script.quest.setQuestHelperState ("ch3_moontotem_counter", temp_mode);
		ScriptShadows.remove_item ("special_moontotem03", 1);
		ScriptShadows.add_exp (10000);
		if(ScriptShadows.has_item("special_moontotem04"))
		{
			ScriptShadows.dialogue_add_question ("#111", Shade_Full_Start);
		}
		else if(Script.quest.getQuestHelperState ("ch3_moontotem_counter") == 5)
		{
			ScriptShadows.dialogue_add_question ("#111", FinalTotemStart);
		}
		else
		{
			ScriptShadows.dialogue_add_question ("#111", EndHideShades);	
		}
	}

	/// <summary>
	/// Same pattern as Shade_New_Start, but for the full-moon shade.
	/// </summary>
	public static void Shade_Full_Start()
	{
		ScriptShadows.disable_controls ();
		ScriptShadows.disable_cutscene_skip ();
		
		ScriptShadows.look_at_player ("shade_full");
		ScriptShadows.follow_actor ("shade_full");
		ScriptShadows.player_look_at ("shade_full");
		Script.CallWithDelay (0.2f, Shade_Full_01);
	}

	/// <summary>
	/// As the last shade in the chain, it goes either to the final sequence or to the hide routine.
	/// </summary>
	public static void Shade_Full_01()
	{
		ScriptShadows.show_dialogue ();
		
		ScriptShadows.enable_controls ();
		ScriptShadows.enable_cutscene_skip ();
		ScriptShadows.look_at_player ("shade_full");
		ScriptShadows.player_look_at ("shade_full");
		ScriptShadows.follow_actor ("shade_full");
		ScriptShadows.dialogue_init ("#100090", "#11058");
		
		int temp_mode = Script.quest.getQuestHelperState ("ch3_moontotem_counter");
		temp_mode++;
		Script.quest.setQuestHelperState ("ch3_moontotem_counter", temp_mode);
		ScriptShadows.remove_item ("special_moontotem04", 1);
		ScriptShadows.add_exp (10000);
		if(Script.quest.getQuestHelperState ("ch3_moontotem_counter") == 5)
		{
			ScriptShadows.dialogue_add_question ("#111", FinalTotemStart);
		}
		else
		{
			ScriptShadows.dialogue_add_question ("#111", EndHideShades);	
		}
	}

	/// <summary>
	/// First of five chained steps. Each of the first four dialogues names the next step as its
	/// only reply.
	/// </summary>
	public static void FinalTotemStart()
	{
		Game.DoCoroutine(FinalTotem_01_Co(0.0f));
	}

	/// <summary>
	/// Reveals the waning shade if it is not already shown, then opens its final-sequence line.
	/// </summary>
	public static System.Collections.IEnumerator FinalTotem_01_Co(float delay)
	{
		yield return new WaitForSeconds (delay);
		// activeInHierarchy is true for a shade revealed earlier in this session, because its
		// reveal ended with enableActor(true). Such a shade skips the two-second effect, fade and
		// enable sequence.
		bool shade_waning_active = Game.Instance.GetActor ("shade_waning").gameObject.activeInHierarchy;
		
		if(shade_waning_active == false)
		{
			yield return new WaitForSeconds(0.5f);
			Script.fx.spawnFXOnActor("fx_shade_show","shade_waning",false);
			yield return new WaitForSeconds(0.5f);
			
			Script.actor.fadeIn ("shade_waning", 1.0f);
			
			yield return new WaitForSeconds(1.0f);
			
			Script.actor.enableActor (true, "shade_waning");		
		}
		
		ScriptShadows.look_at_player ("shade_waning");
		ScriptShadows.player_look_at ("shade_waning");
		ScriptShadows.follow_actor ("shade_waning");
		ScriptShadows.dialogue_init ("#100090", "#11061");		
		// Replying moves on to the new shade; later steps go on to waxing and then full.
		ScriptShadows.dialogue_add_question ("#111", FinalTotem_02);	
	}

	public static void FinalTotem_02()
	{
		Game.DoCoroutine(FinalTotem_02_Co(0.0f));
	}

	/// <summary>
	/// Same pattern as FinalTotem_01_Co, but for the new shade and line "#11062".
	/// </summary>
	public static System.Collections.IEnumerator FinalTotem_02_Co(float delay)
	{
		yield return new WaitForSeconds (delay);
		bool shade_new_active = Game.Instance.GetActor ("shade_new").gameObject.activeInHierarchy;

		if(shade_new_active == false)
		{
			yield return new WaitForSeconds(0.5f);
			Script.fx.spawnFXOnActor("fx_shade_show","shade_new",false);
			yield return new WaitForSeconds(0.5f);
			
			Script.actor.fadeIn ("shade_new", 1.0f);
			
			yield return new WaitForSeconds(1.0f);
			
			Script.actor.enableActor (true, "shade_new");		
		}
		
		ScriptShadows.look_at_player ("shade_new");
		ScriptShadows.player_look_at ("shade_new");
		ScriptShadows.follow_actor ("shade_new");
		ScriptShadows.dialogue_init ("#100090", "#11062");		
		ScriptShadows.dialogue_add_question ("#111", FinalTotem_03);
	}

	public static void FinalTotem_03()
	{
		Game.DoCoroutine(FinalTotem_03_Co(0.0f));
	}

	/// <summary>
	/// Same pattern for the waxing shade. The local flag holds the waxing actor's state, whatever
	/// its name says.
	/// </summary>
	public static System.Collections.IEnumerator FinalTotem_03_Co(float delay)
	{
		yield return new WaitForSeconds (delay);
		bool shade_new_active = Game.Instance.GetActor ("shade_waxing").gameObject.activeInHierarchy;
		
		if(shade_new_active == false)
		{
			yield return new WaitForSeconds(0.5f);
			Script.fx.spawnFXOnActor("fx_shade_show","shade_waxing",false);
			yield return new WaitForSeconds(0.5f);
			
			Script.actor.fadeIn ("shade_waxing", 1.0f);
			
			yield return new WaitForSeconds(1.0f);
			
			Script.actor.enableActor (true, "shade_waxing");		
		}

		ScriptShadows.look_at_player ("shade_waxing");
		ScriptShadows.player_look_at ("shade_waxing");
		ScriptShadows.follow_actor ("shade_waxing");
		ScriptShadows.dialogue_init ("#100090", "#11063");	
		ScriptShadows.dialogue_add_question ("#111", FinalTotem_04);
	}
	
	public static void FinalTotem_04()
	{
		Game.DoCoroutine(FinalTotem_04_Co(0.0f));
	}
	
	/// <summary>
	/// Same pattern for the full-moon shade. The local flag holds the full shade's state, whatever
	/// its name says.
	/// </summary>
	public static System.Collections.IEnumerator FinalTotem_04_Co(float delay)
	{
		yield return new WaitForSeconds (delay);
		bool shade_waxing_active = Game.Instance.GetActor ("shade_full").gameObject.activeInHierarchy;
		
		if(shade_waxing_active == false)
		{
			yield return new WaitForSeconds(0.5f);
			Script.fx.spawnFXOnActor("fx_shade_show","shade_full",false);
			yield return new WaitForSeconds(0.5f);
			
			Script.actor.fadeIn ("shade_full", 1.0f);
			
			yield return new WaitForSeconds(1.0f);
			
			Script.actor.enableActor (true, "shade_full");		
		}

		ScriptShadows.look_at_player ("shade_full");
		ScriptShadows.player_look_at ("shade_full");
		ScriptShadows.follow_actor ("shade_full");
		ScriptShadows.dialogue_init ("#100090", "#11064");	
		ScriptShadows.dialogue_add_question ("#111", FinalTotem_05);
	}

	/// <summary>
	/// Needs no reveal, because FinalTotem_04_Co has just made sure the full shade is active. When
	/// this last line opens, before End is chosen, the quest is marked finished with value 11 and
	/// experience is granted.
	/// </summary>
	public static void FinalTotem_05()
	{
		ScriptShadows.look_at_player ("shade_full");
		ScriptShadows.player_look_at ("shade_full");
		ScriptShadows.follow_actor ("shade_full");
		ScriptShadows.dialogue_init ("#100090", "#11065");	
		ScriptShadows.dialogue_add_question ("#111", End);
		Script.quest.setQuestFinished ("side_moon_3_104", 11);
		ScriptShadows.add_exp (10000);
	}

	/// <summary>
	/// Does the same as FinalTotem_05, preceded by a reveal check on the full shade. The chain in
	/// this file calls FinalTotem_05 instead.
	/// </summary>
	public static System.Collections.IEnumerator FinalTotem_05_Co(float delay)
	{
		yield return new WaitForSeconds (delay);
		bool shade_full_active = Game.Instance.GetActor ("shade_full").gameObject.activeInHierarchy;
		
		if(shade_full_active == false)
		{
			yield return new WaitForSeconds(0.5f);
			Script.fx.spawnFXOnActor("fx_shade_show","shade_full",false);
			yield return new WaitForSeconds(0.5f);
			
			Script.actor.fadeIn ("shade_full", 1.0f);
			
			yield return new WaitForSeconds(1.0f);
			
			Script.actor.enableActor (true, "shade_full");		
		}
		
		ScriptShadows.look_at_player ("shade_full");
		ScriptShadows.player_look_at ("shade_full");
		ScriptShadows.follow_actor ("shade_full");
		ScriptShadows.dialogue_init ("#100090", "#11065");	
		ScriptShadows.dialogue_add_question ("#111", End);
		Script.quest.setQuestFinished ("side_moon_3_104", 11);
		ScriptShadows.add_exp (10000);
	}

	/// <summary>
	/// Starts EndCo with no delay to dismiss all four shades together.
	/// </summary>
	public static void End()
	{
		Game.DoCoroutine(EndCo(0.0f));
	}

	/// <summary>
	/// Closes the dialogue and hides only the shades that are visible; the 0.5 passed in is the
	/// pause before hiding starts.
	/// </summary>
	public static void EndHideShades()
	{
		Game.DoCoroutine(EndHideShadesCo(0.5f));
	}

	/// <summary>
	/// Ends the dialogue at once, then starts a separate hide coroutine for each active shade, each
	/// with its own delay. The quest state is updated after a wait based on those delays.
	/// </summary>
	public static System.Collections.IEnumerator EndHideShadesCo(float delay)
	{
		Script.dialogue.endDialogue(true);
		yield return new WaitForSeconds (delay);
		// tempDelay adds up the delays of the shades that are hidden. With all four active it is
		// 0.3 + 0.5 + 0.4 + 0.2 = 1.4, so the wait below is 1.9 seconds. With only the waning
		// shade active it is 0.3, giving 0.8 seconds.
		float tempDelay = 0.0f;
		if(Game.Instance.GetActor ("shade_waning").gameObject.activeInHierarchy)
		{
			tempDelay += 0.3f;
			Game.DoCoroutine (HideWaningShadeCo (0.3f, "shade_waning"));
		}

		if(Game.Instance.GetActor ("shade_new").gameObject.activeInHierarchy)
		{
			tempDelay += 0.5f;
			Game.DoCoroutine (HideWaningShadeCo (0.5f, "shade_new"));
		}

		if(Game.Instance.GetActor ("shade_waxing").gameObject.activeInHierarchy)
		{
			tempDelay += 0.4f;
			Game.DoCoroutine (HideWaningShadeCo (0.4f, "shade_waxing"));
		}

		if(Game.Instance.GetActor ("shade_full").gameObject.activeInHierarchy)
		{
			tempDelay += 0.2f;
			Game.DoCoroutine (HideWaningShadeCo (0.2f, "shade_full"));
		}

		yield return new WaitForSeconds (tempDelay + 0.5f);
		// Maps the counter to a quest state: 2 gives 4, 3 gives 6, 4 gives 8. Any other value
		// leaves the quest state as it is.
		if (Script.quest.getQuestHelperState ("ch3_moontotem_counter") == 2) {
			Script.quest.setQuestState ("side_moon_3_104", 4);
		} else if (Script.quest.getQuestHelperState ("ch3_moontotem_counter") == 3) {
			Script.quest.setQuestState ("side_moon_3_104", 6);
		} else if (Script.quest.getQuestHelperState ("ch3_moontotem_counter") == 4) {
			Script.quest.setQuestState ("side_moon_3_104", 8);
		}
	}

	/// <summary>
	/// Hides whichever shade is named, not just the waning one. It plays the hide effect, fades out
	/// over a second, then disables the actor, taking delay + 1.5 seconds in all.
	/// </summary>
	public static System.Collections.IEnumerator HideWaningShadeCo(float delay, string shade)
	{
		yield return new WaitForSeconds (delay);
		Script.fx.spawnFXOnActor("fx_shade_hide",shade,false);
		yield return new WaitForSeconds(0.5f);
		Script.actor.fadeOut (shade, 1.0f);
		yield return new WaitForSeconds(1.0f);
		Script.actor.enableActor (false, shade);
	}

	/// <summary>
	/// Dismisses all four shades in a fixed order, spaced by delay1, delay2 and delay3, so the
	/// effects, fades and disables each run in the same staggered rhythm. It then ends the dialogue
	/// and updates the quest state.
	/// </summary>
	public static System.Collections.IEnumerator EndCo(float delay)
	{
		yield return new WaitForSeconds (delay); 

		// The three gaps add up to 0.4 seconds, and the waits below are cut by that sum so each
		// stage lines up with the one before it.
		float delay1 = 0.2f;
		float delay2 = 0.1f;
		float delay3 = 0.1f;		

		Script.fx.spawnFXOnActor("fx_shade_hide","shade_waning",false);
		yield return new WaitForSeconds(delay1);
		
		Script.fx.spawnFXOnActor("fx_shade_hide","shade_new",false);
		yield return new WaitForSeconds(delay2);
		
		Script.fx.spawnFXOnActor("fx_shade_hide","shade_waxing",false);
		yield return new WaitForSeconds(delay3);
		
		Script.fx.spawnFXOnActor("fx_shade_hide","shade_full",false);
		// Waits 0.5 - 0.4 = 0.1 seconds, so the waning shade starts fading 0.5 seconds after its
		// hide effect, and every other shade keeps the same 0.5-second gap.
		yield return new WaitForSeconds(0.5f - (delay1+delay2+delay3));

		Script.actor.fadeOut ("shade_waning", 1.0f);
		yield return new WaitForSeconds(delay1);
		
		Script.actor.fadeOut ("shade_new", 1.0f);
		yield return new WaitForSeconds(delay2);
		
		Script.actor.fadeOut ("shade_waxing", 1.0f);
		yield return new WaitForSeconds(delay3);
		
		Script.actor.fadeOut ("shade_full", 1.0f);
		
		// Waits 1.0 - 0.4 = 0.6 seconds, so the waning shade is disabled exactly 1.0 seconds after
		// its fade began. The same gaps below disable each later shade as its own one-second fade
		// ends; the new shade, for example, fades from 0.2 to 1.2 and is disabled at 1.2.
		yield return new WaitForSeconds(1.0f - (delay1+delay2+delay3));
		
		Script.actor.enableActor (false, "shade_waning");
		yield return new WaitForSeconds(delay1);
		
		Script.actor.enableActor (false, "shade_new");
		yield return new WaitForSeconds(delay2);
		
		Script.actor.enableActor (false, "shade_waxing");
		yield return new WaitForSeconds(delay3);
		
		Script.actor.enableActor (false, "shade_full");

		// The dialogue stays until two seconds after the last shade is disabled.
		yield return new WaitForSeconds(2.0f);
		Script.dialogue.endDialogue (true);
		// Uses the same counter-to-state mapping as EndHideShadesCo. When this follows the final
		// sequence the counter is normally 5, so none of the branches change the state.
		if (Script.quest.getQuestHelperState ("ch3_moontotem_counter") == 2) {
			Script.quest.setQuestState ("side_moon_3_104", 4);
		} else if (Script.quest.getQuestHelperState ("ch3_moontotem_counter") == 3) {
			Script.quest.setQuestState ("side_moon_3_104", 6);
		} else if (Script.quest.getQuestHelperState ("ch3_moontotem_counter") == 4) {
			Script.quest.setQuestState ("side_moon_3_104", 8);
		}
		
	}

}
