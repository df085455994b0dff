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

	/// <summary>
	/// Pulls matching colliders horizontally toward the centre, strongest near it and fading with
	/// distance.
	/// </summary>
	public void OnTriggerStay(Collider col)
	{
		if (!UnityUtils.IsInLayer(col.gameObject.layer, layers))
		{
			return;
		}
		Vector3 vector = center.transform.position - col.transform.position;
		vector.y = 0f;
		// Distance scaled by the zone radius plus the collider's size. Example: radius 4, size 2,
		// factor 1 gives a divisor of 6, so 3 units out the ratio is 0.5 and the pull 0.5 times
		// force. Beyond the divisor the pull turns outward.
		float num = vector.magnitude / ((m_capsule.radius + col.bounds.size.magnitude) * distanceFactor);
		vector = vector.normalized * (1f - num);
		vector.y = 0f;
		// Pulls with a strength under minDistance are skipped, which stops jitter where the pull
		// is weak.
		if (!(vector.sqrMagnitude < minDistance * minDistance))
		{
			Vector3 translation = vector * force * Time.deltaTime;
			NavMeshAgent component = col.GetComponent<NavMeshAgent>();
			// Agents on a navmesh move through the agent so they stay on the mesh; other objects
			// are moved directly.
			if (component && component.isOnNavMesh)
			{
				component.Move(translation);
			}
			else
			{
				col.transform.position += translation;
			}
		}
	}
}
