/*
 * Offers cheap ray and sphere queries against NavMeshObstacles without carving: each registered
 * obstacle gets a child BoxCollider, and queries test only those colliders directly. A single
 * static instance, set in Awake and cleared in OnDestroy, backs the static Raycast and SphereCast.
 * Both report no hit when no instance exists. Results come back as a NavMeshHit holding the
 * nearest hit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class LightweightObstacleSystem : MonoBehaviour {
	/// <summary>
	/// The most recently awakened system replaces any earlier one.
	/// </summary>
	static LightweightObstacleSystem _instance = null;

	class VirtualObstacle {
		public NavMeshObstacle parentObstacle;
		public BoxCollider collider;
	}

	List<VirtualObstacle> _obstacles = new List<VirtualObstacle>();

	void Awake () {
		_instance = this;
	}

	void OnDestroy () {
		_instance = null;	
	}

	public void AddVirtualObstacle (NavMeshObstacle obstacle) {
		// Disable obstacle carving for the original obstacle, so it doesn't work twice (heavy).
		obstacle.carving = false;

		// Create child gameobject of the obstacle, so it inherits the parent position.
		GameObject go = obstacle.gameObject;
		GameObject virtualObstacleGameObject = new GameObject("virtual_obstacle");
		virtualObstacleGameObject.transform.SetParent(go.transform, false);
		virtualObstacleGameObject.transform.localPosition = Vector3.zero;
		virtualObstacleGameObject.transform.localRotation = Quaternion.identity;

		// Add collider
		BoxCollider c = virtualObstacleGameObject.AddComponent<BoxCollider>();
		c.center = obstacle.center;
		// Increase the collider height, so a raycast from higher than the collider can hit it.
		float heightAdd = 1.5f * (1 / Mathf.Max(virtualObstacleGameObject.transform.lossyScale.y, 0.1f));
		c.size = obstacle.size + new Vector3(0.0f, heightAdd, 0.0f);

		VirtualObstacle obs = new VirtualObstacle ();
		obs.parentObstacle = obstacle;
		obs.collider = c;
		_obstacles.Add (obs);
	}

	#region Raycast
	protected bool RaycastInternal(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit) {
		Vector3 dir = targetPosition - sourcePosition;
		float maxDistance = dir.magnitude;

		hit = new NavMeshHit ();
		// Starts at MaxValue so the first hit always replaces it, and stays there when nothing is
		// hit.
		hit.distance = float.MaxValue;

		// Cannot cast with to small distance or direction.
		if (maxDistance < 0.001f) {
			return false;
		}

		dir /= maxDistance;
		Ray ray = new Ray (sourcePosition, dir);

		foreach (VirtualObstacle o in _obstacles) {
			// Destroyed obstacles compare equal to null and are skipped, though their entries stay
			// in the list; the raycast also needs the obstacle's own object to be active.
			if (o != null && 
				o.parentObstacle != null && o.parentObstacle.enabled &&
				o.collider != null && o.parentObstacle.gameObject.activeSelf) {
				RaycastHit rayHit;
				if (o.collider.Raycast(ray, out rayHit, maxDistance)) {
					if (rayHit.distance < hit.distance) {
						hit.distance = rayHit.distance;
						hit.position = rayHit.point;
						hit.normal = rayHit.normal;
						hit.hit = true;
					}
				}
			}
		}

		return hit.hit;
	}

	public static bool Raycast (Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit) {
		if (_instance != null) {
			return _instance.RaycastInternal (sourcePosition, targetPosition, out hit);
		}

		hit = new NavMeshHit ();
		return false;
	}
	#endregion

	#region SphereCast
	protected bool SphereCastInternal (Vector3 sourcePosition, float radius, out NavMeshHit hit) {
		hit = new NavMeshHit ();
		hit.distance = float.MaxValue;

		foreach (VirtualObstacle o in _obstacles) {
			if (o != null && 
				o.parentObstacle != null && o.parentObstacle.enabled &&
				o.collider != null && o.parentObstacle.gameObject.activeInHierarchy) {
				// Nearest point on the box; if the source is inside, this is the source itself,
				// giving a distance of zero.
				Vector3 p = o.collider.ClosestPoint (sourcePosition);
				float d = Utils.Distance (p, sourcePosition);
				if (d < radius && d < hit.distance) {
					hit.distance = d;
					hit.position = p;
					
					RaycastHit rayHit;
					Ray ray = new Ray (sourcePosition, (p - sourcePosition).normalized);
					// hit.hit is set only when this follow-up ray reaches the box, so distance and
					// position can be filled while the result stays false.
					if (o.collider.Raycast(ray, out rayHit, float.MaxValue)) {
						hit.normal = rayHit.normal;
						hit.hit = true;
					}
				}
			}
		}

		return hit.hit;
	}

	public static bool SphereCast (Vector3 sourcePosition, float radius, out NavMeshHit hit) {
		if (_instance != null) {
			return _instance.SphereCastInternal (sourcePosition, radius, out hit);
		}

		hit = new NavMeshHit ();
		return false;
	}
	#endregion

	public static bool IsActive () {
		return _instance != null;
	}
}
