using UnityEngine;

/// <summary>
/// A culling sphere is a sphere that is used to volume cull areas of the map for the purposes of culling actors.
/// Contains runtime accessor helpers to make the retrieval of these objects far faster than Unity transform calls.
/// 
/// The center of the sphere is determined by the transform of the gameobject the sphere is attached to
/// </summary>
public class CullingSphere : MonoBehaviour
{
    public float radiusScale = 1.0f;

    Bounds m_bounds = new Bounds();
    float m_radius;
    float m_radiusSq;
    Transform m_cachedCullTransform = null;

    public Transform cachedCullTransform { get { return m_cachedCullTransform; } }
    public float radius { get { return m_radius; } }
    public float radiusSq { get { return m_radiusSq; } }
    public Bounds bounds
    {
        get
        {
            // Re-centred on every read so the box follows the object, while its size stays as
            // cached.
            m_bounds.center = transform.position;
            return m_bounds;
        }
    }

    private void Awake()
    {
        Initialize();
    }

    void OnDrawGizmosSelected()
    {
    }

    /// <summary>
    /// Shortcut initialize function called on awake
    /// </summary>
    public void Initialize()
    {
        // Runs once, so later changes to scale or radiusScale are not picked up.
        if (m_cachedCullTransform != null)
        {
            return;
        }

        m_cachedCullTransform = transform;
        // Only the x scale counts; y and z scale are ignored.
        m_radius = transform.localScale.x * radiusScale;
        m_radiusSq = m_radius * m_radius;
        // Bounds start at zero size, so expanding by 2r gives a cube of side 2r around the sphere,
        // for example 60 for r 30.
        m_bounds.Expand(m_radius * 2);
    }
}
