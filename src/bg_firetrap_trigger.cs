/*
 * Switches groups of fireball trap coordinators on and off as the player enters and leaves this
 * trigger. Start gathers the ObjectAnimator and controller of every trap in each coordinator's
 * traps list. Entering enables all coordinators and plays the "on" animation with optional FX.
 * Leaving disables them and plays "off". A trigger can be enter-only, exit-only or both, and the
 * guards below decide which combination acts.
 */
using System.Collections.Generic;
using UnityEngine;

public class bg_firetrap_trigger : Trigger
{
	/// <summary>
	/// Must be assigned: Start, the trigger handlers and TrapsActive all iterate it without a null
	/// check.
	/// </summary>
	public List<FireballTrapCoordinator> coordinators;
	private List<ObjectAnimator> animators;
	private List<FireballTrapController> controllers;
	public FX fxAnimUp;
	public FX fxAnimDown;
	public bool skipAnimations;
	public bool isEnterTrigger;
	public bool isExitTrigger;
	private bool triggerInside;

	public override void Start()
	{
		base.Start();
		this.animators = new List<ObjectAnimator>();
		this.controllers = new List<FireballTrapController>();
		foreach (FireballTrapCoordinator fireballTrapCoordinator in this.coordinators)
		{
			// Coordinators with no traps list are skipped, so they add no animators or
			// controllers, though they still get enabled and disabled.
			if (fireballTrapCoordinator.traps != null)
			{
				foreach (FireballTrapController fireballTrapController in fireballTrapCoordinator.traps)
				{
					if (fireballTrapController.gameObject.GetComponent<ObjectAnimator>() != null)
					{
						this.animators.Add(fireballTrapController.gameObject.GetComponent<ObjectAnimator>());
					}
					this.controllers.Add(fireballTrapController);
				}
				if (this.triggerInside)
				{
					fireballTrapCoordinator.enabled = true;
				}
			}
		}
	}

	public void OnTriggerEnter(Collider col)
	{
		if (!this.IsPlayerTag(col))
		{
			return;
		}
		// triggerInside (or, for split triggers, the coordinators' state) stops repeated enters from replaying animations; the exit path clears it.
		if (this.isEnterTrigger && !(this.isExitTrigger ? this.triggerInside : this.TrapsActive()))
		{
			if (!this.skipAnimations)
			{
				foreach (ObjectAnimator objectAnimator in this.animators)
				{
					objectAnimator.PlayAnimation("on", true);
					if (this.fxAnimUp)
					{
						FX.Spawn(this.fxAnimUp, objectAnimator.gameObject.transform.position, Quaternion.identity);
					}
				}
			}
			foreach (FireballTrapCoordinator fireballTrapCoordinator in this.coordinators)
			{
				fireballTrapCoordinator.enabled = true;
			}
			this.triggerInside = true;
		}
	}

	public void OnTriggerExit(Collider col)
	{
		if (!this.IsPlayerTag(col))
		{
			return;
		}
		// Mirrors the enter check. A combined trigger uses its own flag, while an exit-only
		// trigger acts only when some coordinator is enabled. For example, an enter-only trigger
		// paired with an exit-only one enables the traps, and the other trigger later switches
		// them off.
		if (this.isExitTrigger && (this.isEnterTrigger ? this.triggerInside : this.TrapsActive()))
		{
			if (!this.skipAnimations)
			{
				foreach (ObjectAnimator objectAnimator in this.animators)
				{
					objectAnimator.PlayAnimation("off", true);
					if (this.fxAnimDown)
					{
						FX.Spawn(this.fxAnimDown, objectAnimator.gameObject.transform.position, Quaternion.identity);
					}
				}
			}
			foreach (FireballTrapCoordinator fireballTrapCoordinator in this.coordinators)
			{
				fireballTrapCoordinator.enabled = false;
			}
			this.triggerInside = false;
		}
	}

	/// <summary>
	/// Returns true as soon as any coordinator is enabled, and false for an empty list.
	/// </summary>
	private bool TrapsActive()
	{
		foreach (FireballTrapCoordinator fireballTrapCoordinator in this.coordinators)
		{
			if (fireballTrapCoordinator.enabled)
			{
				return true;
			}
		}
		return false;
	}
}
