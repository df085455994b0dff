/*
 * Links the caster to a target pawn with a particle line, applies effects to the target and
 * selfEffects to the caster, and holds the link for duration seconds. OnCast resolves the pawn,
 * spawns the line, applies the effects and sets m_active. Update keeps the line running from the
 * current active player (for player casters) to the target and re-tiles its texture by length. It
 * breaks the link early, removing the target effects, once the pair is farther apart than
 * maximumDistance or the target dies. After duration the line fades and this object is destroyed.
 */
using UnityEngine;

public class woodman_weakness : SkillScript {

	public GameObject simpleParticleLine;

	public float duration = 10f;

	public float lineTilingMultiplierByDistance = 3.14f;
	public Actor.BodyMarker lineSource = Actor.BodyMarker.BodyCenter;
	public float maximumDistance = 5;
	
	[Header("RPG Effect")]
	public RPGEffect[] effects;

	[Header("Self RPG Effects")]
	public RPGEffect[] selfEffects;

	public FX noTargetFx;

	bool m_active;
	float m_timer;
	float m_distanceCached;
	/// <summary>
	/// For a player caster this follows Game.player; for other casters it stays the caster, and the
	/// range check measures from it.
	/// </summary>
	Actor m_lastActivePlayer;
	SimpleParticleTrail m_lineRenderer;
	PawnController m_targetPawn;
	Actor m_caster;
	
	public void Update()
	{
        if (m_active)
        {
	        if (m_timer < duration)
	        {
		        m_timer += Time.deltaTime;

		        // Without a line or a pawn, only the timer advances until it expires.
		        if (m_lineRenderer == null || m_targetPawn == null)
		        {
			        return;
		        }

		        // When the controlled player changes, the line's origin moves to the new player.
		        if (m_caster is PlayerController && Game.player != m_lastActivePlayer && m_lineRenderer != null)
		        {
			        m_lastActivePlayer = Game.player;
			        m_lineRenderer.origin = m_lastActivePlayer.GetBodyMarker(lineSource);
		        }

	        	m_lineRenderer.target = m_targetPawn.GetBodyMarker(lineSource).position;
	        	SetChainTiling(m_lastActivePlayer.GetBodyMarker(lineSource).position, m_targetPawn.GetBodyMarker(lineSource).position, m_lineRenderer.lineRenderers[0].material);
		        m_distanceCached = Vector3.Distance(m_lastActivePlayer.transform.position, m_targetPawn.transform.position);

		        // Distance is measured between transform positions, not body markers.
		        if (m_distanceCached > maximumDistance || m_targetPawn.isDead)
		        {
			        // Pushing the timer past duration sends the next frame into the cleanup
			        // branch.
			        m_timer = duration +.5f;
			        m_lineRenderer.duration = 0;
			        m_lineRenderer.FadeOutTrails();

                    for (int i = 0; i < effects.Length; i++)
                    {
                        m_targetPawn.RemoveRPGEffect(effects[i], m_caster.gameObject);
                    }
                    
			        return;
		        }
	        }
	        else
	        {
		        if (m_lineRenderer == null)
		        {
			        return;
		        }
		        
		        var fx = m_lineRenderer.GetComponent<FX>();

		        if (fx != null)
		        {
			        fx.FadeOut(FX.ComponentMask.All, 3);
		        }
		        
		        m_lineRenderer.duration = 0;
		        m_lineRenderer.FadeOutTrails();

		        m_active = false;
		        m_timer = 0;

		        Destroy(gameObject);
	        }
        }
    }

	public override bool OnCast(Actor caster, Transform target) {

		// A missing target or caster returns true; noTargetFx plays only when the target is
		// missing and a caster exists.
		if (!target  || !caster)
		{
			if (!target && noTargetFx && caster)
			{
				FX.Spawn(noTargetFx,caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity);
			}
			
			return true;
		}

		m_caster = caster;
		m_timer = 0;
		m_lastActivePlayer = caster;
		// Checks the target's parents first, then the target itself.
		m_targetPawn = target.GetComponentInParent<PawnController>();
		
		if (m_targetPawn == null)
		{
			m_targetPawn = target.GetComponent<PawnController>();
		}

		if (simpleParticleLine != null && m_targetPawn != null)
		{
			var particleCopy = Instantiate(simpleParticleLine, m_lastActivePlayer.GetBodyMarker(lineSource).position, Quaternion.identity);
			m_lineRenderer = particleCopy.GetComponent<SimpleParticleTrail>();
			m_lineRenderer.origin = m_lastActivePlayer.GetBodyMarker(lineSource);
			m_lineRenderer = particleCopy.GetComponent<SimpleParticleTrail>();
			m_lineRenderer.duration = 100;
			m_lineRenderer.target = m_targetPawn.GetBodyMarker(lineSource).position;
			m_lineRenderer.FadeInTrails();
			SetChainTiling(m_lastActivePlayer.GetBodyMarker(lineSource).position, m_targetPawn.GetBodyMarker(lineSource).position, m_lineRenderer.lineRenderers[0].material);
		}

		if (m_targetPawn != null && effects != null && effects.Length > 0)
		{
			for (int i = 0; i < effects.Length; i++)
			{
				// The effect source is m_lastActivePlayer, which at this point is still the
				// caster.
				m_targetPawn.AddRPGEffect(effects[i], m_lastActivePlayer.gameObject);
			}
		}

		if (m_caster != null && selfEffects != null)
		{
			for (int i = 0; i < selfEffects.Length; i++)
			{
				m_caster.AddRPGEffect(selfEffects[i], m_caster.gameObject);
			}
		}
		
		m_active = true;
		return false;
	}
	
	
	private void SetChainTiling(Vector3 from, Vector3 to, Material instancedMaterial)
	{
		var distance = Vector3.Distance(@from, to);
		// Texture repeats scale with length: a 6.28-unit line with multiplier 3.14 gets an x scale
		// of 2, so the texture tiles twice.
		instancedMaterial.SetTextureScale("_MainTex", new Vector2(distance / lineTilingMultiplierByDistance, 1));
	}
}
