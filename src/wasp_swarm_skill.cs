/*
 * For a fixed duration after casting, every playable actor carries the self effect and listens for
 * damage. When a melee base attack lands on one of them, the damage effect is put on the attacking
 * pawn. OnCast subscribes each actor and attaches the optional FX to the caster's body center.
 * Update counts the timer up from zero; once it reaches duration, it unsubscribes every playable
 * actor, removes the self effect and destroys this skill object.
 */
using UnityEngine;

public class wasp_swarm_skill : SkillScript
{

	[Header("RPG Effect Damage")]
	public RPGEffect effect;
	[Header("RPG Effect Self")]
	public RPGEffect effectSelf;

	[Header("FX")]
	public FX onReturnDamageOnTargetFx;
	public FX onPlayerFX;

	public float duration = 15;
	public bool doPureDamage = true;
    
	private float m_timer;
	private bool m_casted;
	private Actor m_caster;
	private FX m_selfFx;

	public void Update()
	{
		if(m_casted)
		{
			// The timer counts up; with duration 15, cleanup runs on the first frame after 15
			// seconds have passed.
			if(m_timer < duration)
				m_timer += Time.deltaTime;
            else
			{
				var playableActors = Game.playableActors;
				foreach (var actor in playableActors)
				{
					actor.onDamageDelegateSource -= OnPlayerDamaged;
					actor.RemoveRPGEffect(effectSelf,m_caster.gameObject);
				}
				Destroy(gameObject);
				if(m_selfFx)
				{
					m_selfFx.FadeOut(FX.ComponentMask.All,3);
				}
			}
		}
	}

	public override bool OnCast(Actor caster, Transform target) {

		this.m_caster = caster;
		var playableActors = Game.playableActors;
		foreach (var actor in playableActors)
		{
			// Removing the handler before adding it keeps a single subscription per actor if the
			// cast runs again on the same object.
			actor.onDamageDelegateSource -= OnPlayerDamaged;
			actor.onDamageDelegateSource += OnPlayerDamaged;
			actor.AddRPGEffect(effectSelf,m_caster.gameObject);
		}

		if (onPlayerFX)
		{
			m_selfFx = FX.Spawn(onPlayerFX,m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity, m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter)).GetComponent<FX>();
		}
		
		m_casted = true;
		m_timer = 0;
		
		return false;
	}
	
	private void OnPlayerDamaged(Actor source, float damage, GameObject damager, DamageConfig cfg)
	{
		// Only base attacks with no projectile count, so ranged hits and skill hits are never
		// returned.
		if(cfg != null && cfg.baseAttack && cfg.projectile == null)
		{
			
			var pawnController = damager.GetComponent<PawnController>();
			if (pawnController)
			{
				// Sets the damage type on the effect's first attribute object itself before it is
				// applied.
				if(doPureDamage && effect.attributes[0] != null)
					effect.attributes[0].damageType = RPGActor.DamageType.Pure;
				
				pawnController.AddRPGEffect(effect, m_caster.gameObject);

				if(onReturnDamageOnTargetFx)
					FX.Spawn(onReturnDamageOnTargetFx, pawnController.transform);
			}
		}
	}
}
