/*
 * While colliders on the chosen layers stay inside this object's capsule trigger, pushes them
 * horizontally toward center each frame, moving NavMesh agents with agent.Move and other objects
 * by their transform.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(CapsuleCollider))]
public class GravityZone : MonoBehaviour
{
	public Transform center;

	public LayerMask layers;

	public float force = 1f;

	public float distanceFactor = 1f;

	public float minDistance = 0.5f;

	protected CapsuleCollider m_capsule;

	public void Awake()
	{
		m_capsule = GetComponent<CapsuleCollider>();
	}

	public void OnTriggerStay(Collider col)
	{
		if (!UnityUtils.IsInLayer(col.gameObject.layer, layers))
		{
			return;
		}
		Vector3 pull = center.transform.position - col.transform.position;
		pull.y = 0f;
		// Horizontal distance divided by (capsule radius + collider bounds diagonal) *
		// distanceFactor; the pull strength is 1 - ratio, so the pull is stronger closer in. With
		// radius 2, bounds 1, factor 1 and distance 1.5, ratio = 0.5 and the pull is 0.5; with a
		// ratio above 1 the vector points away from center.
		float distanceRatio = pull.magnitude / ((m_capsule.radius + col.bounds.size.magnitude) * distanceFactor);
		pull = pull.normalized * (1f - distanceRatio);
		pull.y = 0f;
		// minDistance limits pull strength, not distance: with the default 0.5, a pull of 0.5
		// gives 0.25, which is not below 0.25, so the object still moves.
		if (!(pull.sqrMagnitude < minDistance * minDistance))
		{
			Vector3 translation = pull * force * Time.deltaTime;
			NavMeshAgent agent = col.GetComponent<NavMeshAgent>();
			if (agent && agent.isOnNavMesh)
			{
				agent.Move(translation);
			}
			else
			{
				col.transform.position += translation;
			}
		}
	}
}
