/*
 * Splits a dying enemy into two new enemies, each one phase further, until maxPhase is reached.
 * All pieces share one controller that counts deaths. With the defaults, phases 0 to 3 give 1 + 2
 * + 4 + 8 = 15 enemies, matching maxCount, so the fifteenth death calls OnAllSplitersDeath.
 */
using UnityEngine;

public class SplitableEnemy : ActorScript
{
	public int phase = 0;
	public int maxPhase = 3;
	public int maxCount = 15;
	public float range = 4.0f;
	public GameObject[] splitIntoActors;
	public lc_splitable_enemy_controller controller;

	public override void OnDeath()
	{
		// Counted for every death, splitting or not, so the total includes the parents.
		controller.deadSplittersCount++;
		if (phase < maxPhase) {
			Split ();
		} else if(controller.deadSplittersCount >= maxCount)	{
			OnAllSplitersDeath ();
		}
	}

	public override void OnHit(float damage)
	{

	}

	public override void OnInteract()
	{

	}

	public virtual void OnAllSplitersDeath()
	{

	}

	public virtual void Split()
	{
		//Creation of 2 sublings
		for(var i = 0; i < 2; i++)
		{
			// splitIntoActors is indexed by the current phase, so it needs at least maxPhase
			// entries.
			Actor spawn = Game.Spawn (splitIntoActors [phase], GetPositionAroundInRange (range, transform.position), transform.forward, false);
			AIController spawnController = spawn as AIController;
			if (spawnController.summons) {
				spawnController.Summon ();
			}
			// Each spawned actor gets its own copy of this script with the same settings and
			// controller and a phase one higher.
			var spawnScript = spawn.gameObject.AddComponent<SplitableEnemy> ();
			spawnScript.phase = phase + 1;
			spawnScript.maxPhase = maxPhase;
			spawnScript.maxCount = maxCount;
			spawnScript.range = range;
			spawnScript.splitIntoActors = splitIntoActors;
			spawnScript.controller = controller;
		}
	}

	public Vector3 GetPositionAroundInRange(float range, Vector3 origin)
	{ 
		return UnityUtils.GetPointOnNavMeshOrEdge(origin, -range, range);
	}
}
