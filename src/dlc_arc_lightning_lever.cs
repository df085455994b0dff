/*
 * Runs one of six levers in an ordered lightning puzzle whose progress is stored in the quest
 * helper state dlc_arc_lever_puzzle_index. A lever pulled when that index equals its own index
 * advances the index and sends lightning from a rod to the heart. A lever pulled out of turn hurts
 * the player and hands the failure to the heart, which resets the puzzle. When the index reaches
 * 6, HeartChargeCs plays the charging sequence, moves the quest to 8 and calls the heart's
 * FinalizePuzzle. Reset, Finalize and PlayHint are public entry points for other code, and
 * _activated marks the levers that have been pulled.
 */
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine; 
using System; 

public class dlc_arc_lightning_lever : ObjectScript 
{
	/// <summary>
	/// This is the lever's place in the sequence; the completion check at 6 and the rod switch
	/// cover indexes 0 through 5.
	/// </summary>
	public int index;
	public FX lightningTrail;
	public FX lightningStrikeOnFail;
	public Transform lightningSource;
	public Transform lightningDest;
	public RPGEffect damageEffect;
	public FX resetSound;
	public dlc_arc_chromaton_heart heart;
	public FX generalLightningSound;
	public FX lightningSound;
	
	/// <summary>
	/// This is set when the lever is pulled or finalized; Reset acts only on levers that have it
	/// set, so levers that were never pulled are left alone.
	/// </summary>
	private bool _activated = false;
	
	public override void Start()
	{
		base.Start();
		// Interactability is rebuilt from saved progress only when the fuse is placed and the
		// quest is at 7. For example, with a saved index of 2, levers 0 and 1 stay locked and
		// levers 2 to 5 are interactable.
		if(Script.quest.getQuestHelperState("dlc_arc_fuse_placed") == 2 && Script.quest.getQuestState("arcanum_secret_1_201") == 7)
		{
			
			if(index >= Script.quest.getQuestHelperState("dlc_arc_lever_puzzle_index"))
			{
				Script.obj.makeInteractable(m_object, true);
			}
			else
			{
				Script.obj.makeInteractable(m_object, false);
			}
		}
	}
	
