/// <summary>
/// Opens the horde fight in the border arena and starts its first wave. Start and Fight02 choose
/// their lines from which of kalig_meta and evia_meta is learned, each split again by falon_meta.
/// Fight01 depends only on falon_meta. End blocks the entrance, opens the three exit gates with
/// effects, and sets "main5_3Y" or "main5_3X" to 3. It then hands off to the FirstWave coroutine.
/// FirstWave disables saving, seeds the static counters on ch5_border_horde_enemy, and spawns three
/// enemies. It walks them out through the exits and, after timed waits, sets their start positions
/// and chase radius.
/// </summary>
public class dialogue_horde_battle_start {
	public static void Start() {
		ScriptShadows.follow_player();
		
		// kalig_meta is tested before evia_meta, so when both are learned the kalig lines play.
		// When neither is learned, the last two branches apply.
		if ((ScriptShadows.is_learned_player("kalig_meta"))) {
			if ((ScriptShadows.is_learned_player("falon_meta"))) {
				ScriptShadows.dialogue_init("#100027","#12928");
			}else {
				ScriptShadows.dialogue_init("#100027","#12921");
			}
		}else if ((ScriptShadows.is_learned_player("evia_meta"))) {
			if ((ScriptShadows.is_learned_player("falon_meta"))) {
				ScriptShadows.dialogue_init("#100001","#12929");
			}else {
				ScriptShadows.dialogue_init("#100001","#12922");
			}
		}else if ((ScriptShadows.is_learned_player("falon_meta"))) {
			ScriptShadows.dialogue_init("#100022","#12930");
		}else {
			ScriptShadows.dialogue_init("#100022","#12923");
		}
		ScriptShadows.dialogue_add_question("#111","Fight01");
	}

	public static void Fight01() {
		ScriptShadows.follow_player();
		if ((ScriptShadows.is_learned_player("falon_meta"))) {
			ScriptShadows.dialogue_init("#100058","#12931");
		}else {
			ScriptShadows.dialogue_init("#100057","#12924");
		}
		ScriptShadows.dialogue_add_question("#111","Fight02");
	}

	public static void Fight02() {
		ScriptShadows.follow_player();
		
		// This uses the same order of checks as Start, so the lines of this exchange come from the
		// same branch.
		if ((ScriptShadows.is_learned_player("kalig_meta"))) {
			if ((ScriptShadows.is_learned_player("falon_meta"))) {
				ScriptShadows.dialogue_init("#100027","#12932");
			}else {
				ScriptShadows.dialogue_init("#100027","#12925");
			}
		}else if ((ScriptShadows.is_learned_player("evia_meta"))) {
			if ((ScriptShadows.is_learned_player("falon_meta"))) {
				ScriptShadows.dialogue_init("#100001","#12933");
			}else {
				ScriptShadows.dialogue_init("#100001","#12926");
			}
		}else if ((ScriptShadows.is_learned_player("falon_meta"))) {
			ScriptShadows.dialogue_init("#100022","#12934");
		}else {
			ScriptShadows.dialogue_init("#100022","#12927");
		}
		ScriptShadows.dialogue_add_question("#111","End");
	}

	public static void End() {
		Script.dialogue.endDialogue(true);
		
		MusicPlayer.Play("bossfight_gorgog");
		
		// The entrance obstacle is switched on while the three exit obstacles are switched off,
		// matching the three gates opened below.
		Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_entrance_obstacle", true);
		Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle", false);
		Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle_02", false);
		Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle_03", false);
		
		Script.playHelperAnimation("ch5_border_arena_gate","open");
		Script.playHelperAnimation("ch5_border_arena_gate_02","open");
		Script.playHelperAnimation("ch5_border_arena_gate_03","open");
		
		Script.fx.spawnFX("fx_rf_gate_open_spawner", "ch5_border_arena_gate_helper_01", false);
		Script.fx.spawnFX("fx_rf_gate_open_spawner", "ch5_border_arena_gate_helper_02", false);
		Script.fx.spawnFX("fx_rf_gate_open_spawner", "ch5_border_arena_gate_helper_03", false);
		
		// This sets state 3 on the same quest that dialogue_gorgog.EndFight later sets to 4.
		if ((ScriptShadows.is_learned_player("falon_meta"))) {
			Script.quest.setQuestState("main5_3Y",3);
		}else {
			Script.quest.setQuestState("main5_3X",3);
		}
		
		// End returns at once; FirstWave runs on through Game.DoCoroutine.
		Game.DoCoroutine(FirstWave());
	}
	
	
	// Track waves/progress
	
	public static System.Collections.IEnumerator FirstWave() {
		Script.camera.cameraTransition("ch5_border_arena_exit_point", 1f, 3f, 1f, 0.2f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		ScriptShadows.disable_save();
		
		// Spawning starts one second after the camera transition begins.
		yield return CutsceneWait.WaitForSeconds(1f);
		// These are static fields shared by every ch5_border_horde_enemy. The count of 3 matches
		// the three spawnWith calls below.
		ch5_border_horde_enemy.enemiesLeft = 3;
		ch5_border_horde_enemy.wave = 1;
		Actor a;

		// spawnWith returns the spawned Actor, and each one gets ignoreOcclusion set straight
		// after.
		a = Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_spawner", "horde_enemy_01_01", "ch5_border_arena_spawn_point_01", 0,-1);
		a.ignoreOcclusion=true;

		a = Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_melee_spawner", "horde_enemy_01_02", "ch5_border_arena_spawn_point_02", 0,-1);
		a.ignoreOcclusion=true;

		a = Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_melee_spawner", "horde_enemy_01_03", "ch5_border_arena_spawn_point_03", 0,-1);
		a.ignoreOcclusion=true;	
		
		// Each enemy is sent to a different exit point, one per opened gate.
		Script.actor.moveTo("horde_enemy_01_01", "ch5_border_arena_exit_point", null);
		Script.actor.moveTo("horde_enemy_01_02", "ch5_border_arena_exit_point_02", null);
		Script.actor.moveTo("horde_enemy_01_03", "ch5_border_arena_exit_point_03", null);
		
		yield return CutsceneWait.WaitForSeconds(1f);
		// After one second of walking, each enemy's start position is set to the point it was sent
		// to.
		Script.actor.setStartPosition("horde_enemy_01_01", "ch5_border_arena_exit_point");
		Script.actor.setStartPosition("horde_enemy_01_02", "ch5_border_arena_exit_point_02");
		Script.actor.setStartPosition("horde_enemy_01_03", "ch5_border_arena_exit_point_03");
		
		yield return CutsceneWait.WaitForSeconds(3f);
		// Three seconds later, which is five seconds after spawning began, each enemy's chase
		// radius is set with 50 for both values.
		Script.actor.setChaseRadius("horde_enemy_01_01", 50f,50f);
		Script.actor.setChaseRadius("horde_enemy_01_02", 50f,50f);
		Script.actor.setChaseRadius("horde_enemy_01_03", 50f,50f);
	}
}
