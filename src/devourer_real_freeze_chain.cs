/*
 * Fires a freeze chain that hops between up to chainHitCount hostile AIs near the target point.
 * OnCast picks the point, gathers up to 20 colliders within chainRange, orders them by chainLogic
 * and builds m_actorsToHit with the explicit target first. It then draws the first line from the
 * caster. Update hits one actor every delay seconds, applying the effects and hit FX and drawing a
 * line to the next actor. When nothing qualifies, OnCast draws a line to a fallback point instead
 * and returns true. The object destroys itself delay * chainHitCount + 1 seconds after casting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class devourer_real_freeze_chain : SkillScript
{
	public RPGEffect[] effects;
    public float chainRange = 10f;
	public int chainHitCount = 3;
    public GameObject line;
    public float delay = .5f;
    public float lineDuration = .5f;
    public float lineTilingMultiplierByDistance = 3.14f;
    public enum ChainLogic
    {
        Nearest,
        Far,
        Random
    }

    public ChainLogic chainLogic = ChainLogic.Random;
    private Collider[] m_results;

    private List<Actor> m_actorsToHit = new List<Actor>();
    private float m_skillDurationTimer;
    private bool m_destroyed;
    private int m_currentChain;
    private float m_timer;
    private bool m_chainStarted;
    private Actor m_caster;
    public AttachFx onHitFX;
    private int m_possibleChainCount;
    private float[] m_trailsTimers;

    public float fallbackRange = 2f;

    public override void Preload()
    {
        base.Preload();
    }

	public void Update(){
		
		
		if (m_chainStarted)
        {
            if (m_currentChain < m_possibleChainCount)
            {
                if (m_timer < delay)
                {
                    m_timer += Time.deltaTime;
                }
                else
                {
                    // For example, with delay 0.5 the first target is hit about 0.5 s after the
                    // cast, the next about 0.5 s after that, and so on.
                    var ai = m_actorsToHit[m_currentChain] as AIController;
                    if (ai)
                    {
                        if (effects != null && effects.Length > 0)
                        {
                            for (int rpgIdx = 0; rpgIdx < effects.Length; ++rpgIdx)
                            {
                                ai.AddRPGEffect(effects[rpgIdx], m_caster.gameObject, ai.transform.position,
                                    null);
                            }
                        }

                        if (onHitFX.fx != null)
                        {
                            FX.Spawn(onHitFX.fx, RPGSkill.GetAttachTransform(ai, onHitFX.attach), onHitFX.stay, true);
                        }

                        // The last target draws no line, since there is no next actor.
                        if (line != null && m_currentChain < m_actorsToHit.Count - 1 && m_actorsToHit[m_currentChain + 1])
                        {
                            var trail = Instantiate(line,
                                ai.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity);
                            var st = trail.GetComponent<SimpleParticleTrail>();
                            st.duration = lineDuration;
                            st.target = m_actorsToHit[m_currentChain + 1].GetBodyMarker(Actor.BodyMarker.BodyCenter)
                                .position;
                            st.FadeInTrails();
                            SetChainTiling(ai.GetBodyMarker(Actor.BodyMarker.BodyCenter).position,
                                m_actorsToHit[m_currentChain + 1].GetBodyMarker(Actor.BodyMarker.BodyCenter).position,
                                st.lineRenderers[0].material);
                        }
                    }

                    // The timer resets whether or not the entry was a live AIController, so a
                    // missing actor still uses up its slot in the chain.
                    m_timer = 0f;
                    m_currentChain++;
                }
            }
            else
            {
                m_chainStarted = false;
            }
        }


		// Lifetime does not depend on how many targets were found; with delay 0.5 and
		// chainHitCount 3 it is 2.5 s.
		if (m_skillDurationTimer < delay * chainHitCount + 1)
		{
			m_skillDurationTimer += Time.deltaTime;
		}
		else if (!m_destroyed)
		{
			m_destroyed = true;
			if (gameObject)
				Destroy(gameObject);
		}
	}

	public override bool OnCast(Actor caster, Transform target)
	{
        m_caster = caster;
		m_chainStarted = false;
		m_currentChain = 0;
		m_destroyed = false;
		m_skillDurationTimer = 0f;		

        // A fresh array is made per cast, so slots beyond the overlap count stay null and are
        // skipped later.
        m_results = new Collider[20];
		var destPosition = Vector3.zero;
		if (target == null)
		{
			// Without a target, mouse users aim at the mouse cast position and gamepad users at
			// the caster's own body center.
			if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
			{
                destPosition = parent.MouseCastPosition;
			}
			else
			{
				target = m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter);
				destPosition = target.position;
			}
		}
		else
			destPosition = target.position;
		

		var count = Physics.OverlapSphereNonAlloc(destPosition, chainRange, m_results, (int) AttackMask(caster));
		m_actorsToHit.Clear();

		switch (chainLogic)
		{
			case ChainLogic.Nearest:
				// Sorts by ascending squared distance from the cast point; null slots compare
				// equal to anything.
				SortExtensions.Sort(m_results, (c1, c2) =>
				{
					if (!c1 || !c2)
						return 0;
					return Vector3.SqrMagnitude(destPosition - c1.transform.position).CompareTo(Vector3.SqrMagnitude(destPosition - c2.transform.position));
					
				});
				break;
			case ChainLogic.Far:
				// Same comparison with the operands swapped, so the farthest collider comes first.
				SortExtensions.Sort(m_results, (c1, c2) =>
				{
					if (!c1 || !c2)
						return 0;
					return Vector3.SqrMagnitude(destPosition - c2.transform.position).CompareTo(Vector3.SqrMagnitude(destPosition - c1.transform.position));					
				});
				break;
			case ChainLogic.Random:
				UnityUtils.Shuffle(m_results);
				break;
		}
		AIController ai = null;
		if (target != null)
			ai = target.GetComponentInParent<AIController>();

        // An explicitly targeted AI always leads the chain if it qualifies.
        if (ai && CanChainHit(ai) && !m_actorsToHit.Contains(ai))
        {
            m_actorsToHit.Add(ai);
        }
			

        for (var i = 0; i < m_results.Length; ++i)
        {
			if (m_results[i] == null)
				continue;
			
            // Looks for the AIController on the collider's own object, not its parents.
            ai = m_results[i].GetComponent<AIController>();
            if(CanChainHit(ai) && !m_actorsToHit.Contains(ai))
				m_actorsToHit.Add(ai);
        }

		// CanChainHit stops adding at chainHitCount, so this equals the list size.
		m_possibleChainCount = m_actorsToHit.Count > chainHitCount ? chainHitCount : m_actorsToHit.Count;        
		
		if (m_actorsToHit.Count > 0)
		{
			m_chainStarted = true;
			var trail = Instantiate(line, m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity);
			var st = trail.GetComponent<SimpleParticleTrail>();
			st.target = m_actorsToHit[0].GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
			st.duration = lineDuration;
			st.FadeInTrails();
			SetChainTiling(m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position,
                m_actorsToHit[0].GetBodyMarker(Actor.BodyMarker.BodyCenter).position, st.lineRenderers[0].material);
						

			return false;
		}
		
		var trailMiss = Instantiate(line, m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity);
		var stMiss = trailMiss.GetComponent<SimpleParticleTrail>();

		var DistVec = m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter);
		var fallbackPosition = Vector3.zero;
		// Gamepad misses land fallbackRange units ahead of the caster's body center; mouse misses
		// land at the mouse cast position.
		if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
		{
			fallbackPosition = DistVec.position + DistVec.forward * fallbackRange;
		}
		else
		{
			fallbackPosition = parent.MouseCastPosition;
		}
		
		stMiss.target = fallbackPosition;
		
		stMiss.duration = lineDuration;
		stMiss.FadeInTrails();
		SetChainTiling(m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, fallbackPosition, stMiss.lineRenderers[0].material);
		
		if (onHitFX.fx != null)
		{
			FX.Spawn(onHitFX.fx, fallbackPosition, Quaternion.identity);
		}
		
		
		
		return true;
	}

	public LayerMask AttackMask(Actor caster)
    {
        // A non-zero overrideAttack on the parent skill takes precedence over the caster's
        // attackMask; with no caster the mask is empty.
        return parent.overrideAttack.value != 0 ? parent.overrideAttack : caster != null ? caster.attackMask : (LayerMask)0;
    }

    private bool CanChainHit(AIController _ai)
    {
        // Besides being alive and targettable, an AI with summons set must be a non-ally in the
        // Summoned state.
        if (_ai && !_ai.isDead && _ai.targettable && ((!_ai.ally && _ai.summons && _ai.summonState == AIController.SummonState.Summoned) || !_ai.summons))
        {
            // The list-size check is what caps the chain at chainHitCount.
            if (_ai.hostile && m_actorsToHit.Count < chainHitCount)
            {
				return true;
            }
        }

        return false;
    }

	private void SetChainTiling(Vector3 from, Vector3 to, Material instancedMaterial)
	{
		var distance = Vector3.Distance(from, to);
		// Tiles the texture once per lineTilingMultiplierByDistance units; a 6.28 unit line with
		// the default 3.14 repeats twice.
		instancedMaterial.SetTextureScale("_MainTex", new Vector2(distance / lineTilingMultiplierByDistance, 1));
	}
}
