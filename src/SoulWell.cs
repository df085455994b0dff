/*
 * Runs an interactable well. Once used, it plays its sound, stops being interactable and fades its
 * effect, then comes back after rechargeTime. The looping effect comes from a pool preloaded with
 * two instances. Invoke timers drive both the recharge and the return of the faded effect to the
 * pool.
 */
using UnityEngine;
using Lean;

public class SoulWell : ObjectScript
{
	public FX effect;
	public Transform fxSpawnPoint;
	AudioSource m_audioSource;
	FX m_spawnedEffect;
	FX m_despawnEffect;
	float m_timer;

	[Header("Soul values")]
	public float rechargeTime = 2.0f;

	public override void Awake ()
	{
		base.Awake ();
		LeanPool.Preload (effect, 2);
	}

	public override void Start()
	{
		base.Start();
		m_audioSource = GetComponent<AudioSource>();
		SoulWellActive(true);
	}
	
	public override void OnInteract()
	{
		m_audioSource.Play();
		SoulWellActive(false);
	}

	void ActivateSoul()
	{
		SoulWellActive(true);
	}

	void SoulWellActive(bool value)
	{
		if(value)
		{
			Script.obj.makeInteractable(m_object, true);
			// Each activation spawns a fresh pooled effect, which loops until the next use.
			m_spawnedEffect = FX.Spawn(effect, fxSpawnPoint, true, true).GetComponent<FX>();
			m_spawnedEffect.type = FX.FXType.Infinite;
		}
		else
		{
			Script.obj.makeInteractable(m_object, false);
			m_spawnedEffect.type = FX.FXType.FadeOutAfterParticlesFinish;
			m_spawnedEffect.FadeOut(FX.ComponentMask.All, 3.0f);
			// Kept separately because m_spawnedEffect is replaced when the well reactivates, which
			// with a rechargeTime under 1.8 seconds happens before DespawnParticle runs.
			m_despawnEffect = m_spawnedEffect;
			Invoke("ActivateSoul", rechargeTime);
			Invoke("DespawnParticle", 1.8f);
		}
	}

	void DespawnParticle()
	{
		if (m_despawnEffect) 
		{
			LeanPool.Despawn (m_despawnEffect);
			m_despawnEffect.transform.localScale = Vector3.one;
		}
	}

    public override void OnHit(float damage)
    {

    }

    public override void OnDeath()
    {

    }
}
