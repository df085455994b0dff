/*
 * Turns the trap into a triggered device with a cooldown. An attackMask collider that enters or
 * stays while the trap is active and m_timer has run out fires the animator and object animation,
 * spawns FX, applies the base effects and restarts the timer. Update counts the timer down by
 * frame time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Collider))]
public class TrapRPG : TrapController
{
	public LayerMask triggerMask;
    public ObjectAnimator objectAnimator;
    public string objAnimEventName = string.Empty;
	public float triggerCooldown;
	[Tooltip("User these spawners when trap triggered. OLD DO NOT USE")]
	public FxSpawner[] fxWhenTriggered;
    public FX onTriggerFx;
    public Transform fxSpawnPoint;

	private Animator animator;
	private float m_timer;

    private void Start()
    {
        animator = GetComponentInChildren<Animator>();
    }

    private void Update()
    {
        if (m_timer > 0)
        {
            m_timer -= Time.deltaTime;
        }
    }

    protected override void OnTriggerEnter(Collider col)
    {
      
		if (UnityUtils.IsInLayer(col.gameObject.layer, attackMask) && isActive && m_timer <= 0)
        {
			this.TriggerTrap( col );
        }
    
    }

    protected override void OnTriggerExit(Collider col)
    {
        if (UnityUtils.IsInLayer(col.gameObject.layer, attackMask))
        {
            base.OnTriggerExit(col);
        }
    }

    protected override void OnTriggerStay( Collider col )
    {
        if (isActive && m_timer <= 0 && UnityUtils.IsInLayer(col.gameObject.layer, attackMask))
        {
			this.TriggerTrap( col );
		}
    }

	private IEnumerator ResetTrigger()
	{
		// Clears the activate trigger half a second later, so a trigger the animator has not
		// consumed does not stay set.
		yield return new WaitForSeconds(0.5f);
		if (animator)
		{
			animator.ResetTrigger("activate");
		}
	}

	private void TriggerTrap(Collider col)
	{
        if (animator)
		{
			animator.SetTrigger("activate");
			Game.DoCoroutine(ResetTrigger() );
		}

        if (objectAnimator)
        {
            objectAnimator.PlayAnimation(objAnimEventName, true);
        }

        // onTriggerFx takes precedence; the fxWhenTriggered spawners run only when it is unset.
        if (onTriggerFx != null)
        {
            FX.Spawn(onTriggerFx, fxSpawnPoint, false, true);
        }else{
            foreach (FxSpawner spawner in fxWhenTriggered)
            {
                spawner.Spawn(spawner.transform, false);
            }
        }

		// Effects go only to an RPGActor on the collider. Because the base enter skips the set
		// check, an actor staying inside receives them again every cooldown, e.g. every 2 seconds
		// with triggerCooldown 2.
		base.OnTriggerEnter(col);
		m_timer = triggerCooldown;

	}

   
}
