/*
 * Plays the talk after the Evanger boss fight, then reopens the fight area. Start switches the
 * music back to common and finishes quest main6_2 with 3, and a fixed chain from Start01 to
 * Start07 leads to End. The branches only swap the lines shown, chosen by quest helper
 * ch4evangerfriend, by which meta the player has learned, and by darius_meta.
 */
using UnityEngine;

public static class dialogue_evanger_finalfight_end {

	public static void Start() {
		MusicPlayer.Play("common");
		Script.quest.setQuestFinished("main6_2", 3);
		ScriptShadows.follow_actor("ch6_evanger");
		ScriptShadows.dialogue_init_add_question("#100060", "#13300", "#111", Start01);
	}
	
	public static void Start01() {
		if ( Script.quest.getQuestHelperState("ch4evangerfriend") == 2 ) {
			ScriptShadows.dialogue_init_add_question("#100060", "#13301", "#111", Start02);
		}
		else {
			ScriptShadows.dialogue_init_add_question("#100060", "#13303", "#111", Start02);
		}
	}
	
	public static void Start02() {
		ScriptShadows.follow_player();
		if ( Script.quest.getQuestHelperState("ch4evangerfriend") == 2 ) {
			ScriptShadows.dialogue_init_add_question("#100043", "#13302", "#111", Start03);
		}
		else {
			ScriptShadows.dialogue_init_add_question("#100043", "#13304", "#111", Start03);
		}
	}
	
	public static void Start03() {
		ScriptShadows.follow_player();
		// kalig_meta is tested before evia_meta, so a player who has learned both gets the first
		// line; with neither, the last branch is used.
		if ( ScriptShadows.is_learned_player( "kalig_meta" )) {
			ScriptShadows.dialogue_init_add_question("#100027", "#13305", "#111", Start04);
		}
		else if ( ScriptShadows.is_learned_player( "evia_meta" )) {
			ScriptShadows.dialogue_init_add_question("#100001", "#13306", "#111", Start04);
		}
		else {
			ScriptShadows.dialogue_init_add_question("#100022", "#13307", "#111", Start04);
		}
	}
	
	public static void Start04() {	
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100043", "#13308", "#111", Start05);
	}
	
	public static void Start05() {	
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100043", "#13309", "#111", Start06);
	}
	
	public static void Start06() {	
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question("#100049", "#13310", "#111", Start07);
	}
	
	public static void Start07() {	
		ScriptShadows.follow_player();
		if ( ScriptShadows.is_learned_player("darius_meta") ) {
			ScriptShadows.dialogue_init_add_question("#100057", "#13311", "#111", End);
		}
		else {
			ScriptShadows.dialogue_init_add_question("#100058", "#13312", "#111", End);
		}
	}
	
	/// <summary>
	/// Undoes the setup made by dialogue_evanger_finalfight_start.End. Both obstacles are disabled,
	/// the barrier effects it spawned as fx_evanger_barrier_01 and fx_evanger_barrier_02 are
	/// switched off, and the travel point is made interactable again, so these names must match
	/// there.
	/// </summary>
	public static void End() {
		Script.dialogue.endDialogue(true);
		Script.actor.setNavMeshObstacleEnabled( "ch6_bf_area_entrance_obstacle", false);
		Script.actor.setNavMeshObstacleEnabled( "ch6_bf_area_exit_obstacle", false);
		
		Script.fx.enableFX(false, "fx_evanger_barrier_01");
		Script.fx.enableFX(false, "fx_evanger_barrier_02");
		Script.obj.makeInteractable("ch6_lowkya_travelpoint_fep", true);
	}
}
