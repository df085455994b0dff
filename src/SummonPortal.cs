/*
 * Drives a portal that summons actors while the player stands in its trigger and none of its
 * spawners has live spawns. Each cycle sends a summoning effect from above the portal to a
 * randomly chosen empty spawner, spawns an actor there, and repeats after timeToSpawn. Update only
 * runs while the portal is visible. The pair m_summonFx and m_currentSpawner marks a summon in
 * flight; when either is null, Update decides whether to start another cycle or shut down. OnDeath
 * ends spawning for good.
 */
using UnityEngine;
using Lean;
using System.Collections.Generic;

public class SummonPortal : ObjectScript
{
	[Header("Settings")]
	public float timeToSpawn = 5.0f;
	public Color gizmoSpawnPlaceColor;

	[Header("References")]
	public Transform overHead;
    public summon_portal_trigger trigger;
	public FX portalEffect;
	public ActorSpawner[] spawners;
	public Trigger firstSpawnTrigger; // Deprecated
	public FX summoningFx;
	public FX summonedFx;

	bool m_canSpawn;
	ActorSpawner m_currentSpawner;
	GameObject m_summonFx;
	GameObject m_summonedFx;
	bool m_dead;
	System.Collections.IEnumerator m_coroutine;

	public override void OnDeath()
	{
		m_dead = true;
		portalEffect.FadeOut(FX.ComponentMask.All, 3.0f);
		EndSpawning();
	}

    public override void OnHit(float damage)
    {

    }

    public override void OnInteract()
    {

    }

	public override void Start()
	{
		base.Start();
		m_dead = false;
	}
		

	public void OnBecameVisible()
	{
		this.enabled = true;
	}

	public void OnBecameInvisible()
	{
		this.enabled = false;
	}

	public void Update()
	{
		if (m_summonFx == null || m_currentSpawner == null)
		{
			// m_canSpawn must already be true, so once EndSpawning clears it, Update alone never
			// restarts the cycle; a call to StartSpawning is needed.
			if (trigger.playerInTrigger && AllSpawnersDeadInTrigger() && m_canSpawn && !m_dead)
			{
				StartSpawning();
			}
			else
			{
				EndSpawning();
				return;
			}
		}

		if (Utils.Distance(m_summonFx.transform.position, m_currentSpawner.transform.position) > 0.5f)
		{
			// Moves a fraction 2 × deltaTime of the remaining gap each frame, about 3.3% at 60
			// frames per second. It slows as it nears and hands over once within 0.5 units.
			m_summonFx.transform.position = Vector3.Lerp(m_summonFx.transform.position, m_currentSpawner.transform.position, Time.deltaTime * 2.0f);
		}
		else
		{
			m_summonFx.GetComponent<FX>().FadeOut(FX.ComponentMask.All, 3.0f);
			m_summonedFx = FX.Spawn(summonedFx, m_summonFx.transform, false, true);
			m_summonFx = null;
			ContinueSpawning();
		}
	}

	public void StartSpawning()
	{
		if (m_dead) {
			return;
		}

		m_canSpawn = true;
		// A spawner still marked alive has that flag cleared before a new one is chosen.
		if (m_currentSpawner != null && m_currentSpawner.alive)
		{
			m_currentSpawner.alive = false;
			m_currentSpawner = null;
		}
		// May be null when every spawner has live spawns; the next Update then finds no spawner
		// and ends spawning.
		m_currentSpawner = GetDeadSpawner();

		if (m_canSpawn)
		{
			if (m_summonFx != null)
			{
				m_summonFx.GetComponent<FX>().FadeOut(FX.ComponentMask.All, 3.0f);
			}
			m_summonFx = null;
			m_summonFx = FX.Spawn(summoningFx, overHead, false, true);
		}
	}

	public void EndSpawning()
	{
		// Clears both effects and the spawner so a later Update sees an idle portal, and also
		// disables the trigger component.
		m_canSpawn = false;
		if (m_summonFx) {
			m_summonFx.GetComponent<FX> ().FadeOut (FX.ComponentMask.All, 3.0f);
		}
		if (m_summonedFx) {
			m_summonedFx.GetComponent<FX> ().FadeOut (FX.ComponentMask.All, 3.0f);
		}
		if (trigger) {
			trigger.enabled = false;
		}
		m_summonFx = null;
		m_summonedFx = null;
		if (m_currentSpawner != null)
		{
			m_currentSpawner = null;
			if (m_coroutine != null) {
				StopCoroutine (m_coroutine);
			}
		}
	}

    public bool AllSpawnersDeadInTrigger()
    {
        foreach (var spawner in spawners)
        {
            if (spawner.currentSpawns > 0)
            {
                return false;
            }
        }
        return true;
    }

	System.Collections.IEnumerator ChangeSpawn(float wait)
	{
		yield return new WaitForSeconds(wait);
		m_canSpawn = true;
		StartSpawning();
	}


	void ContinueSpawning()
	{
		if (m_canSpawn)
		{
			m_currentSpawner.interval = timeToSpawn;
			m_currentSpawner.summonInstantly = true;
			m_currentSpawner.Spawn(m_currentSpawner.actor, m_currentSpawner.transform);
			// The cycle repeats: after timeToSpawn seconds the coroutine calls StartSpawning
			// again.
			m_coroutine = ChangeSpawn(timeToSpawn);
			Game.DoCoroutine (m_coroutine);
		}
	}

	ActorSpawner GetDeadSpawner()
	{
		List<ActorSpawner> deadSpawners = new List<ActorSpawner>();
		for (int t = 0; t < spawners.Length; t++)
		{
			if (spawners[t].currentSpawns == 0)
			{
				deadSpawners.Add(spawners[t]);
			}
		}

		if (deadSpawners.Count > 0)
		{
			// Random.Range with int bounds excludes the upper bound, so the result is always a
			// valid index into the list.
			return deadSpawners[Random.Range(0, deadSpawners.Count)];
		}
		
		return null;
	}

	void OnDrawGizmos()
	{
		// Editor only: marks each assigned spawner with a sphere of radius 1 in
		// gizmoSpawnPlaceColor.
		if (spawners.Length > 0)
		{
			for (int i = 0; i < spawners.Length; i++)
			{
				if(spawners[i] != null)
				{
					Gizmos.color = gizmoSpawnPlaceColor;
					Gizmos.DrawSphere(spawners[i].transform.position, 1.0f);
				}
			}
		}
	}
}
