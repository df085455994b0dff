/*
 * Each time the map starts, this sets up the map's lamp puzzle, its hint effects, the statue check
 * and the demon hunter camps. Quest helper states are the memory it shares with the object
 * scripts. Start lays out the lamps at random only while ch3_tw_ring_puzzle is below 2, then sets
 * it to 2; on later starts the lamps only rebuild their flame effects. Lamps call back into
 * IsPuzzleCorrect and DisableAllLamps through Game.Instance.mapScript. MapEnd re-arms enemy spawn
 * groups that fired during the visit and removes the damage handler added in OnPlayersReady.
 */
using UnityEngine;

public class ch3_tw_mapstart : MapScript {
	/// <summary>
	/// Index i here lines up with index i in both hint point arrays, so neither hint array may be
	/// longer than this one.
	/// </summary>
	public ch3_tw_puzzle_lamp[] puzzleLamps;
	public Transform[] puzzleHintFxPoints;
	public Transform[] puzzleHintFxPointsDream;
	public FX puzzleHintFxPrefab;
	public FX puzzleHintFxPrefabDream;
	public ch3_tw_puzzle_statue[] statues;
public override void Start() {
	base.Start();
	// Any value below 2 means the random layout has not been rolled yet; setting 2 afterwards
	// keeps it from being rolled again on later starts.
	if (Script.quest.getQuestHelperState("ch3_tw_ring_puzzle") < 2) {
		InitializePuzzle();
		Script.quest.setQuestHelperState("ch3_tw_ring_puzzle", 2);
	} else {
		for (int i= 0; i < puzzleLamps.Length; i++) {
			puzzleLamps[i].Initialize();
		}
	}
	// This runs on every start, after the solution flags are settled, because the hints only mark
	// lamps whose solutionLamp is true.
	InitializePuzzleHint();

	TotemsStart();

	OnEnter();
	OnPostEnter();
	// Demon hunters appear only while main3_4 is between 2 and 7 inclusive.
	if (Script.quest.getQuestState("main3_4") > 1 && Script.quest.getQuestState("main3_4") < 8) {
		EnableDemonhunters();
	}
}
public void InitializePuzzle() {
	// The ring stays unusable until the lamp puzzle is solved; SpawnRing in the lamp script makes
	// it interactable again.
	Script.obj.makeInteractable("ch3_tw_ring", false);

	// Five lamp indices become the solution, and the first three of them are passed on to the
	// second draw below.
	int[] firstRandoms = Utils.TakeRandomInts(5, 0, puzzleLamps.Length);
	int[] firstRandomsWithoutDuplicates = new int[]{ firstRandoms[0], firstRandoms[1], firstRandoms[2] };

	// Clearing every flag first leaves only the drawn indices marked as solution lamps.
	for (int i = 0; i < puzzleLamps.Length; i++) {
		puzzleLamps[i].solutionLamp = false;
	}
	for (int i = 0; i < firstRandoms.Length; i++) {
		puzzleLamps[firstRandoms[i]].solutionLamp = true;
	}

	// Three more lamps are toggled lit from their unlit start. If the five solution draws differ,
	// at most three of them can be lit, so at least two solution lamps stay dark and the puzzle
	// never starts out solved.
	int[] randoms = Utils.TakeRandomInts(3, 0, puzzleLamps.Length, firstRandomsWithoutDuplicates);
	for (int i = 0; i < randoms.Length; i++) {
		puzzleLamps[randoms[i]].ToggleLit();
	}
}
public void InitializePuzzleHint() {
	for (int i = 0; i < puzzleHintFxPoints.Length; i++) {
		if (puzzleLamps[i].solutionLamp) {
			FX.Spawn(puzzleHintFxPrefab, puzzleHintFxPoints[i]);
		}
	}
	for (int i = 0; i < puzzleHintFxPointsDream.Length; i++) {
		if (puzzleLamps[i].solutionLamp) {
			FX.Spawn(puzzleHintFxPrefabDream, puzzleHintFxPointsDream[i]);
		}
	}
}
public bool IsPuzzleCorrect() {
	// The result starts true, so an empty lamp array counts as solved; && stops calling IsCorrect
	// after the first wrong lamp.
	bool result = true;

	for (int i = 0; i < puzzleLamps.Length; i++) {
		result = result && puzzleLamps[i].IsCorrect();
	}

	return result;
}
public void DisableAllLamps() {
	for (int i = 0; i < puzzleLamps.Length; i++) {
		puzzleLamps[i].Disable();
	}
}
public void TotemsStart() {
	// On the first start only, the state goes to 1 and the moon totem is locked; the statue puzzle
	// later raises the state to 2 and reveals the totem.
	if ( Script.quest.getQuestHelperState("ch3_tw_puzzle_finished") < 1) {
		Script.quest.setQuestHelperState("ch3_tw_puzzle_finished", 1);
		Script.obj.makeInteractable("ch3_tw_moontotem04", false);
	}

	// Each statue checks its position at once, so the puzzle can complete on load if every statue
	// already matches.
	for (int i = 0; i < statues.Length; i++) {
		statues[i].StartCheck();
	}
}
public override void OnPlayersReady() {
	base.OnPlayersReady();

	ScriptShadows.map_entering("#2524");

	// Removing the handler before adding it keeps at most one OnPlayerDamage subscription per
	// actor, even if this runs more than once.
	for (int i = 0; i < Game.playableActors.Length; i++) {
		if (Game.playableActors[i] != null) {
			Game.playableActors[i].onDamageDelegateSource -= new Actor.OnDamageDelegateSource(OnPlayerDamage);
			Game.playableActors[i].onDamageDelegateSource += new Actor.OnDamageDelegateSource(OnPlayerDamage);
		}
	}
}
public void OnEnter() {
	Script.quest.setQuestHelperState("travel_check", 6);
}
public void OnPlayerDamage(Actor source, float damage, GameObject damager, DamageConfig cfg) {}
public void OnPostEnter() {
	ScriptShadows.set_owner("werewolf_01_dream", "werewolf_01", 3);
	ScriptShadows.set_owner("werewolf_02_dream", "werewolf_02", 3);
	ScriptShadows.set_owner("werewolf_03_dream", "werewolf_03", 3);
	ScriptShadows.set_owner("werewolf_04_dream", "werewolf_04", 3);
	// The new-location bark plays once: state 1 is moved to 2, and any other value gives the
	// repeat-visit bark.
	if (Script.quest.getQuestHelperState("new_location_wilds1") == 1) {
		Script.quest.setQuestHelperState("new_location_wilds1", 2);
		ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_NEW);
	} else {
		ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_AGAIN);
	}
}
public override void MapEnd() {
	base.MapEnd();
	// Spawn groups that fired this visit (state 2) go back to 1, so the ch3_tw_espawn triggers
	// spawn them again on the next visit; state 3 is left as it is.
	if (Script.quest.getQuestHelperState("taywilds_enemyspawn_01") == 2) { Script.quest.setQuestHelperState("taywilds_enemyspawn_01", 1); }
	if (Script.quest.getQuestHelperState("taywilds_enemyspawn_02") == 2) { Script.quest.setQuestHelperState("taywilds_enemyspawn_02", 1); }
	if (Script.quest.getQuestHelperState("taywilds_enemyspawn_03") == 2) { Script.quest.setQuestHelperState("taywilds_enemyspawn_03", 1); }
	if (Script.quest.getQuestHelperState("taywilds_enemyspawn_04") == 2) { Script.quest.setQuestHelperState("taywilds_enemyspawn_04", 1); }
	if (Script.quest.getQuestHelperState("taywilds_enemyspawn_05") == 2) { Script.quest.setQuestHelperState("taywilds_enemyspawn_05", 1); }
	if (Script.quest.getQuestHelperState("taywilds_enemyspawn_06") == 2) { Script.quest.setQuestHelperState("taywilds_enemyspawn_06", 1); }
	if (Script.quest.getQuestHelperState("taywilds_enemyspawn_07") == 2) { Script.quest.setQuestHelperState("taywilds_enemyspawn_07", 1); }
	if (Script.quest.getQuestHelperState("taywilds_enemyspawn_08") == 2) { Script.quest.setQuestHelperState("taywilds_enemyspawn_08", 1); }
	if (Script.quest.getQuestHelperState("taywilds_enemyspawn_09") == 2) { Script.quest.setQuestHelperState("taywilds_enemyspawn_09", 1); }

	for (int i = 0; i < Game.playableActors.Length; i++) {
		if (Game.playableActors[i] != null) {
			Game.playableActors[i].onDamageDelegateSource -= new Actor.OnDamageDelegateSource(OnPlayerDamage);
		}
	}
}
public override void OnPlayerDeath(PlayerController player) {
	base.OnPlayerDeath(player);
	// The wasp infection trigger sets state 2; while it holds, the death of either named player
	// opens the death menu after 0.2 s.
	if (Script.quest.getQuestHelperState("ch3darkspasm") == 2) {
		if (player.uniqueName == "wasp_meta" || player.uniqueName == "woodman_meta") {
			Game.DoCoroutine(Game.OpenDeathMenuWithDelay(0.2f));
		}
	}
}
public void EnableDemonhunters() {
	// The stored camp position decides where group 1 stands. Values 0, 1 and 5 each move its area
	// marker to a different camp box, unless ch3_dhunter01 is 3; any other value removes the
	// marker.
	int pos = Script.quest.getQuestHelperState("ch3_dhunter01_pos");
	Helper area = null;
	Helper spawn = null;

	switch (pos) {
		case 0:
			if (Script.quest.getQuestHelperState("ch3_dhunter01") == 3) {
				Destroy(Script.getHelper("demonhunter_areamarker_group1").gameObject);
			} else {
				area  = Script.getHelper("demonhunter_areamarker_group1");
				spawn = Script.getHelper("ch3_tay_dhunt01camp_box01");
				// Unity's object truth test skips the move when either helper is missing.
				if (area && spawn) {
					area.transform.position = spawn.transform.position;
				}
			}
			break;
		case 1:
			if (Script.quest.getQuestHelperState("ch3_dhunter01") == 3) {
				Destroy(Script.getHelper("demonhunter_areamarker_group1").gameObject);
			} else {
				area  = Script.getHelper("demonhunter_areamarker_group1");
				spawn = Script.getHelper("ch3_tay_dhunt01hc_box01");
				if (area && spawn) {
					area.transform.position = spawn.transform.position;
				}
			}
			break;
		case 5:
			if (Script.quest.getQuestHelperState("ch3_dhunter01") == 3) {
				Destroy(Script.getHelper("demonhunter_areamarker_group1").gameObject);
			} else {
				area  = Script.getHelper("demonhunter_areamarker_group1");
				spawn = Script.getHelper("ch3_tay_dhunt01tay2_box01");
				if (area && spawn) {
					area.transform.position = spawn.transform.position;
				}
			}
			break;
		default:
			Destroy(Script.getHelper("demonhunter_areamarker_group1").gameObject);
			break;
	}

	// Groups 2 and 3 have fixed camps. Unless the group's state is 3, which removes its marker,
	// each of its three actors is teleported, enabled and given that box as its start position.
	if (Script.quest.getQuestHelperState("ch3_dhunter02") == 3) {
		Destroy(Script.getHelper("demonhunter_areamarker_group2").gameObject);
	} else {
		Script.actor.actorTeleport("taymurian_demonhunter_02_main", "ch3_tay_dhunt02_box01");
		Script.actor.actorTeleport("taymurian_demonhunter_02_2", "ch3_tay_dhunt02_box02");
		Script.actor.actorTeleport("taymurian_demonhunter_02_3", "ch3_tay_dhunt02_box03");
		Script.actor.enableActor(true, "taymurian_demonhunter_02_main");
		Script.actor.enableActor(true, "taymurian_demonhunter_02_2");
		Script.actor.enableActor(true, "taymurian_demonhunter_02_3");
		Script.actor.setStartPosition("taymurian_demonhunter_02_main", "ch3_tay_dhunt02_box01");
		Script.actor.setStartPosition("taymurian_demonhunter_02_2", "ch3_tay_dhunt02_box02");
		Script.actor.setStartPosition("taymurian_demonhunter_02_3", "ch3_tay_dhunt02_box03");
	}

	if (Script.quest.getQuestHelperState("ch3_dhunter03") == 3) {
		Destroy(Script.getHelper("demonhunter_areamarker_group3").gameObject);
	} else {
		Script.actor.actorTeleport("taymurian_demonhunter_03_main", "ch3_tay_dhunt03_box01");
		Script.actor.actorTeleport("taymurian_demonhunter_03_2", "ch3_tay_dhunt03_box02");
		Script.actor.actorTeleport("taymurian_demonhunter_03_3", "ch3_tay_dhunt03_box03");
		Script.actor.enableActor(true, "taymurian_demonhunter_03_main");
		Script.actor.enableActor(true, "taymurian_demonhunter_03_2");
		Script.actor.enableActor(true, "taymurian_demonhunter_03_3");
		Script.actor.setStartPosition("taymurian_demonhunter_03_main", "ch3_tay_dhunt03_box01");
		Script.actor.setStartPosition("taymurian_demonhunter_03_2", "ch3_tay_dhunt03_box02");
		Script.actor.setStartPosition("taymurian_demonhunter_03_3", "ch3_tay_dhunt03_box03");
	}

	// When groups 1, 5 and 6 are all at state 3, the helper is removed only for positions 2, 3, 4
	// and 6; every other position keeps it.
	if (Script.quest.getQuestHelperState("ch3_dhunter05") == 3 
		&& Script.quest.getQuestHelperState("ch3_dhunter06") == 3 
		&& Script.quest.getQuestHelperState("ch3_dhunter01") == 3)
	{
		if (pos == 2 || pos == 3 || pos == 4 || pos == 6) {
			Destroy(Script.getHelper("ch3_tw_demonhunter_helper").gameObject);
		}
	}
}
}
