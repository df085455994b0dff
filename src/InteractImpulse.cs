/*
 * Applies configured pushes to child rigidbodies when the Actor on this object reports an
 * interaction. Awake collects every Collider and Rigidbody under this object, hooks Interact onto
 * the Actor's interact delegate and can freeze that physics. Interact unfreezes it, gives each
 * configured body a force along its direction and sets its spin. A coroutine then freezes
 * everything again after autoDisableDuration seconds.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Actor))]
/** Script warpper to add force to the RigidBodies when
 * Interact message appears on the Actor component.
*/
public class InteractImpulse : MonoBehaviour {

    public enum ImpulseSpace {
        Local,
        World
    }

    [System.Serializable]
    public class Body {
        [Tooltip("RigidBody on which to apply impulse.")]
        public Rigidbody rigidBody;

        [Tooltip("Impulse will point to this target.")]
        public GameObject impulseTarget;

        /// <summary>
        /// Space matters only for a fixed direction: a direction toward impulseTarget is always
        /// treated as world space.
        /// </summary>
        [Tooltip("In which space the direction should be. Used only when impulseTarget is null.")]
        public ImpulseSpace space;

        [Tooltip("When impulseTarget is null, this will be the direction.")]
		public Vector3 impulseDirection = Vector3.forward;
        public float force = 5f;
        public Vector3 angularVelocity = Vector3.zero;
		public ForceMode forceMode = ForceMode.Impulse;

        [Tooltip("Should the impulse direction vector be normalized.")]
		public bool normalizeDirection = true;
    }

    [Tooltip("List of bodies on which the impulse on Interact should be applied.")]
    public Body[] bodies;

    Actor _parent;
    /// <summary>
    /// Filled once in Awake from this object and all its children; SetPhysicsEnabled walks these
    /// arrays rather than the bodies list.
    /// </summary>
    Collider[] _colliders;
    Rigidbody[] _rigidBodies;

    [Tooltip("If actor has been interacted, should this object be disabled on save data load.")]
    public bool disableOnLoadWhenHasInteracted = true;

    [Tooltip("When checked will disable all physics childs on awake (RigidBodies+Colliders). They will be re-enabled on interact.")]
	public bool disablePhysicsOnAwake = true;

    [Tooltip("After how long after interact the physics should be disabled.")]
    public float autoDisableDuration = 3; 


    void Awake()
    {
        _parent = GetComponent<Actor>();
        _colliders = GetComponentsInChildren<Collider>();
        _rigidBodies = GetComponentsInChildren<Rigidbody>();
      
        if (_parent != null) {
			// Interact runs only through this subscription; without an Actor nothing here calls
			// it.
			_parent.onInteractDelegate += Interact;
		}

        if (disablePhysicsOnAwake)
			SetPhysicsEnabled(false);
    }

    public void Interact() {
        if (bodies == null)
            return;

		// Physics must be live before forces are added, since a kinematic rigidbody ignores
		// AddForce.
		SetPhysicsEnabled(true);

        for (int i = 0; i < bodies.Length; ++i) {
            var body = bodies[i];
            if (body == null || body.rigidBody == null)
                continue;

            var impulseDir = body.impulseDirection;
            if (body.impulseTarget != null) {
                Vector3 targetPos = body.impulseTarget.transform.position;
                // Example: target at (0,0,10), body at (0,0,4) gives (0,0,6); normalized to
                // (0,0,1) with force 5 it becomes (0,0,5).
                impulseDir = targetPos - body.rigidBody.gameObject.transform.position;
            }
            if (body.normalizeDirection)
                impulseDir.Normalize();

            if (body.space == ImpulseSpace.Local && body.impulseTarget == null)
                body.rigidBody.AddRelativeForce(impulseDir * body.force, ForceMode.Impulse);
            else
                body.rigidBody.AddForce(impulseDir * body.force, ForceMode.Impulse);
            // Angular velocity replaces the body's current spin rather than adding to it.
            body.rigidBody.angularVelocity = body.angularVelocity;
            body.rigidBody.WakeUp();
        }
        // Each Interact starts its own timer, so repeated interactions each freeze physics again
        // after their own delay.
        StartCoroutine(AutoDisable(autoDisableDuration));
    }

    IEnumerator AutoDisable(float delay) {
        yield return new WaitForSeconds(delay);
        SetPhysicsEnabled(false);
    }

    void SetPhysicsEnabled(bool enabled) {
        if (_rigidBodies != null)
            for (int i = 0; i < _rigidBodies.Length; i++)
                if (_rigidBodies[i] != null)
            	   _rigidBodies[i].isKinematic = !enabled;

		// A collider on this object itself is skipped, so it stays enabled whatever the state.
		if (_colliders != null)
			for (int i = 0; i < _colliders.Length; i++)
                if (_colliders[i] != null && _colliders[i].gameObject != gameObject)
				    _colliders[i].enabled = enabled;
	}
}
