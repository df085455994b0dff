/*
 * Blood drop pickups are pooled, drift near where they fall, then fly to the player and credit
 * their value as souls. OnSpawn resets each reused instance from values captured in Awake, picks a
 * navmesh point to drop toward, and registers with Game. Update waits out a short timer, spawns
 * the effects, then either slides to that drop point, bobs in place, or homes on its target. On
 * arrival it credits the value and fades its particle, and RemoveFromScene returns it to the pool.
 * With merging on, _MergeIfNeeded marks nearby idle drops to fly into one host, and each arrival
 * reports back through _NotifyMerged.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using Lean;

public class Blood : MonoBehaviour
{
	public enum MergeStatus
	{
		Idle,
		Merging,
		BeingMerged,
	}
	
	/// <summary>
	/// Effects played when the pickup appears, attached to it while it lives, and played on
	/// collection; Preload warms each of them in the pool.
	/// </summary>
	public FX onSpawn = null;
    public FX particle = null;
	public FX onHit = null;
	
	[ShowWhenAttribute("mergeWithNearby")]
	public float mergeRadius = 5.0f;
	
	/// <summary>
	/// Idle drops home on the player, a Merging drop stays put as a host, and a BeingMerged drop
	/// flies into the host held in target.
	/// </summary>
	[HideInInspector]
	public MergeStatus mergeStatus = MergeStatus.Idle;

    [HideInInspector]
    public GameObject target = null;

    public static float PickRadiusSq = 1.3f;
    public float amplitude = 0.15f;
    public float frequency = 0.8f;
	public bool mergeWithNearby = false;
    public bool suckIntoTarget = true;
    public float suckIntoDistance = 0.05f;
    protected uint m_value = 1;
    protected bool m_wantDestroy = false;
    protected GameObject m_attachedParticle = null;
    protected bool m_activateMove = false;
	protected bool m_activeDropState = false;
    protected bool m_activeSpawn = false;
	protected bool m_suckingIn = false;
    protected float m_notRotate = 1.0f;
    protected float m_moveSpeed = 2.0f;
    protected float m_rotSpeed = 3.0f;
    /// <summary>
    /// Landing point sampled in OnSpawn; while activeDropState is set, Update moves the drop here
    /// first.
    /// </summary>
    protected Vector3 m_positionInNavMesh = new Vector3();
    protected bool m_checkPath = false;
    protected float m_timerToVisibleEffect = 0.2f;
    /// <summary>
    /// Values captured once in Awake so OnSpawn can undo the acceleration, turning and merged value
    /// a previous use of the pooled instance built up.
    /// </summary>
    private float m_originalMoveSpeed = 0.0f;
    private float m_originalRotSpeed = 0.0f;
    private float m_originalNotRotate = 0.0f;
    private float m_originalScale = 0.0f;
    private uint m_originalBloodValue = 0;


    public void Preload()
    {
        if (onSpawn)
        {
            // Eight instances are pooled for each effect ahead of the first spawn.
            LeanPool.Preload(onSpawn, 8);
        }
        if (particle)
        {
            LeanPool.Preload(particle, 8);
        }
        if (onHit)
        {
            LeanPool.Preload(onHit, 8);
        }
    }

    private void Awake()
    {
        m_originalMoveSpeed = m_moveSpeed;
        m_originalRotSpeed = m_rotSpeed;
        m_originalNotRotate = m_notRotate;
        m_originalScale = transform.localScale.x;
        // Capturing bloodValue here means a merged total never carries over into the next pooled
        // use.
        m_originalBloodValue = bloodValue;
    }

    private void Update()
    {
        // Each frame during the delay re-arms m_activeSpawn, so the first frame after the timer
        // runs out spawns the effects exactly once and starts homing on the player.
        if (m_timerToVisibleEffect > 0.0f)
        {
            m_timerToVisibleEffect -= Time.deltaTime;
            m_activeSpawn = true;
            return;
        }
        if (m_activeSpawn)
        {
            if (onSpawn)
            {
                FX.Spawn(onSpawn, transform.position, transform.rotation);
            }
            if (particle)
            {
                m_attachedParticle = FX.Spawn(particle, transform, true, true);
            }
            m_activeSpawn = false;
            m_activateMove = true;
            target = Game.player.gameObject;
        }
		else if (m_activeDropState)
		{
			m_activateMove = false;
			// Moves at 4.5 units per second toward the landing point and ends the drop state
			// within 0.5 units (squared distance 0.25).
			float step = 4.5f * Time.deltaTime;
			transform.position = Vector3.MoveTowards(transform.position, m_positionInNavMesh, step);
			if ((m_positionInNavMesh - transform.position).sqrMagnitude < 0.25f)
			{
				m_activeDropState = false;
			}
		}
        else if (m_activateMove || mergeStatus == MergeStatus.BeingMerged)
        {
            // Removal waits for a particle this drop still holds to finish fading; with no
            // particle held it leaves the scene at once.
            if (m_wantDestroy)
            {
                if (m_attachedParticle)
                {
                    FX script = m_attachedParticle.GetComponent<FX>();
                    if (script.IsFadedOut())
                    {
                        RemoveFromScene();
                        return;
                    }
                }
                else
                {
                    RemoveFromScene();
                    return;
                }
            }

			// A merge host stays where it is while the other drops fly into it.
			if (mergeStatus == MergeStatus.Merging)
			{
				return;
			}
			
			if (target == null)
			{
				m_activateMove = false;
				mergeStatus = MergeStatus.Idle;
				return;
			}
            var actor = target.GetComponent<PlayerController>();
            var tpos = actor != null ? actor.GetBodyMarker(Actor.BodyMarker.BodyCenter) : target.transform;
            if (tpos != null)
            {
                Vector3 dir = tpos.position - transform.position;
                Vector3 dirNorm = dir.normalized;
                // Before the step the offset from the target points against dir, so this dot is
                // negative; it turns positive only if the step carries the drop past the target.
                // The flip marks an overshoot, and zeroing dir lets the 0.5 unit pickup check
                // below pass.
                bool belowTargetFirst = Vector3.Dot(dirNorm, transform.position - tpos.position) > 0.0f;
                transform.position = transform.position + transform.forward * Time.deltaTime * m_moveSpeed;
                bool belowTargetNow = Vector3.Dot(dirNorm, transform.position - tpos.position) > 0.0f;
                if (belowTargetFirst != belowTargetNow)
                {
                    dir = Vector3.zero; // give a chance to pick blood due to precision
                }
			
				// Forward speed grows by 5 units per second each second, so a drop that keeps
				// missing still closes in.
				m_moveSpeed += 5.0f * Time.deltaTime;			
				bool doDestroy = false;
				Vector3 toTarget = tpos.position - transform.position;
				// Flattening the vector keeps turning in the horizontal plane.
				toTarget.y = 0;
				switch (mergeStatus)
				{
				case MergeStatus.Idle:
					// For the first m_notRotate seconds (1 by default) the drop turns gradually
					// with rising turn speed and cannot be collected. After that, doDestroy
					// enables pickup, and the block below points it straight at the target each
					// frame.
					m_notRotate -= Time.deltaTime;
	                if (m_notRotate > 0.0f)
	                {
	                    m_rotSpeed += 4.0f * Time.deltaTime;
	                    transform.forward = Vector3.RotateTowards(transform.forward, toTarget.normalized, m_rotSpeed * Time.deltaTime, 0.0f);
	                }
	                else
	                {
						doDestroy = true;
	                }
					break;
				case MergeStatus.BeingMerged:
	                // A drop being merged aims directly at its host and can be collected at once.
	                transform.forward = toTarget;
					doDestroy = true;
					break;
                default:
                    break;
				}
				
				if (doDestroy)
				{
					// Collection happens within 0.5 units of the target's body center, or on the
					// frame an overshoot was detected.
					if (dir.sqrMagnitude < 0.25f)
	                {
	                    if (!m_wantDestroy)
	                    {
	                        if (m_attachedParticle)
	                        {
	                            m_attachedParticle.GetComponent<FX>().FadeOut(FX.ComponentMask.All, 3.0f);
	                            m_attachedParticle = null;
	                        }
						
						switch (mergeStatus)
						{
						case MergeStatus.Idle:
	                        if (onHit)
	                        {
	                        	// This comes down to spawning the hit effect only on first
	                        	// contact; a drop that is already sucking in never plays it again.
	                        	if ((!suckIntoTarget) ||
	                        		(suckIntoTarget && !m_suckingIn))
	                        	{
									FX.Spawn(onHit, transform.position, transform.rotation);
								}
	                        }

	                        // Souls are credited on first contact. With suckIntoTarget, the drop
	                        // keeps flying and is removed only once its squared distance drops
	                        // below suckIntoDistance (0.05, about 0.22 units).
	                        if (!m_suckingIn)
	                        {
								GameStats.SetStatistic(GameStats.StatisticType.DEPRECATED_4, GameStats.GetStatistic(GameStats.StatisticType.DEPRECATED_4) + (int)bloodValue);
								GameStats.AddSoul(bloodValue);
								if (!suckIntoTarget)
								{
									m_wantDestroy = true;
								}
								else
								{
									m_suckingIn = true;
								}
							}
							else if (dir.sqrMagnitude < suckIntoDistance)
							{
								m_suckingIn = false;
								m_wantDestroy = true;
							}
							break;
                        case MergeStatus.BeingMerged:
							m_wantDestroy = true;
							// The status must become Idle before the host is notified, so the
							// host's scan for drops still flying into it no longer counts this
							// one.
							mergeStatus = MergeStatus.Idle;
							Blood b = target.GetComponent<Blood>();
							if (b)
							{
								b._NotifyMerged(this);
							}
							break;
                        default:
                            break;
						}
	                    }
					}
				
	                // When collection is possible, this snaps facing straight at the target
	                // instead of the gradual turn.
	                if (dir != Vector3.zero)
	                {
	                    dir.Normalize();
	                    transform.forward = dir;
	                }
				}
			}
		}
        else
        {
            // A drop that is neither dropping nor moving asks the player once whether it lies on a
            // path; if it does not, it starts homing at once.
            if (!m_checkPath && (m_activeDropState == false && m_activateMove == false))
            {
                if (!Game.player.isPath(transform))
                {
                    m_activateMove = true;
                }
                m_checkPath = true;
            }

            // Adding the difference between this frame's sine and the last frame's moves the drop
            // along amplitude·sin(2πft) without drift. With the defaults it bobs ±0.15 units with
            // a period of 1.25 s.
            transform.position += amplitude * ((Mathf.Sin(2.0f * Mathf.PI * frequency * Time.time) - Mathf.Sin(2.0f * Mathf.PI * frequency * (Time.time - Time.deltaTime))) * transform.up);
        }
    }

	// for lean spawning
	public void OnSpawn()
	{
		// Every per-use field is restored here because a pooled instance keeps its state from the
		// last use. The visible-effect delay becomes 0.5 s, not the 0.2 s field default.
		m_wantDestroy = false;
		m_activeSpawn = false;
		m_moveSpeed = m_originalMoveSpeed;
		m_rotSpeed = m_originalRotSpeed;
		m_notRotate = m_originalNotRotate;
		mergeStatus = MergeStatus.Idle;
		target = Game.player.gameObject;
		m_suckingIn = false;
		m_activateMove = false;
		m_checkPath = false;
		bloodValue = m_originalBloodValue;
		m_timerToVisibleEffect = 0.5f;

		NavMeshHit hit = new NavMeshHit();
		// The landing point is a random spot within 5 units at the player's height, snapped to the
		// nearest navmesh point within 100 units.
		Vector3 destination = transform.position + UnityEngine.Random.insideUnitSphere * 5.0f;
		destination.y = Game.player.transform.position.y;
        NavMesh.SamplePosition(destination, out hit, 100.0f, NavMesh.AllAreas);
		m_positionInNavMesh = hit.position;
		
		transform.localScale = new Vector3(m_originalScale, m_originalScale, m_originalScale);
		Game.Instance._AddBlood(this);
	}

	public void _NotifyMerged(Blood b)
	{
		// The host absorbs the arriving drop's value. It returns to homing on the player only when
		// no other drop in the list still targets it as BeingMerged.
		bloodValue += b.bloodValue;
		bool stillMerging = false;
		foreach (Blood o in Game.Instance.droppedBlood)
		{
			if (o.target == gameObject && o.mergeStatus == MergeStatus.BeingMerged)
			{
				stillMerging = true;
				break;
			}
		}
		if (!stillMerging)
		{
			mergeStatus = MergeStatus.Idle;
			target = Game.player.gameObject;
		}
	}

    /// <summary>
    /// The drop is unregistered from Game before it goes back to the pool, so merge scans no longer
    /// see it.
    /// </summary>
    public void RemoveFromScene()
    {
		Game.Instance._RemoveBlood(this);
        LeanPool.Despawn(gameObject, 0f);
    }

    /// <summary>
    /// Takes an instance of Game's blood prefab from the LeanPool pool.
    /// </summary>
    public static Blood Spawn(Vector3 pos, Quaternion rot)
    {
        return LeanPool.Spawn(Game.Instance.bloodResource, pos, rot);
    }

    public uint bloodValue
    {
        get { return m_value; }
        set { m_value = value; }
    }

    public bool activateMove
    {
        get { return m_activateMove; }
        set { m_activateMove = value; }
    }

    public bool activeDropState
    {
		get { return m_activeDropState; }
		set { m_activeDropState = value; }
    }
	
	protected void _MergeIfNeeded()
	{
		if (!mergeWithNearby)
		{
			return;
		}
		
		bool merge = false;
		// The scan skips itself, idle drops that are already homing, and drops already being
		// merged.
		foreach (Blood o in Game.Instance.droppedBlood)
		{
			if (o == this)
			{
				continue;
			}
			
			switch (o.mergeStatus)
			{
			case MergeStatus.Idle:
				if (o.activateMove)
				{
					continue;
				}
				break;
            case MergeStatus.BeingMerged:
                continue;
			// If a host already exists, this drop joins it instead of starting its own merge, so
			// only one merge group forms at a time.
			case MergeStatus.Merging:
				mergeStatus = MergeStatus.BeingMerged;
				target = o.gameObject;
				activeDropState = false;
				return;
			}
			
			float sqrDist = (transform.position - o.transform.position).sqrMagnitude;
			// Squared distances are compared; the default radius 5 means a squared distance under
			// 25 pulls that drop in.
			if (sqrDist < mergeRadius * mergeRadius)
			{
				o.mergeStatus = MergeStatus.BeingMerged;
				o.target = this.gameObject;
				o.activeDropState = false;
				merge = true;
			}
		}
		if (merge)
		{
			mergeStatus = MergeStatus.Merging;
		}
	}
}
