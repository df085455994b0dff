/*
 * Rains pooled projectiles around the skill position for a fixed time. After Cast, Update fires a
 * batch every showerInterval seconds until showerDuration has passed, then removes the skill. Each
 * projectile hit applies the skill effect around the hit point, and the handlers are taken off a
 * projectile when it finishes or when the skill is removed.
 */
using UnityEngine;
using System.Collections.Generic;
using Lean;
/// Shows RPG shower skill
/// Projectiles are shot from air at random under specific radius and angle bounds.
[AddComponentMenu("LorvoZa/RPG/Skills/Shower RPG Skill")]
public sealed class ShowerRPGSkill : CastOnTargetRPGSkill
{
	public float showerDuration = 5.0f;
	public int showerBatchMin = 1;
	public int showerBatchMax = 1;
	public float showerInterval = 1.0f;
	[Range(0.0f, 1.0f)]
	public float showerAngleFactor = 0.0f;
	public float showerRadius = 5.0f;
	public float showerHeight = 3.0f;
	[Range(-90.0f, 90.0f)]
	public float showerAngleX = 45.0f;
	[Range(-90.0f, 90.0f)]
	public float showerAngleZ = 45.0f;
	[Header("Shower")]
	public Projectile showerProjectile;

	private float m_showerDurationTimer = 0.0f;
	private float m_showerIntervalTimer = 0.0f;

	private HashSet<Projectile> m_showerProjectiles = new HashSet<Projectile>();

	public override void Start()
	{
		base.Start();
		
		LeanPool.Preload(showerProjectile, 8);
	}

	public override void Update()
	{
		base.Update();
		
		m_showerDurationTimer += Time.deltaTime;
		m_showerIntervalTimer += Time.deltaTime;
		
		if (m_showerDurationTimer >= showerDuration)
		{
			RemoveFromScene();
			return;
		}
		
		if (m_showerIntervalTimer >= showerInterval)
		{
			m_showerIntervalTimer = 0;
			
			int batchSize = randomGenerator.Range(showerBatchMin, showerBatchMax);
			
			for (int i = 0; i < batchSize; ++i)
			{
				// Tilts straight down by the X and Z angles; for example, with showerAngleX 45,
				// factor 0.5 and a random draw of 0, the X tilt is 22.5 degrees.
				Vector3 direction = Quaternion.Euler(Mathf.Lerp(showerAngleX, randomGenerator.Range(-showerAngleX, showerAngleX), showerAngleFactor), 
				                                     0, 
				                                     Mathf.Lerp(showerAngleZ, randomGenerator.Range(-showerAngleZ, showerAngleZ), showerAngleFactor)) * Vector3.down;
				
				// Picks a landing point at a random bearing and a random distance up to
				// showerRadius from the skill position.
				Vector3 position = m_skillPosition + Quaternion.AngleAxis(randomGenerator.Range(0.0f, 360.0f), Vector3.up) * Vector3.left * randomGenerator.Range(0, showerRadius);
				// The origin sits showerHeight back along the flight direction, so each projectile
				// travels toward its landing point.
				Vector3 origin = position + -direction * showerHeight;
				
				GameObject go = LeanPool.Spawn(showerProjectile.gameObject, origin, Quaternion.identity);
				
				go.transform.forward = direction;
				
				Projectile p = go.GetComponent<Projectile>();
				p.targetMask = AttackMask(m_caster);
				p.targetPosition = position;
				p.launchDirection = direction;
				p.hitDelegate += OnHit;
				p.finishedDelegate += OnShowerProjectileFinished;
				p.Launch(m_caster);
				
				m_showerProjectiles.Add(p);
			}
		}
	}
	
	public override bool Cast(Actor caster, Transform target)
	{
		// Set before base.Cast runs; effects here come from each projectile hit in OnHit instead.
		m_doApplyEffects = false;
		
		if (!base.Cast(caster, target))
			return false;

		// Starting the interval timer full makes the first batch fire on the first Update.
		m_showerIntervalTimer = showerInterval;

		return true;
	}

    protected override void ApplyEffectsAndRemove()
	{
		// Only plays the cast FX; the skill ends when Update sees showerDuration elapse.
		FXOnCast(m_skillPosition);
	}
	
	protected override void RemoveFromScene()
	{
		// Detaching handlers from projectiles still in flight stops them from calling into the
		// skill after it is gone.
		foreach (Projectile p in m_showerProjectiles)
		{
			p.hitDelegate -= OnHit;
			p.finishedDelegate -= OnShowerProjectileFinished;
		}
		
		m_showerProjectiles.Clear();
		
		base.RemoveFromScene();
	}
	
	protected override void OnHit(Projectile p, GameObject go)
	{
	    base.OnHit(p, go);

	    ApplyEffects(effect, p.transform.position, radius);
	}
	
	private void OnShowerProjectileFinished(Projectile p)
	{
		// Detaching here stops a reused pooled projectile from reporting to this skill.
		p.hitDelegate -= OnHit;
		p.finishedDelegate -= OnShowerProjectileFinished;
		m_showerProjectiles.Remove(p);
	}
}
