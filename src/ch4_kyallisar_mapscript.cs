/*
 * Sets the level up on start. It runs the entry hooks, toggles the DLC travel point, reveals the
 * map, hides the griffin until its helper reaches 3, locks travel points in the GDC build and
 * picks the active character. OnPostEnter reacts to quest helpers with a delayed dialogue,
 * completion of "main4_4", showing or hiding the mausoleum portal, and a drunken screen effect
 * that fades in over one second and later fades out.
 */
using LorvoZa.ImageEffects;
using System.Collections;
using UnityEngine;
using static ScriptShadows;
using static Script;

public class ch4_kyallisar_mapscript : MapScript {
	/// <summary>
	/// This is the peak of PostFX.drunkenStrength. Both fade-out calls also pass it as the
	/// duration, so the fade-out takes 10 seconds.
	/// </summary>
	const float DRUNKEN_FX_STRENGTH = 10f;

	public override void Start(){		
		base.Start();
		
		OnEnter();
		OnPostEnter();
		
		DLC();
		
		Script.RevealMap();
		if(Script.quest.getQuestHelperState("ch4_lychcragbark")<3){Script.actor.enableActor(false,"crag_griffin");}
		
		if(Game.demo_mode == Game.GAME_MODE.GDC_BUILD){
			Script.obj.makeInteractable("ch4_kya_travelpoint_inn", false);
			Script.obj.makeInteractable("ch4_kya_travelpoint_housemalf", false);
			Script.obj.makeInteractable("ch4_kya_travelpoint_civil", false);
			Script.obj.makeInteractable("ch4_kya_travelpoint_houseeagle", false);
			Script.obj.makeInteractable("ch4_kya_travelpoint_lowkya", false);
			Script.obj.makeInteractable("ch4_kya_chamade", false);
		}
		
		// Outside the dream world, switches to carissa_meta when it is enabled and alive but not
		// current. Otherwise, if carissa_meta is not enabled at all, falls back to devourer_meta.
		if (!Game.isDreamworld && (!is_player("carissa_meta") && is_player_enabled_alive("carissa_meta"))) {
			switch_to_player("carissa_meta",false);
		}else if (!is_enabled_player("carissa_meta")){
			switch_to_player("devourer_meta",false);
		}
		
	}
	
	public override void OnPlayersReady(){
		base.OnPlayersReady();
	}
	
	public void DLC()
	{
		if (DLCManager.IsDLCAvailable("dlc_necropolis"))
		{
			Script.actor.enableActor(true,"dlc_necro_travelpoint_necro");
		}
		else
		{
			Script.actor.enableActor(false,"dlc_necro_travelpoint_necro");
		}		
	}

	
	public static void OnEnter(){
		ScriptShadows.map_entering("#2526");
		Script.quest.setQuestHelperState("travel_check", 10);
	}
	
	public static void OnPostEnter(){
		if(Script.quest.getQuestHelperState("ch4_penta_nera_arrive") == 2){
			Script.quest.setQuestHelperState("ch4_penta_nera_arrive", 3);
			wait(2.5f, "ch4_kyallisar_mapscript", "PentaDialogue");
		}else if(Script.quest.getQuestHelperState("nobles") == 4 && Script.quest.getQuestState("main4_4") == 4){
			add_player_popup("#12649",3f,VoiceoverManager.Priority.High);
			Script.quest.setQuestState("main4_4",5);
		}
		
		disable_actor("ch4_jebel");
		if(Script.quest.getQuestHelperState("ch4_kya_mausoleumportalopen")==2){
			enable_actor("ch4_kya_travelpoint_mausoleum");
			Script.obj.makeInteractable("ch4_kya_travelpoint_mausoleum",true);
			Script.fx.spawnFX("fx_portal_spawner", "ch4_portal_helper", false);
			Script.enableHelper("ch4_kya_travelpoint_mausoleum_helper", true);
		}else{
			disable_actor("ch4_kya_travelpoint_mausoleum");
			Script.fx.enableFX(false,"fx_mausoleum_portal");
			Script.obj.makeInteractable("ch4_kya_travelpoint_mausoleum", false);
			Script.enableHelper("ch4_kya_travelpoint_mausoleum_helper",false);
		}
		
		if (Script.quest.getQuestHelperState("ch4drinkdialog") == 4){
			Script.quest.setQuestHelperState("ch4drinkdialog",5);
			wait(2.5f, "ch4_kyallisar_mapscript" , "DrinkinBark01");
			// Only the enable_save at the end of FadeOutDrunkenPostEffect turns saving back on.
			disable_save();
			Game.DoCoroutine(FadeInDrunkenPostEffect(1f));
		}
	}