	public override void OnInteract()
	{
		// Pulling any lever moves a quest below 7 up to 7 and locks the heart; the heart is
		// unlocked again only when the puzzle completes.
		if(Script.quest.getQuestState("arcanum_secret_1_201") < 7)
		{
			Script.quest.setQuestState("arcanum_secret_1_201", 7);
			Script.obj.makeInteractable("dlc_arc_chromaton_heart", false);
		}
		_activated = true;
		Script.obj.makeInteractable(m_object, false);
		// A correct pull advances the index. For example, index 3 with lever 3 becomes 4 and sends
		// a bolt; lever 5 makes it 6 and starts the charge instead.
		if(Script.quest.getQuestHelperState("dlc_arc_lever_puzzle_index") == index)
		{
			Script.quest.setQuestHelperState("dlc_arc_lever_puzzle_index", index + 1);
			if(Script.quest.getQuestHelperState("dlc_arc_lever_puzzle_index") >= 6)
			{
				Script.quest.setQuestHelperState("dlc_arc_chromaton_table", 2);
				Script.obj.makeInteractable("dlc_arc_chromaton_heart", true);
				Game.DoCoroutine(HeartChargeCs());
			}
			else
			{
				SpawnLightningFxOnHeart();
			}
			
		}
		else
		{
			// The damage effect is optional and is applied only when assigned.
			if(damageEffect)
			{
				Game.player.AddRPGEffect(damageEffect, m_object.gameObject);
			}
			SpawnLightningFx();
			heart.FailedAttempt();
			heart.ResetPuzzle();
		}
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
	
	/// <summary>
	/// Fires five trails from rods h_01, h_02, h_03, h_02 and h_01 at 0.25-second steps, and starts
	/// the heart's activation after the first trail. The 1-second lead, the three further steps and
	/// the 0.5-second pause bring it to the 4-second cutscene wait 2.5 seconds in. After that wait
	/// it sets the quest to 8 and finalizes the puzzle.
	/// </summary>
	public IEnumerator HeartChargeCs()
	{
		Script.camera.cameraTransition("dlc_arc_chromaton_heart", 1.0f, 4.0f, 1.5f, 0.01f, true, false, true);
		
		yield return new WaitForSeconds(1.0f);
		
		SimpleParticleTrail particleTrailScript;
		FX spawnedFx = FX.Spawn(lightningTrail, Script.getHelper("lightning_rod_point_h_01").transform.position, Quaternion.identity, Script.getHelper("lightning_rod_point_h_01").transform).GetComponent<FX>();
		FX.Spawn(generalLightningSound, Script.getHelper("lightning_rod_point_h_01").transform, false, true);
		particleTrailScript = spawnedFx.GetComponent<SimpleParticleTrail>();
		// The target is the heart's body-center position read at this moment, so the trail aims at
		// where the heart was when the trail spawned.
		particleTrailScript.target = Script.actor.getActor("dlc_arc_chromaton_heart").GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
		Game.DoCoroutine(heart.ActivateHeart());
		yield return new WaitForSeconds(0.25f);
		spawnedFx = FX.Spawn(lightningTrail, Script.getHelper("lightning_rod_point_h_02").transform.position, Quaternion.identity, Script.getHelper("lightning_rod_point_h_02").transform).GetComponent<FX>();
		FX.Spawn(generalLightningSound, Script.getHelper("lightning_rod_point_h_02").transform, false, true);
		particleTrailScript = spawnedFx.GetComponent<SimpleParticleTrail>();
		particleTrailScript.target = Script.actor.getActor("dlc_arc_chromaton_heart").GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
		yield return new WaitForSeconds(0.25f);
		spawnedFx = FX.Spawn(lightningTrail, Script.getHelper("lightning_rod_point_h_03").transform.position, Quaternion.identity, Script.getHelper("lightning_rod_point_h_03").transform).GetComponent<FX>();
		FX.Spawn(generalLightningSound, Script.getHelper("lightning_rod_point_h_03").transform, false, true);
		particleTrailScript = spawnedFx.GetComponent<SimpleParticleTrail>();
		particleTrailScript.target = Script.actor.getActor("dlc_arc_chromaton_heart").GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
		
		yield return new WaitForSeconds(0.25f);
		spawnedFx = FX.Spawn(lightningTrail, Script.getHelper("lightning_rod_point_h_02").transform.position, Quaternion.identity, Script.getHelper("lightning_rod_point_h_02").transform).GetComponent<FX>();
		FX.Spawn(generalLightningSound, Script.getHelper("lightning_rod_point_h_02").transform, false, true);
		particleTrailScript = spawnedFx.GetComponent<SimpleParticleTrail>();
		particleTrailScript.target = Script.actor.getActor("dlc_arc_chromaton_heart").GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
		yield return new WaitForSeconds(0.25f);
		spawnedFx = FX.Spawn(lightningTrail, Script.getHelper("lightning_rod_point_h_01").transform.position, Quaternion.identity, Script.getHelper("lightning_rod_point_h_01").transform).GetComponent<FX>();
		FX.Spawn(generalLightningSound, Script.getHelper("lightning_rod_point_h_01").transform, false, true);
		particleTrailScript = spawnedFx.GetComponent<SimpleParticleTrail>();
		particleTrailScript.target = Script.actor.getActor("dlc_arc_chromaton_heart").GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
		yield return new WaitForSeconds(0.5f);
		yield return CutsceneWait.WaitForSeconds(4.0f);
		Script.quest.setQuestState("arcanum_secret_1_201", 8);
		heart.FinalizePuzzle();
	}
	
	/// <summary>
	/// Clears _activated before waiting, so a repeat call during the waits does nothing. After one
	/// second it plays the deactivate animation and reset sound, and after another second it makes
	/// the lever pullable again.
	/// </summary>
	public IEnumerator Reset()
	{
		if(_activated == true)
		{
			_activated = false;
			yield return new WaitForSeconds(1.0f);
			Script.cutscene.playObjectAnimation(m_object.uniqueName, "deactivate", true);
			FX.Spawn(resetSound, m_object.transform, false, true);
			yield return new WaitForSeconds(1.0f);
			Script.obj.makeInteractable(m_object, true);
		}
		
	}
	
	/// <summary>
	/// Leaves the lever marked as pulled and locked, so a later Reset skips it.
	/// </summary>
	public void Finalize()
	{
		_activated = true;
		Script.obj.makeInteractable(m_object, false);
	}
	
	/// <summary>
	/// Only the lever whose index equals i shows its strike; every other lever ignores the call.
	/// </summary>
	public void PlayHint(int i)
	{
		if(i == index)
		{
			SpawnLightningFx();
		}
	}
	
	public void SpawnLightningFx()
	{
		FX.Spawn<FX>(lightningStrikeOnFail, lightningDest, false, true);
		FX.Spawn(lightningSound, lightningSource, false, true);
	}
	
	/// <summary>
	/// Pairs of levers share a rod: indexes 0 and 3 use h_01, 1 and 4 use h_02, and 2 and 5 use
	/// h_03. For example, lever 4 strikes from h_02.
	/// </summary>
	public void SpawnLightningFxOnHeart()
	{
		string helper = String.Empty;
		switch(index)
		{
		case 0:
		case 3:
			helper = "lightning_rod_point_h_01";
			break;
		case 1:
		case 4:
			helper = "lightning_rod_point_h_02";
			break;
		case 2:
		case 5:
			helper = "lightning_rod_point_h_03";
			break;
		}
		SimpleParticleTrail particleTrailScript;
		FX spawnedFx = FX.Spawn(lightningTrail, Script.getHelper(helper).transform.position, Quaternion.identity, Script.getHelper(helper).transform).GetComponent<FX>();
		FX.Spawn(lightningSound, Script.getHelper(helper).transform, false, true);
		particleTrailScript = spawnedFx.GetComponent<SimpleParticleTrail>();
		particleTrailScript.target = Script.actor.getActor("dlc_arc_chromaton_heart").GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
	}
	
	
}
