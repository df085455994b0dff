/*
 * Draws editor gizmos for this object's Collider and NavMeshObstacle in a half-transparent version
 * of color.
 */
using UnityEngine;

public class PhysicsVisualizer : MonoBehaviour 
{
	public Color color = Color.white;

	//===============================================================================
	//===============================================================================
	//===============================================================================

	protected virtual void OnDrawGizmos()
	{
        // Halves only the alpha, so (1, 1, 1, 1) becomes (1, 1, 1, 0.5).
        Color innerColor = new Color(color.r, color.g, color.b, color.a * 0.5f);
        Collider colliderRef = GetComponent<Collider>();

        if (colliderRef)
        {
            UnityUtils.DrawColliderGizmos(transform, colliderRef, innerColor);
        }

        // Drawn independently, so an object with both components shows both shapes.
        UnityEngine.AI.NavMeshObstacle obstacleRef = GetComponent<UnityEngine.AI.NavMeshObstacle>();

        if (obstacleRef)
        {
            UnityUtils.DrawNavMeshObstacleGizmos(transform, obstacleRef, innerColor);
        }
    }
}
