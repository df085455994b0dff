/*
 * Scripts the wardragon encounter. Unless quest side5_101 has reached state 13, it moves the
 * player, closes three bridge helpers and pans the camera to the dragon, then starts a chain of
 * dialogue steps. Each step passes the next method to dialogue_init_add_question as its callback,
 * so control moves from step to step through the dialogue system. EndFight starts the boss fight,
 * and the chain from AfterFight01 leads into a cutscene coroutine and two closing dialogue steps.
 */
using UnityEngine;
using System.Collections;

public class dialogue_it7_wardragon{

	/////////////////////////
	//////    START    //////
	/////////////////////////

	public static void Start()
	{
		// EndFight sets this quest state to 13, so once the fight has begun, re-entering skips the
		// intro.
		if(Script.quest.getQuestState("side5_101") < 13)
		{
			Script.actor.movePlayerTo("it7_wardragon_player_point");
			Game.DoCoroutine(SpawnWardragon());
		}
	}

	/// <summary>
	/// From Start to the first dialogue line there is a pause of 2.5 + 1.5 + 4 = 8 seconds, which
	/// covers the bridge and camera animations.
	/// </summary>
	public static IEnumerator SpawnWardragon()
	{
		yield return new WaitForSeconds(2.5f);
		Script.playHelperAnimation("it7_dragon_bridge_enter","close");
		Script.playHelperAnimation("it7_dragon_bridge_exit_1","close");
		Script.playHelperAnimation("it7_dragon_bridge_exit_2","close");
		Script.fx.spawnFX("fx_metal_bridge_open_spawner","it7_dragon_bridge_enter",false);
		Script.fx.spawnFX("fx_metal_bridge_open_spawner","it7_dragon_bridge_exit_1",false);
        Script.camera.cameraTransition("ch5_it7_wardragon",1f,4f,0.5f,0.1f);
        ScriptShadows.move_to("ch5_it7_wardragon","ch5_it7_player_end");
		yield return new WaitForSeconds(1.5f);
		yield return new WaitForSeconds(4f);
		// Kalig is checked first, then Evia, and Jasker is the fallback whenever neither is
		// learned, so only one intro chain runs.
		if(ScriptShadows.is_learned_player("kalig_meta"))
		{
			StartKalig01();
		}
		else if(ScriptShadows.is_learned_player("evia_meta")) {
			StartEvia01();
		}
		else {
			StartJasker01();
		}
	}

	/// <summary>
	/// With falon_meta learned, two extra steps (StartKalig02, StartKalig03) come before the fight;
	/// otherwise this line leads straight to EndFight.
	/// </summary>
	public static void StartKalig01()
	{
		ScriptShadows.follow_player();
		if(ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question ("#100027","#13219","#111",StartKalig02);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question ("#100027","#13219","#21001",EndFight);
		}
	}

