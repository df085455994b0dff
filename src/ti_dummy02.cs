/*
 * Training dummy that swings when hit and keeps its life. Each hit pushes its rigidbody sideways,
 * plays a hit sound, starts or restarts a looping rope sound and resets life. One second after a
 * hit, Update begins watching the velocity and fades the rope sound once the dummy nearly stops.
 * As a switchable registered with Game, it runs physics in the real world and becomes kinematic in
 * the dream world.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;
using brireto;

public class ti_dummy02 : ObjectScript, ISwitchable
{
	private Rigidbody m_rigidBody = null;
    private FX m_fxSwinging = null;
    private bool m_swinging = false;

    public float hitForce = 20.0f;

	public override void Start()
	{
		base.Start();
        RegisterSwitchable();

        m_object.minimumLifePercent = 1.0f;

		m_rigidBody = gameObject.GetComponent<Rigidbody>();
	}

    void OnDestroy()
    {
        RemoveSwitchable();
    }

	public override void OnHit(float damage)
	{
		if (m_rigidBody)
		{
			m_rigidBody.AddForce(m_object.transform.right * hitForce, ForceMode.VelocityChange);

            Script.fx.spawnFXOnActor("sfx_item_dummy_hit", m_object, false);

            // The looping rope sound is spawned once and kept, and later hits call OnSpawn on it
            // to restart it.
            if (m_fxSwinging == null)
            {
                m_fxSwinging = Script.fx.spawnFX("sfx_dummy_swinging_rope", m_object.name, true);
            }
            else
            {
                m_fxSwinging.OnSpawn();
            }

            // The one second delay lets the push build up speed before Update checks for near-zero
            // velocity, so the sound does not fade right after the hit.
            Game.DoCoroutine(setSwinging(1.0f));
		}

        m_object.minimumLifePercent = 1.0f;
        // Life is set back to the minimum after every hit, so damage does not add up across hits.
        m_object.life = m_object.minimumLife;
	}

    private IEnumerator setSwinging(float delay)
    {
        yield return new WaitForSeconds(delay);

        m_swinging = true;
    }

    public void Update()
    {
        if (m_swinging && m_fxSwinging && m_rigidBody)
        {
            if (m_rigidBody.velocity.magnitude < 0.0005)
            {
                m_swinging = false;
                m_fxSwinging.FadeOut(FX.ComponentMask.All, 3.0f);
            }
        }
    }

	public override void OnInteract()
	{
        // not used
	}
	
	public override void OnDeath()
	{
        // not used
	}

	// Switchable

	private void SetPhysicsEnabled(bool value)
	{
		m_rigidBody.useGravity = value;
		m_rigidBody.isKinematic = !value;
	}

	public void SwitchToRealworld()
	{
		if (m_rigidBody)
		{
			SetPhysicsEnabled(true);
		}
	}

	public void SwitchToDreamworld()
	{
		if (m_rigidBody)
		{
			SetPhysicsEnabled(false);
		}
	}

	public void RegisterSwitchable()
	{
		if (Game.Instance)
		{
			Game.Instance._AddSwitchableObject(this);
		}
	}

	public void RemoveSwitchable()
	{
		if (Game.Instance)
		{
			Game.Instance._RemoveSwitchableObject(this);
		}
	}

	public WorldType switcher
	{
		get { return WorldType.BOTH; }
	}
}
