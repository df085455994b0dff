/*
 * Gives a ragdoll part a disabled trigger copy of its capsule. When that trigger touches water,
 * the body stops falling: gravity is dropped and its motion is cleared.
 */
using UnityEngine;

public class RagDollCollider : MonoBehaviour
{
  
	public CapsuleCollider triggerCapsule;

	private static float DragForce = 0.003f;

	private CapsuleCollider m_ragdollCapsule;

	private Rigidbody m_ragdollBody;

	public void Awake()
	{
		this.m_ragdollCapsule = base.GetComponent<CapsuleCollider>();
		this.m_ragdollBody = base.GetComponent<Rigidbody>();

		// Without a capsule on this object, no trigger is made and triggerCapsule keeps whatever
		// the inspector set.
		if (this.m_ragdollCapsule)
		{
			this.triggerCapsule = base.gameObject.AddComponent<CapsuleCollider>();
			this.triggerCapsule.isTrigger = true;
			this.triggerCapsule.height = this.m_ragdollCapsule.height;
			this.triggerCapsule.center = this.m_ragdollCapsule.center;
			this.triggerCapsule.radius = this.m_ragdollCapsule.radius;
			this.triggerCapsule.direction = this.m_ragdollCapsule.direction;
			this.triggerCapsule.enabled = false;
		}
	}

	public void OnTriggerEnter(Collider col)
	{
		// The useGravity test makes this run once per water entry; further water contacts while
		// gravity is off do nothing.
		if (UnityUtils.IsInLayer(col.gameObject.layer, Game.Instance.waterMask) && this.m_ragdollBody && this.m_ragdollBody.useGravity)
		{
			this.m_ragdollBody.useGravity = false;
			this.m_ragdollBody.velocity = Vector3.zero;
			this.m_ragdollBody.angularVelocity = Vector3.zero;
			// ForceMode.Force with this tiny DragForce only nudges the body downward once, since
			// gravity stays off.
			this.m_ragdollBody.AddForce(Vector3.down * RagDollCollider.DragForce, ForceMode.Force);
		}
	}
}