	private static IEnumerator FadeInDrunkenPostEffect(float duration)
	{
		// The strength ramps linearly, so with a duration of 1 the value is 2.5 at t = 0.25. The
		// assignment after the loop snaps it to exactly 10 in case t overshoots.
		float t = 0;
		while (t<duration)
		{
			t += Time.deltaTime;
			PostFX.drunkenStrength = DRUNKEN_FX_STRENGTH * (t/duration);
			yield return new WaitForEndOfFrame();
		}
		PostFX.drunkenStrength = DRUNKEN_FX_STRENGTH;

	}

	private static IEnumerator FadeOutDrunkenPostEffect(float delay, float duration)
	{
		yield return new WaitForSeconds(delay);
		float t = 0;
		while (t<duration)
		{
			t += Time.deltaTime;
			// For example, with delay 5 and duration 10, the strength is 10 × 0.75 = 7.5 at 2.5
			// seconds into the fade. Afterwards it is forced to 0.
			PostFX.drunkenStrength = DRUNKEN_FX_STRENGTH * (1f-t/duration);
			yield return new WaitForEndOfFrame();
		}
		PostFX.drunkenStrength = 0;
		enable_save();
	}
	
	/// <summary>
	/// Resetting the helper to 1 makes OnPostEnter hide the portal on the next entry unless the
	/// helper is set back to 2.
	/// </summary>
	public static void OnLeave(){
		Script.quest.setQuestHelperState("ch4_kya_mausoleumportalopen",1);
		disable_actor("ch4_kya_travelpoint_mausoleum");
	}
	
	public static void PentaDialogue(){
		start_dialogue("dialogue_kyallisar_pentaarrive");
	}
	
	/// <summary>
	/// If none of these three characters is enabled, the barks are skipped and the effect fades out
	/// directly, which turns saving back on.
	/// </summary>
	public static void DrinkinBark01(){
		if(is_enabled_player("Kalig")){
			wait(add_player_popup("#11700",2.0f,VoiceoverManager.Priority.High),"ch4_kyallisar_mapscript", "DrinkinBark02");
		}else if(is_enabled_player("eria")){
			wait(add_player_popup("#11701",2.0f,VoiceoverManager.Priority.High),"ch4_kyallisar_mapscript", "DrinkinBark02");
		}else if(is_enabled_player("archer")){
			wait(add_player_popup("#11702",2.0f,VoiceoverManager.Priority.High),"ch4_kyallisar_mapscript", "DrinkinBark02");
		}else{
			Game.DoCoroutine(FadeOutDrunkenPostEffect(5f,DRUNKEN_FX_STRENGTH));
		}
	}
	
	public static void DrinkinBark02(){
		wait(add_player_popup("#11703",2.0f,VoiceoverManager.Priority.High),"ch4_kyallisar_mapscript", "DrinkinBark03");
	}
	
	public static void DrinkinBark03(){
		add_player_popup("#11704",3f,VoiceoverManager.Priority.High);
		Game.DoCoroutine(FadeOutDrunkenPostEffect(5f,DRUNKEN_FX_STRENGTH));
	}
}
