/*
 * The chromaton heart in the lever puzzle. Start subscribes PlayHint to world changes. On each
 * switch into the dreamworld, unless the puzzle index has reached 6, a hint effect plays at the
 * floor rod point and PlayHintCo steps through the lever indices. Levers are finished or restarted
 * through FinalizePuzzle and ResetPuzzle. Using the heart collects it once the table helper state
 * is 2; before that, the first use only sets the quest to 7.
 */
using UnityEngine;
using System.Collections;

public class dlc_arc_chromaton_heart : ObjectScript
{
	public float hintStrikeDelay = 0.15f;
	public dlc_arc_lightning_lever[] levers;
	public FX hintFx;
	public FX heartActivationFx;
	public FX startHeartActivationFx;

	private bool _mockingBark;
	
	[System.NonSerialized]
	private int _attempts;

	public override void Start() {
		base.Start();
		
		// Removing before adding keeps a single subscription if Start runs again.
		Game.Instance.worldChanged -= this.PlayHint;
		Game.Instance.worldChanged += this.PlayHint;
	}
	
	public override void OnInteract()
	{
		// Table state 2 takes priority: the heart item is given and the heart object disabled. The
		// table state moves to 3, so this branch cannot run twice.
		if(Script.quest.getQuestHelperState("dlc_arc_chromaton_table") == 2)
		{
			Script.quest.setQuestHelperState("dlc_arc_chromaton_table", 3);
			ScriptShadows.add_item("special_dlc_arc_chromaton_heart", string.Empty);
			Script.quest.setQuestState("arcanum_secret_1_201", 9);
			// Sets the stage-9 counter from helper state dlc_arc_chromaton_counter, with a final
			// argument of 4.
			Script.quest.setQuestCounter("arcanum_secret_1_201", 9, Script.quest.getQuestHelperState("dlc_arc_chromaton_counter"), 4);
			Script.quest.setQuestState("arcanum_secret_sub_1", 2);
			Script.quest.setQuestState("arcanum_secret_sub_2", 2);
			Script.quest.setQuestState("arcanum_secret_sub_3", 2);
			Script.quest.setQuestState("arcanum_secret_sub_4", 2);
			Script.actor.enableActor(true, "dlc_arc_wraith_04");
			Script.actor.enableActor(false, m_object);
			Script.fx.enableFX(false, "fx_beating_chrom_heart");
		}
		else if(Script.quest.getQuestState("arcanum_secret_1_201") < 7)
		{
			Script.quest.setQuestState("arcanum_secret_1_201", 7);
			Script.obj.makeInteractable(m_object, false);
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public void FailedAttempt() {
		_attempts++;
		// Barks play only when the count reaches exactly 5. A generic bark comes first, then one
		// for the first learned of carissa_meta, zaar_meta and kalig_meta, checked in that order.
		if(_attempts == 5 && !_mockingBark) {
			_mockingBark = true;
			Script.showBark(Game.player, 19603, 2, false, false, VoiceoverManager.Priority.High, null, true, true);
			if(ScriptShadows.is_learned_player("carissa_meta")) {
				Script.showBark(Game.player, 20414, 2, false, false, VoiceoverManager.Priority.High, null, true, true);
			} else if(ScriptShadows.is_learned_player("zaar_meta")) {
				Script.showBark(Game.player, 20307, 2, false, false, VoiceoverManager.Priority.High, null, true, true);
			} else if(ScriptShadows.is_learned_player("kalig_meta")) {
				Script.showBark(Game.player, 19906, 2, false, false, VoiceoverManager.Priority.High, null, true, true);
			}
		}
	}

	public void FinalizePuzzle() {
		// Index 6 marks the puzzle solved, which also stops PlayHint from running.
		Script.quest.setQuestHelperState("dlc_arc_lever_puzzle_index", 6);
		for(int i = 0; i < levers.Length; ++i) {
			if(levers[i] != null) {
				levers[i].Finalize();
			}
		}
	}

	public void ResetPuzzle() {
		// Index 0 restarts the sequence; each lever's Reset runs as its own coroutine.
		Script.quest.setQuestHelperState("dlc_arc_lever_puzzle_index", 0);
		for(int i = 0; i < levers.Length; ++i) {
			if(levers[i] != null) {
				Game.DoCoroutine(levers[i].Reset());
			}
		}
	}

	public IEnumerator ActivateHeart() {
		if(startHeartActivationFx != null) {
			FX.Spawn(startHeartActivationFx, transform, false, true);
		}
		if(heartActivationFx != null) {
			FX.Spawn(heartActivationFx, transform, false, true);
		}
		yield return new WaitForSeconds(1.5f);
		// Needs an ObjectAnimator on this object or a child once the 1.5 s wait ends.
		GetComponentInChildren<ObjectAnimator>().PlayAnimation("beat", true);
		Script.fx.spawnFXOnActor("sfx_heart_beating_spawner", "dlc_arc_chromaton_heart", "fx_beating_chrom_heart", false);
	}

	public void PlayHint(WorldType worldType) {
		if(worldType == WorldType.DREAMWORLD) {
			if(Script.quest.getQuestHelperState("dlc_arc_lever_puzzle_index") >= 6) {
				return;
			}
			Game.DoCoroutine(PlayHintCo());
			if(hintFx != null) {
				FX.Spawn(hintFx, Script.getHelper("lightning_rod_point_03_floor").transform, false, true);
			}
		}
	}

	public IEnumerator PlayHintCo() {
		// With three levers and a 0.15 delay, steps 0, 1 and 2 come 0.15 s apart, and each step
		// passes the current index to every lever.
		for(int i = 0; i < levers.Length; ++i) {
			for(int j = 0; j < levers.Length; ++j) {
				if(levers[j] != null) {
					levers[j].PlayHint(i);
				}
			}
			yield return new WaitForSeconds(this.hintStrikeDelay);
		}
	}
}
