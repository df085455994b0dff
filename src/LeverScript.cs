/*
 * A lever that steps through a list of interact stages. Each OnInteract runs the stage matching
 * the current count, plus any always-run stages, and drives ObjectAnimators to play or advance
 * animations. While animators are playing, an interact can be held and retried from Update. The
 * lever finishes once the count passes the last stage and every tracked increment has reached its
 * end. On finishing it can stop being interactable, and it raises onFinishEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

[Serializable]
public class LeverEvent : UnityEvent<LeverScript> {
}

[RequireComponent(typeof (ObjectController))]
public class LeverScript : ObjectScript {
	[Serializable]
	public class InteractEvent {
		public enum EventType {
			PlayAnimation,
			IncrementAnimation
		}

		public ObjectAnimator animator;
		public EventType type;
		/// <summary>
		/// When set, an increment that stops short of the animation end does not hold back
		/// finishing.
		/// </summary>
		public bool unimportant;
		public string animation;
		public float animIncrement;
	}

	[Serializable]
	public class Interact {
		[Tooltip("When checked, this event will always execute regardless of current interact counter.")]
		public bool alwaysExecute;

		[Tooltip("Events to happen during each interact.")]
		public List<InteractEvent> events;
	}

	[Tooltip("When checked, interact won't increase until all registered animators finish animating.")]
	public bool blockInteractDuringAnimation = true;

	[Tooltip("When checked and the last interact will be reached, interaction on ObjectController will be disabled.")]
	public bool disableInteractOnFinish = true;

	public List<Interact> interacts;

	[Tooltip("Event called when last interact is reached.")]
	public LeverEvent onFinishEvent;

	/// <summary>
	/// Index of the next stage; it keeps growing past the list length, after which only always-run
	/// stages execute.
	/// </summary>
	protected int _interactCount;

	protected bool _finished;
	protected bool _interactScheduled;

	public override void OnHit(float damage) {}

	public override void OnDeath() {}

	public virtual void Update() {
		// Retries a deferred interact once no tracked animator is playing; a finished lever drops
		// any pending one.
		if (this._interactScheduled && !this._finished) {
			int animatorCount = this.GetActiveAnimatorCount();
			if (animatorCount == 0) {
				this._interactScheduled = false;
				this.OnInteract();
			}
		} else {
			this._interactScheduled = false;
		}
	}

	public override void OnInteract() {
		if (this.blockInteractDuringAnimation) {
			int animatorCount = this.GetActiveAnimatorCount();
			if (animatorCount > 0) {
				// Only one deferred interact is kept, so repeated presses during an animation
				// collapse into a single step.
				this._interactScheduled = true;
				return;
			}
		}

		bool allAnimationFinished = true;

		for (int i = 0; i < interacts.Count; i++) {
			Interact interact = interacts[i];

			if (i == _interactCount || interact.alwaysExecute) {
				foreach (InteractEvent e in interact.events) {
					if (e.animator != null) {
						switch (e.type) {
							case InteractEvent.EventType.PlayAnimation:
								e.animator.PlayAnimation(e.animation, true);
								break;
							case InteractEvent.EventType.IncrementAnimation:
								float current = e.animator.progress;
								float playTo = current + e.animIncrement;
								// The increment is capped at the animation length; e.g. progress
								// 0.8, increment 0.5 and maxDuration 1 play from 0.8 to 1.
								if (playTo >= e.animator.maxDuration) {
									playTo = e.animator.maxDuration;
								}
								else if (!e.unimportant) {
									allAnimationFinished = false;
								}
								e.animator.PlayAnimation(current, playTo);
								break;
						}
					}
				}
			}
		}

		_interactCount++;

		// Finishing needs the count past the last stage and no important increment cut short in
		// this call, and it fires only once.
		if (_interactCount >= interacts.Count && allAnimationFinished && !_finished) {
			_finished = true;
			OnLeverFinished();
		}
	}

	public virtual void OnLeverFinished() {
		if (this.disableInteractOnFinish) {
			this.m_object.isInteractable = false;
		}
		if (this.onFinishEvent != null) {
			this.onFinishEvent.Invoke( this );
		}
	}

	public bool finished {
		get { return this._finished; }
	}

	public bool interactScheduled {
		get { return this._interactScheduled; }
	}

	public int interactCount {
		get {
			return this._interactCount;
		}
	}

	/// <summary>
	/// Counts events rather than distinct animators, so an animator listed twice counts twice;
	/// callers only test for zero.
	/// </summary>
	protected int GetActiveAnimatorCount() {
		int count = 0;
		foreach (Interact interact in this.interacts) {
			foreach (InteractEvent e in interact.events) {
				if (e.animator != null && e.animator.state == ObjectAnimator.AnimationState.Playing) {
					++count;
				}
			}
		}
		return count;
	}
}
