/*
 * Runs a chain skill in which Cast launches one projectile, and each hit applies effects and then
 * spawns up to a fork count of new projectiles at nearby valid targets, until a projectile's depth
 * reaches chainCount. Depth travels on each projectile in userData["chains"], and m_currentChain
 * carries it into Spawn. m_projectiles holds the projectiles in flight and m_jobs counts delayed
 * spawns. Update removes the skill once both are empty. Cast allocates m_results, which OnHit then
 * uses as its query buffer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FullSerializer;

[AddComponentMenu("Studio/RPG/Skills/Chain Skill")]
public sealed class ChainRPGSkill : ActiveRPGSkill {

	[Header("Chain")]
	[Tooltip("Range around target in which the next target is searched for.")]
	public float chainRange = 10f;
	[Tooltip("Seconds to wait before the next projectile is launched.")]
	public float chainWaitup = 0.5f;
	[Tooltip("Number of times the chain can loop.")]
	public int chainCount = 5;
	[Tooltip("To how many enemies should the chain split when projectile hits.")]
	public int chainFork = 1;
	[Tooltip("Should the chain stop when the target is killed?")]
	public bool stopWhenKills;
	[Tooltip("It will fork only once")]
	public bool onlyForkOnce;
	public ChainLogic chainLogic = ChainLogic.Random;
    /// <summary>
    /// Sizes the collider buffer allocated in Cast, so one chain query sees at most this many
    /// colliders.
    /// </summary>
    public int maxHits = 10;

	[Tooltip("Effect to apply.")]
	public RPGEffect effect;
	[Tooltip("Additional effects applied on the target")]
	public List<RPGEffect> effectBonus;
	[Tooltip("Projectile to use.")]
	public Projectile projectile;
	[Tooltip("Dont add ObjectControllers to targetable array")]
	public bool ignoreObjects;
	public bool canHitSameTarget;
	[Tooltip("Will stop this skill when no target to chain can be found.")]
	public bool stopWhenNoTarget;
	[Tooltip("Similar to 'canHitSameTarget', instead this can create chain on single target.")]
	public bool canStackOnSameTarget;
	[Tooltip("Will spawn initial projectile directly on target.")]
	public bool spawnOnTarget;
    public bool disableCasterMovementWhileCasting;

    public enum ChainLogic { Nearest, Far, Random }
    
	/// <summary>
	/// The depth stamped on the next spawned projectile. OnHit sets it, and WaitupChain restores it
	/// after its delay because other hits may have changed it in the meantime.
	/// </summary>
	int m_currentChain;
	/// <summary>
	/// Counts WaitupChain coroutines still waiting, so Update does not remove the skill while a
	/// delayed spawn is pending.
	/// </summary>
	int m_jobs;
	/// <summary>
	/// Projectiles still subscribed to OnHit and OnRemove: Spawn adds them and OnRemove drops them.
	/// </summary>
	HashSet<Projectile> m_projectiles = new HashSet<Projectile>();
	List<Coroutine> m_coroutines = new List<Coroutine>();
	Collider[] m_results;
	
	public override void Start() {
		base.Start();
        // Loads eight pooled instances ahead of time for Spawn to reuse.
        Lean.LeanPool.Preload(projectile, 8);
	}
	
	public override void Update() {
		base.Update();
        if (m_projectiles.Count == 0 && m_jobs == 0)
            RemoveFromScene();
	}
	
	protected override void OnHit(Projectile proj, GameObject go) {
		base.OnHit(proj, go);
		
		var actor = go.GetComponent<Actor>();
		if (actor && effect)
		{
			actor.AddRPGEffect(effect, m_caster.gameObject, proj.transform.position);
			for (int i = 0; i < effectBonus.Count; i++)
				actor.AddRPGEffect(effectBonus[i], m_caster.gameObject, proj.transform.position);
		}
		
		// Depth stamped by Spawn. The first projectile of the first cast carries 0, so with
		// chainCount 5 the hits at depths 0 to 4 chain further and a depth-5 hit does not.
		int chains = (int)proj.userData["chains"];
		// Unregisters the hit projectile before any children are spawned; the children register
		// themselves within this call or through m_jobs.
		OnRemove(proj);
		
		if (chains < chainCount)
		{
			// The array is reused between hits, so entries past the returned count are cleared
			// to drop colliders from an earlier query.
			var hits = Physics.OverlapSphereNonAlloc(go.transform.position, chainRange, m_results, AttackMask(m_caster));
			System.Array.Clear(m_results, hits, m_results.Length - hits);
			switch (chainLogic)
			{
				case ChainLogic.Nearest: 
					// sqrMagnitude gives the same ordering as the distance and is faster
					m_results.Sort((Collider c1, Collider c2) =>                   
						{
							if (c1 == null || c2 == null)
								return 0;

							return Vector3.SqrMagnitude(m_caster.transform.position - c1.transform.position).CompareTo(
								Vector3.SqrMagnitude(m_caster.transform.position - c2.transform.position));
						});
					break;
				case ChainLogic.Far: 
					// Operands are swapped so that the colliders farthest from the caster come
					// first.
					m_results.Sort((Collider c1, Collider c2) =>                   
						{
							if (c1 == null || c2 == null)
								return 0;

							return Vector3.SqrMagnitude(m_caster.transform.position - c2.transform.position).CompareTo(
								Vector3.SqrMagnitude(m_caster.transform.position - c1.transform.position));
						});
					break;
				case ChainLogic.Random:
					// Sets Unity's global Random seed from randomGenerator's seed before the
					// shuffle.
					Random.seed = randomGenerator.seed;
					m_results.Shuffle();
					break;
			}
			
			int fork = chainFork;
            
            // The depth given to the next spawns is one more than the depth of this branch.
            m_currentChain = chains + 1;
            // With onlyForkOnce, only a depth-0 hit uses chainFork. For example, with chainFork 3
            // the first hit spawns up to 3 projectiles, and each of their hits spawns at most 1.
            if (m_currentChain > 1 && onlyForkOnce) fork = 1;

            for (int i = 0; i < m_results.Length; i++)
            {
                Collider collider = m_results[i];
                if (!collider)
                    continue;
                
				if (fork <= 0)
					break;
                bool stacking = false;

				// The hit object usually appears in its own overlap results, so it is kept only
				// when stacking is allowed.
				if (collider.gameObject == go)
                {
                    if (!canStackOnSameTarget)
						continue;
					stacking = true;
				}

				// A candidate is kept only if it is an AIController that is not a slave and, when
				// summons is set, is in the Summoned state, or a destroyable ObjectController
				// while ignoreObjects is off. Every other collider is skipped.
				var ai = collider.GetComponent<AIController>();
				if (ai != null)
                {
					if (ai.isSlave || (ai.summons && ai.summonState != AIController.SummonState.Summoned))
						continue;
				}
				else
				{
					var c = collider.GetComponent<ObjectController>();
					if (c != null)
                    {
						if (ignoreObjects)
							continue;
						if (!c.destroyable)
							continue;
					}
					else continue;
				}
				
				if (castPathRequirement != CastPathRequirement.None) {
					// Checks the path from the hit object to the candidate.
					if (IsCleanPath(go.transform, collider.transform) == false)
						continue;
				}

				if (chainWaitup <= 0f)
				{
                    ImmediateChain(collider.transform, go, stacking);
				}
				else
				{
                        // StartCoroutine runs WaitupChain up to its first yield, so m_jobs is
                        // already incremented when this returns.
                        m_coroutines.Add(StartCoroutine(WaitupChain(collider.transform, go, stacking)));
				}
				
				// Only accepted candidates use up the fork budget.
				fork--;
			}
			
			if (stopWhenNoTarget)
			{
				// Removes the skill only when the query found nothing, not when every found
				// collider was filtered out.
				if (m_results == null || hits == 0)
                    RemoveFromScene();
			}
		}
	}
	
	void OnRemove(Projectile proj) {
		proj.hitDelegate -= OnHit;
		proj.finishedDelegate -= OnRemove;
        m_projectiles.Remove(proj);
	}


	/// <summary>
	/// Takes a pooled instance and replaces its userData, stamping the current depth. It makes the
	/// projectile ignore the caster and subscribes this skill to its callbacks. It then launches
	/// along t.forward and only afterwards assigns the target.
	/// </summary>
	Projectile Spawn(Transform t, Transform target) {

		var go = Lean.LeanPool.Spawn(projectile.gameObject, t.position, t.rotation);
		
		var proj = go.GetComponent<Projectile>();
		proj.name = string.Format("ChainProjectile ({0}) [{1}]", projectile.name, m_currentChain);
		m_projectiles.Add(proj);
		proj.userData = new Dictionary<string, object>();
		proj.userData["chains"] = m_currentChain;
		proj._AllocateIgnoreObjectsIfNeeded();
		proj.ignoreObjects.Add(m_caster.gameObject);
        proj.targetMask = AttackMask(m_caster);
		proj.hitDelegate += OnHit;
		proj.finishedDelegate += OnRemove;
        proj.launchDirection = t.forward;
		proj.Launch(m_caster);
		proj.target = target;

		if (target != null)
			ConnectArc(t.transform, target.transform);

		return proj;
	}
	
	/// <summary>
	/// Detaches from every projectile still in flight, grounds the caster if warpCasterToHit is
	/// set, and re-enables the movement that Cast disabled.
	/// </summary>
	protected override void RemoveFromScene() {

		foreach (var proj in m_projectiles)
		{
			proj.hitDelegate -= OnHit;
			proj.finishedDelegate -= OnRemove;
		}

        if (warpCasterToHit && m_caster)
            m_caster.PickOnGround(m_caster.transform.position, 10f, 5f);

        if (disableCasterMovementWhileCasting)
        {
            PawnController pawn = m_caster as PawnController;
            pawn.canMove = true;
        }

        base.RemoveFromScene();
	}
	
    /// <summary>
    /// Yields on each recorded coroutine in turn, then clears the list.
    /// </summary>
    IEnumerator WaitForCoroutines()
    {
        foreach (var coroutine in m_coroutines)
            yield return coroutine;
        m_coroutines.Clear();
    }

	/// <summary>
	/// Spawns the projectile from the hit object's body-center marker, or from its transform when
	/// it has no RPGActor. The hit object is ignored when !canHitSameTarget ||
	/// (canStackOnSameTarget &amp;&amp; !stacking). For example, with both flags on, a stacking
	/// chain may hit it again and a non-stacking one may not.
	/// </summary>
	void ImmediateChain(Transform to, GameObject go, bool stacking) {

		var ractor = go.GetComponent<RPGActor>();

		var proj = Spawn(ractor ? ractor.GetBodyMarker (Actor.BodyMarker.BodyCenter) : go.transform, to.transform);
        proj.transform.forward = to.position - go.transform.position;

        if (!canHitSameTarget || canStackOnSameTarget && !stacking) {
			proj._AllocateIgnoreObjectsIfNeeded();
			proj.ignoreObjects.Add(go);
		}
	}

	IEnumerator WaitupChain(Transform from, GameObject go, bool stacking) {
		m_jobs++;
		// Captures the depth before waiting; if either transform was destroyed during the wait,
		// the spawn is skipped.
		int depth = m_currentChain;
		yield return new WaitForSeconds(chainWaitup);
		m_currentChain = depth;
		if (from && go)
			ImmediateChain(from, go, stacking);
		m_jobs--;
	}

	protected override bool IsInRange(float range) {
		// Uses strict comparison, so a range exactly equal to chainRange is out of range.
		return range < chainRange;
	}

	void ConnectArc(Transform from, Transform to) {

	}

	public override void InstantEffects(ref List<RPGEffect> list) {
	}
	
	public override bool Cast(Actor caster, Transform target) {

		base.Cast(caster, target);

		FXOnCast(caster, target);
        
        // Allocated fresh on each cast, before the first projectile can hit.
        m_results = new Collider[maxHits];
        
        Transform sourceTransform = transform;
		// Starts from the target when spawnOnTarget is set, otherwise from this skill's own
		// transform.
		if (spawnOnTarget && target)
			sourceTransform = target.transform;

		Spawn(sourceTransform, target);

        if (disableCasterMovementWhileCasting)
        {
            PawnController pawn = caster as PawnController;
            pawn.canMove = false;
        }

        return true;
	}
}
