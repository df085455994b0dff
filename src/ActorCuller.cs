using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Culling class for actors.
/// Governing idea is to have a 'global' centralised culler that is aware of anything in the scene that can over-drive performance if it was updated constantly.
/// </summary>
public class ActorCuller : MonoBehaviour
{
    ///singleton instance decleration
    static ActorCuller m_instance = null;

    public Vector3 min;
    public Vector3 max;
    public int maxDivs = 2;

    Bounds m_sceneBounds = new Bounds();
    VisTree m_visTree;

    private void Awake()
    {
        // AddComponent in Initialize runs Awake at once, so the instance is set as soon as the
        // component exists.
        m_instance = this;
    }

    // Use this for initialization
    void Start()
    {
        m_sceneBounds = new Bounds();
        m_sceneBounds.min = min;
        m_sceneBounds.max = max;
        // Depth is maxDivs, so each leaf is the scene box divided by 2^maxDivs on every axis.
        m_visTree = new VisTree(m_sceneBounds, 0, maxDivs);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube((min + max) * 0.5f, max - min);
        // The tree is null in edit mode, before Start has built it.
        if (m_visTree != null)
            m_visTree.DrawGizmos();
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    // Update is called once per frame
    void Update()
    {
        m_visTree.Update();
    }

    /// <summary>
    /// Generate an a grid of culling spheres programmatically
    /// </summary>
    protected void GenerateAreas()
    {
        Bounds levelBounds = UnityUtils.CalculateSceneBounds();
        // Bit for the Walkable area, used as an area mask by NavMesh.SamplePosition.
        int layerMask = 1 << NavMesh.GetAreaFromName("Walkable");
        float radius = 30.0f;
        // Grid step is r·√2, about 42.43 for r 30. The centre of each grid square is then exactly
        // r from its four corners, so spheres of radius r on the corners leave no gaps on the
        // ground plane.
        float dist = Mathf.Sqrt(radius * radius + radius * radius); //pythag
        Vector3 incrementer = new Vector3(dist, 0.0f, dist);
        List<CullingSphere> generatedSpheres = new List<CullingSphere>();

        // The first row and column start one step in from the scene minimum.
        for (float i = levelBounds.min.x + incrementer.x; i < levelBounds.max.x; i += incrementer.x)
        {
            for (float j = levelBounds.min.z + incrementer.z; j < levelBounds.max.z; j += incrementer.z)
            {
                //cast down onto the scene terrain
                Vector3 targetPos = new Vector3(i, 1000.0f, j);
                RaycastHit hit;

                // The ray starts at y 1000 and runs 2000 units, so only ground between y 1000 and
                // -1000 is found.
                if(Physics.Raycast(targetPos, Vector3.down, out hit, 2000.0f, Game.Instance.terrainMask))
                {
                    //sample the raycast position for a valid navmesh position
                    NavMeshHit navHit;
                    if(NavMesh.SamplePosition(hit.point, out navHit, radius, layerMask))
                    {
                        //valid posn, create a new culling sphere
                        GameObject go = new GameObject("ac_gen_area_" + generatedSpheres.Count);
                        go.transform.parent = transform;
                        // Scale must be set before AddComponent, because CullingSphere caches its
                        // radius from localScale.x in Awake. With radiusScale 1 each sphere gets
                        // radius 30.
                        go.transform.localScale = new Vector3(radius, radius, radius);
                        go.transform.position = navHit.position;

                        generatedSpheres.Add(go.AddComponent<CullingSphere>());
                    }
                }

            }
        }

    }

    // singleton implementation

    public static ActorCuller Instance
    {
        get { return m_instance; }
    }

    /// <summary>
    /// Initialise culling system
    /// </summary>
    public static void Initialize()
    {
        // Creates the object only once; later calls find the instance set by Awake.
        if (m_instance == null)
        {
            GameObject instObject = new GameObject("ActorCuller");
            instObject.transform.parent = null;
            instObject.AddComponent<ActorCuller>();
        }
    }
}