	public static void StartKalig02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question ("#100058","#13220","#111",StartKalig03);
	}

	public static void StartKalig03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question ("#100027","#13221","#21001",EndFight);
	}

	public static void StartEvia01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question ("#100001","#13222","#111",StartEvia02);
	}

	public static void StartEvia02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question ("#100043","#13217","#21001",EndFight);
	}

	public static void StartJasker01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question ("#100022","#13223","#111",StartJasker02);
	}
	
	public static void StartJasker02()
	{
		ScriptShadows.follow_player();
		// The falon_meta check only changes which line is shown, since both branches end in
		// EndFight.
		if(ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question ("#100058","#13224","#21001",EndFight);
		}
		else
		{
			ScriptShadows.dialogue_init_add_question ("#100022","#13225","#21001",EndFight);
		}
	}

	public static void AfterFight01()
	{
		ScriptShadows.follow_player();
		if(ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.dialogue_init_add_question ("#100058","#13226","#111",AfterFight02);	
		}
		else
		{
			ScriptShadows.dialogue_init_add_question ("#100057","#13227","#111",AfterFight02);
		}
	}

	public static void AfterFight02()
	{
		ScriptShadows.follow_player();
		// The speaker priority here is the same as in SpawnWardragon, so the companion who opened
		// the encounter also closes it.
		if(ScriptShadows.is_learned_player("kalig_meta"))
		{
			ScriptShadows.dialogue_init_add_question ("#100027","#13228","#111",Cutscene);
		}
		else if(ScriptShadows.is_learned_player("evia_meta"))
		{
			ScriptShadows.dialogue_init_add_question ("#100001","#13229","#111",Cutscene);
		}
		else {
			ScriptShadows.dialogue_init_add_question ("#100022","#13230","#111",Cutscene);
		}
	}

	/////////////////////////
	//////    MID CS   //////
	/////////////////////////
	
	public static void Cutscene()
	{
		Script.dialogue.hideDialogue();
		Game.DoCoroutine(WardragonDevour());
	}

	public static IEnumerator WardragonDevour()
	{
		ScriptShadows.fade_in(0,1f);
		yield return new WaitForSeconds(1.1f);
		// The switch to the spirit player happens only outside the dreamworld.
		if(!ScriptShadows.is_dreamworld())
		{
			ScriptShadows.switch_to_player("spirit");
		}
		yield return new WaitForSeconds(0.5f);
		Script.actor.spawner.spawn("wardragon_soul_helper","wardragon_soul_spawner","wardragon_zombie_soul");
		Script.camera.cameraTransition("shadowhand_soul_cs_helper",0.5f,8f,1f,1f,true);
		yield return new WaitForSeconds(0.5f);
		ScriptShadows.fade_out(0,1f);
		ScriptShadows.teleport_player("shadowhand_cs_player_helper");
		ScriptShadows.player_look_at("wardragon_soul_helper");
		yield return new WaitForSeconds(1.2f);
		// The special_index parameter is held at 1 for 0.3 seconds and then reset to 0.
		Game.player.animator.SetInteger("special_index",1);	
		yield return new WaitForSeconds(0.3f);
		Game.player.animator.SetInteger("special_index",0);
		Script.fx.spawnFX("fx_soul_eat_spawner","wardragon_soul_helper",false);
		Script.actor.fadeOut("wardragon_zombie_soul",1.5f);
		yield return new WaitForSeconds(1.5f);
		// The soul is removed only if the actor is still found after its 1.5 second fade.
		Actor wardragonSoul = Script.actor.getActor("wardragon_zombie_soul");
		if(wardragonSoul != null)
			wardragonSoul.RemoveFromScene();
		yield return new WaitForSeconds(4.5f);
		ScriptShadows.fade_in(0,1f);
		yield return new WaitForSeconds(1.2f);
		ScriptShadows.fade_out(0,1f);
		Script.camera.cameraFollowPlayer();
		ScriptShadows.enable_player("draconite_meta",false);
		ScriptShadows.heal_player("draconite_meta");
		// This is a read, increment and write: a stored value of 2 becomes 3, and the prefix
		// increment passes the new value to the setter.
		int newPuppetCounter = Script.quest.getQuestHelperState("puppet_counter");
		Script.quest.setQuestHelperState("puppet_counter",++newPuppetCounter);
		ShadowNetwork.SendEvent(ShadowNetwork.EventType.DRACONITER, NetworkManager.EventValueOp.Add);
		// AfterFight03 is called directly once the coroutine's waits finish, not through a
		// dialogue callback.
		AfterFight03();
	}

	public static void AfterFight03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question ("#100000","#13232","#111",AfterFight04);
	}
	
	public static void AfterFight04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init_add_question ("#100043","#13218","#21001",End);
	}

	public static void EndFight()
	{
		Script.dialogue.endDialogue(true);
		Script.quest.setQuestState("side5_101",13);
		Script.actor.makeHostile("ch5_it7_wardragon");
		// Both arena entrance and exit obstacles are switched on so the area is closed for the
		// fight.
		Script.actor.setNavMeshObstacleEnabled("it7_bf_area_entrance_obstacle",true);
		Script.actor.setNavMeshObstacleEnabled("it7_bf_area_exit_obstacle",true);
		MusicPlayer.Play("bossfight_draconite");
		Script.actor.triggerCooldownForAllSkills("ch5_it7_wardragon");
		// The as-cast gives null for an actor that is not an AIController, and the target is set
		// only when one is present.
		AIController ai = Script.actor.getActor("ch5_it7_wardragon") as AIController;
		if(ai)
		{
			ai.SetTarget(Game.player);
		}
		// The dragon is stopped first, then told to attack the player.
		Script.actor.stopActor("ch5_it7_wardragon");
		Script.actor.attackPlayer("ch5_it7_wardragon");
	}
	
	/// <summary>
	/// End closes the dialogue without changing any quest state.
	/// </summary>
	public static void End()
	{
		Script.dialogue.endDialogue(true);
	}

}
