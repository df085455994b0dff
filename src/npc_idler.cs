/*
 * Plays custom idle animations on an AI-controlled actor at random intervals, taking them either
 * in order or at random. Idle waits a randomized delay, plays one animation, then starts a new
 * copy of itself. The loop therefore runs while the component is enabled; OnDisable stops it and
 * OnEnable starts it again.
 */
using System.Collections;
using UnityEngine;

public class npc_idler : ActorScript
{
	public enum IdleAnimationPickType
	{
		Incremental,
		Random
	}

	public IdleAnimationPickType pickType;

	public RandomFloat intervalMinMaxRandom;

	[Range(1f, 4f)]
	public int customIdleAnimations = 4;

	private AIController m_ai;

	private int m_currentAnimation;

	public override void Awake()
	{
		base.Awake();
		m_ai = m_actor as AIController;
		m_currentAnimation = 0;
	}

	public override void OnEnable()
	{
		base.OnEnable();
		StartCoroutine(Idle());
	}

	public override void OnDisable()
	{
		base.OnDisable();
		StopAllCoroutines();
	}

	private IEnumerator Idle()
	{
		yield return new WaitForSeconds(intervalMinMaxRandom.Randomize());
		if (pickType == IdleAnimationPickType.Random)
		{
			// Unity's integer Range excludes the upper bound, so indices run from 0 to
			// customIdleAnimations minus 1.
			m_currentAnimation = Random.Range(0, customIdleAnimations);
		}
		m_ai.PlayCustomIdleAnimation(m_currentAnimation);
		if (pickType == IdleAnimationPickType.Incremental)
		{
			m_currentAnimation++;
			// Wraps to 0 after the last index; with 4, the order is 0, 1, 2, 3, 0.
			if (m_currentAnimation > customIdleAnimations - 1)
			{
				m_currentAnimation = 0;
			}
		}
		StartCoroutine(Idle());
	}

	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
