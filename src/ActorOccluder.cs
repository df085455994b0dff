/*
 * Represents a flat quad occluder that line segments can be tested against. With no collider on
 * the object, Awake bakes its local unit quad into two world-space triangles, and CheckAgainst
 * reports whether a segment crosses either one. With a collider, Awake only clears isTrigger and
 * leaves both triangles at their zero start values. OnDrawGizmos picks a drawing by collider type,
 * and in the collider-less case recomputes the triangles from the current transform.
 */
using UnityEngine;

/// <summary>
/// occludes actors
/// </summary>
public class ActorOccluder : MonoBehaviour
{
    /// <summary>
    /// Each array holds three world-space corners. A and B share the diagonal from (-0.5, 0.5) to
    /// (0.5, -0.5), so together they cover the quad's local XY square at z = 0.
    /// </summary>
    Vector3[] triangle_A = { Vector3.zero, Vector3.zero, Vector3.zero };
    Vector3[] triangle_B = { Vector3.zero, Vector3.zero, Vector3.zero };

    protected void Awake()
    {
        Collider cd = GetComponent<Collider>();
        if (!cd)
        {
            // A Vector4 with w = 1 makes the matrix apply translation as well as rotation and
            // scale. Assigning the result to a Vector3 drops w.
            triangle_A[0] = base.transform.localToWorldMatrix * new Vector4(-0.5f, 0.5f, 0.0f, 1.0f);
            triangle_A[1] = base.transform.localToWorldMatrix * new Vector4(0.5f, -0.5f, 0.0f, 1.0f);
            triangle_A[2] = base.transform.localToWorldMatrix * new Vector4(-0.5f, -0.5f, 0.0f, 1.0f);
            triangle_B[0] = base.transform.localToWorldMatrix * new Vector4(-0.5f, 0.5f, 0.0f, 1.0f);
            triangle_B[1] = base.transform.localToWorldMatrix * new Vector4(0.5f, 0.5f, 0.0f, 1.0f);
            triangle_B[2] = base.transform.localToWorldMatrix * new Vector4(0.5f, -0.5f, 0.0f, 1.0f);
        }
        else
        {
            //override trigger true that comes default with cubes/other box colliders
            cd.isTrigger = false;
            // This early return skips triangle baking, so CheckAgainst tests only the zero-filled
            // triangles.
            return;
        }
    }

    protected void OnDrawGizmos()
    {
        MeshCollider occMesh = GetComponent<MeshCollider>();
        if (occMesh != null)
        {
            // The plane's half sizes come from the mesh's local X and Z extents times the object's
            // local scale. Parent scale is not included.
            Bounds mBounds = occMesh.sharedMesh.bounds;
            DebugExtension.DrawPlane(base.transform.position, base.transform.up, new Vector2(mBounds.extents.x * base.transform.localScale.x, mBounds.extents.z * base.transform.localScale.z));
        }
        else if (GetComponent<Collider>())
        {
            //draw according to type of collider
            UnityUtils.DrawColliderGizmos(base.transform, GetComponent<Collider>(), new Color(0.0f, 1.0f, 0.0f, 0.3f), false);
        }
        else
        {
            UnityUtils.DrawTransformedCubeGizmo(base.transform, new Color(0.0f, 1.0f, 1.0f, 0.3f), false, Vector3.zero, Vector3.one);

            // The same corners as in Awake are rebuilt on every gizmo draw, so the lines follow
            // the object while it is edited.
            triangle_A[0] = base.transform.localToWorldMatrix * new Vector4(-0.5f, 0.5f, 0.0f, 1.0f);
            triangle_A[1] = base.transform.localToWorldMatrix * new Vector4(0.5f, -0.5f, 0.0f, 1.0f);
            triangle_A[2] = base.transform.localToWorldMatrix * new Vector4(-0.5f, -0.5f, 0.0f, 1.0f);
            triangle_B[0] = base.transform.localToWorldMatrix * new Vector4(-0.5f, 0.5f, 0.0f, 1.0f);
            triangle_B[1] = base.transform.localToWorldMatrix * new Vector4(0.5f, 0.5f, 0.0f, 1.0f);
            triangle_B[2] = base.transform.localToWorldMatrix * new Vector4(0.5f, -0.5f, 0.0f, 1.0f);
            Debug.DrawLine(triangle_A[0], triangle_A[1]);
            Debug.DrawLine(triangle_A[1], triangle_A[2]);
            Debug.DrawLine(triangle_A[2], triangle_A[0]);
            Debug.DrawLine(triangle_B[0], triangle_B[1]);
            Debug.DrawLine(triangle_B[1], triangle_B[2]);
            Debug.DrawLine(triangle_B[2], triangle_B[0]);
        }
    }

    /// <summary>
    /// performs a 3d line intersect against the occluder's two triangles
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <returns></returns>
    public bool CheckAgainst(Vector3 p1, Vector3 p2)
    {
        // The check short-circuits, so the second triangle is tested only when the first is
        // missed. The triangles are fixed at Awake, so a later move of the object at runtime is
        // not seen here.
        return (Utils.LineIntersectsTriangle(p1, p2, triangle_A[0], triangle_A[1], triangle_A[2]) || Utils.LineIntersectsTriangle(p1, p2, triangle_B[0], triangle_B[1], triangle_B[2]));
    }
}
