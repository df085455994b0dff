/*
 * Marks a placeable helper point that registers with Game on Start and with UpdateManager while
 * enabled. It draws a stem-and-head gizmo plus the shapes of its collider and NavMeshObstacle. It
 * also saves and restores the enabled state of those components and the GameObject's active flag.
 */
using UnityEngine;

public class Helper : UniqueMonoBehaviour, IUpdateable
{
	public Color color = Color.white;

	//===============================================================================
	//===============================================================================
	//===============================================================================

	protected virtual void Start()
	{
		// Registration waits for Start, while removal in OnDestroy checks that Game still exists
		// during teardown.
		Game.Instance._AddHelper(this);
	}

	private void OnEnable()
	{
		// Tying registration to enable state means UpdateManager calls Tick only while this
		// component is enabled.
		UpdateManager.Register(this);
	}

	private void OnDisable()
	{
		UpdateManager.Unregister(this);
	}

	/// <summary>
	/// Empty by default; subclasses override it for per-frame work driven by UpdateManager.
	/// </summary>
	public virtual void Tick() { }
	
	public void LateTick()
	{
		
	}

	public virtual void OnDestroy()
	{
		if (Game.Instance)
		   Game.Instance._RemoveHelper(this);
	}

	protected virtual void OnDrawGizmos()
	{
		// The stem is one unit tall and the 0.3 cube is centred 0.15 above it, at y + 1.15; the
		// sphere uses 0.3 as its radius.
		Vector3 height = new Vector3(0.0f, 1.0f, 0.0f);
		Vector3 size = new Vector3(0.3f, 0.3f, 0.3f);
		
		Gizmos.color = color;
		// Resetting the matrix keeps these shapes in world space regardless of earlier gizmo
		// drawing.
		Gizmos.matrix = Matrix4x4.identity;
		Gizmos.DrawLine(transform.position, transform.position + height);

        // Filled shapes use half the alpha, so alpha 1 becomes 0.5, and the wire cube stays at
        // full colour.
        Color innerColor = new Color(Gizmos.color.r, Gizmos.color.g, Gizmos.color.b, Gizmos.color.a * 0.5f);

        Gizmos.color = innerColor;
		Gizmos.DrawCube(transform.position + height + new Vector3(0.0f, size.y / 2.0f, 0.0f), size);
		Gizmos.DrawSphere(transform.position + height + new Vector3(0.0f, size.y / 2.0f, 0.0f), size.y);

		Gizmos.color = color;
		Gizmos.DrawWireCube(transform.position + height + new Vector3(0.0f, size.y / 2.0f, 0.0f), size);

		Collider colliderRef = GetComponent<Collider>();
		Actor actorRef = GetComponent<Actor>();

        // Collider outlines are skipped on actors.
        if (colliderRef && !actorRef)
        {
			UnityUtils.DrawColliderGizmos(transform, colliderRef, innerColor);
		}

        UnityEngine.AI.NavMeshObstacle obstacleRef = GetComponent<UnityEngine.AI.NavMeshObstacle>();

        if (obstacleRef)
        {
            UnityUtils.DrawNavMeshObstacleGizmos(transform, obstacleRef, innerColor);
        }

		Gizmos.color = Color.blue;
		// A short blue line of 0.3 units from the head shows the facing direction.
		Gizmos.DrawLine(transform.position + height + new Vector3(0.0f, size.y / 2.0f, 0.0f), transform.position + height + new Vector3(0.0f, size.y / 2.0f, 0.0f) + transform.forward * 0.3f);
	}

	/// <summary>
	/// Keys are stored only for components that exist, but "active" is always saved.
	/// </summary>
	public override bool Serialize(ref SaveList data)
	{
		SerializationStorage storage = new SerializationStorage();
		UnityEngine.AI.NavMeshObstacle obstacleComponent = GetComponent<UnityEngine.AI.NavMeshObstacle>();

		if (obstacleComponent)
		{
			storage.set("obstacleEnabled", obstacleComponent.enabled);
		}

		Collider colliderComponent = GetComponent<Collider>();

		if (colliderComponent)
		{
			storage.set("colliderEnabled", colliderComponent.enabled);
		}

		storage.set("active", gameObject.activeSelf);
		return Serialization.Serialize(storage, ref data);
	}
	
	public override bool Deserialize(ref SaveList data)
	{
		SerializationStorage storage = Serialization.Deserialize<SerializationStorage>(ref data);

		// Missing storage returns false without changing anything.
		if (storage != null)
		{
			UnityEngine.AI.NavMeshObstacle obstacleComponent = GetComponent<UnityEngine.AI.NavMeshObstacle>();
			Collider colliderComponent = GetComponent<Collider>();

			// An absent key or component leaves that part untouched.
			if (storage.contains("obstacleEnabled") && obstacleComponent)
			{
				obstacleComponent.enabled = storage.get<bool>("obstacleEnabled");
				ActorOccluder occluder = obstacleComponent.GetComponentInChildren<ActorOccluder>();

				if (occluder)
				{
					// Any occluder child is switched on and off with the obstacle.
					occluder.gameObject.SetActive(obstacleComponent.enabled);
				}
			}

			if (storage.contains("colliderEnabled") && colliderComponent)
			{
				colliderComponent.enabled = storage.get<bool>("colliderEnabled");
			}

			if (storage.contains("active"))
			{
				// This may deactivate the object, which also fires OnDisable and unregisters it
				// from UpdateManager.
				gameObject.SetActive(storage.get<bool>("active"));
			}

			return true;
		}

		return false;
	}
}
