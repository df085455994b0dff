/*
 * Builds a road mesh along a Catmull-Rom curve through the listed points, with optional side
 * strips and end caps, and lays it on the ground found by raycasts. Refresh fills a position
 * spline and a matching scale spline, then samples both into cross-section rows. It writes
 * separate vertex, uv and triangle lists for the road, the sides and the caps, snaps the vertices
 * to the ground with GroundHeight, and moves the object to the vertex average. It then joins the
 * three parts into one mesh, with one submesh and one material for each part that is present.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RoadPoint
{
    public Vector3 position;
    /// <summary>
    /// Multiplies the road, side and cap widths at this point; a second spline blends it between
    /// points.
    /// </summary>
    public float scale = 1.0f;

    public RoadPoint(Vector3 p)
    {
        position = p;
        scale = 1.0f;
    }
}

/// <summary>
/// Rebuilding happens only when Refresh is called; the two splines are fields that each call clears
/// and refills.
/// </summary>
public class Road : MonoBehaviour
{
    public bool acceptInput;
    public int insertPoint = -1;
    public List<RoadPoint> points = new List<RoadPoint>();
    /// <summary>
    /// Acts as a half-width: the road spans from -roadWidth to +roadWidth around the curve, so 1
    /// gives a road 2 units wide.
    /// </summary>
    public float roadWidth = 1.0f;
    public float sideWidth = 0.5f;
    public float endingWidth = 0.5f;

    /// <summary>
    /// Number of quads across the road; each row has detailX + 1 vertices.
    /// </summary>
    public int detailX = 1;
    /// <summary>
    /// Number of rows sampled per span between two consecutive points.
    /// </summary>
    public int detailY = 5;
    public float groundOffset = 0.1f;
    public float pickHeight = 3;
    public LayerMask pickMask;

    public Material baseMat;
    public Material sideMat;
    public Material endingMat;

    public Vector2 uvScale = Vector2.one;
    public Vector2 uvOffset = Vector2.zero;
    public float uvEndingScale = 1;

    protected CatmullRomSpline m_spline = new CatmullRomSpline();
    protected CatmullRomSpline m_scaleSpline = new CatmullRomSpline();

    public void Refresh()
    {
        // With fewer than two points nothing is built and any existing mesh is kept.
        if (points.Count < 2)
            return;

        transform.localScale = Vector3.one;

        // The old shared mesh is destroyed before a new one is assigned, so repeated refreshes
        // don't leave unused meshes behind.
        if(!gameObject.GetComponent<MeshFilter>())
            gameObject.AddComponent<MeshFilter>();
        else if(gameObject.GetComponent<MeshFilter>().sharedMesh != null)
            DestroyImmediate(gameObject.GetComponent<MeshFilter>().sharedMesh);

        if(!gameObject.GetComponent<MeshRenderer>())
            gameObject.AddComponent<MeshRenderer>();
        
        List<Vector3> vertices = new List<Vector3>();
        List<Vector2> uvs = new List<Vector2>();
        List<Vector3> sideVertices = new List<Vector3>();
        List<Vector2> sideUvs = new List<Vector2>();
        List<Vector3> endingVertices = new List<Vector3>();
        List<Vector2> endingUvs = new List<Vector2>();

        List<int> triangles = new List<int>();
        List<int> sideTriangles = new List<int>();
        List<int> endingTriangles = new List<int>();

        // A width of 0.01 or less drops that part completely, which also changes the submesh count
        // and the material list.
        bool hasSides = sideWidth > 0.01f;
        bool hasEnding = endingWidth > 0.01f;

        m_spline.Clear();
        m_scaleSpline.Clear();
        for (int i = 0; i < points.Count; i++)
        {
            m_spline.AppendPoint(points[i].position);
            // Scale is stored in x so the same spline type can interpolate it alongside the
            // positions.
            m_scaleSpline.AppendPoint(new Vector3(points[i].scale, 0, 0));
        }

        // For example, 3 points and detailY 5 give 10 spans and 11 rows, sampled at t = 0, 0.1,
        // ..., 1.
        int totalPoints = (points.Count - 1) * detailY;

        for (int i = 0; i <= totalPoints; i++)
        {
            float t = (float)i / (float)totalPoints;
            float scale = m_scaleSpline.Interpolate(t).x;
            Vector3 p = m_spline.Interpolate(t);
            Vector3 d = m_spline.Derivative(t);

            // Horizontal vector at right angles to the curve direction, which sets how the row is
            // laid out across the road.
            Vector3 side = Vector3.Cross(d.normalized, Vector3.up).normalized;

            Vector3 scaledSide = side * roadWidth * scale;
            Vector3 firstVertex = p - scaledSide;

            float uvy = t * uvScale.y + uvOffset.y;

            for (int j = 0; j <= detailX; j++)
            {
                float tt = (float)j / (float)detailX;

                vertices.Add(firstVertex + scaledSide * 2 * tt);
                // u runs from (uvScale.x + 1) / 2 at the left edge to (1 - uvScale.x) / 2 at the
                // right, centred on 0.5; with uvScale.x 1 this gives 1 to 0.
                uvs.Add(new Vector2(((1.0f - 2.0f * tt) * uvScale.x + 1) / 2 + uvOffset.x, uvy));
            }

            if (hasSides)
            {
                Vector3 sideSideWidth = side * sideWidth * scale;
                // Each row adds four side vertices in the order left edge, left outer, right edge,
                // right outer; edges get u 1 and outer points get u 0.
                for (int j = 0; j < 2; j++)
                {
                    Vector3 v = firstVertex + scaledSide * 2 * j;

                    sideVertices.Add(v);

                    if (j == 0)
                    {
                        sideVertices.Add(v - sideSideWidth);

                        sideUvs.Add(new Vector2(1, uvy));
                        sideUvs.Add(new Vector2(0, uvy));
                    }
                    else
                    {
                        sideVertices.Add(v + sideSideWidth);

                        sideUvs.Add(new Vector2(1, uvy));
                        sideUvs.Add(new Vector2(0, uvy));
                    }
                }
            }

            if (hasEnding)
            {
                // The start cap pushes each vertex of the first row backwards along the curve, as
                // pairs of (row vertex, pushed vertex), from the left outer side vertex across to
                // the right outer one.
                if (i == 0)
                {
                    Vector3 wStart = (-d.normalized) * endingWidth * scale;

                    if (hasSides)
                    {
                        endingVertices.Add(sideVertices[1]);
                        endingVertices.Add(sideVertices[1] + wStart);
                    }

                    for (int j = 0; j <= detailX; j++)
                    {
                        endingVertices.Add(vertices[j]);
                        endingVertices.Add(vertices[j] + wStart);
                    }

                    if (hasSides)
                    {
                        endingVertices.Add(sideVertices[3]);
                        endingVertices.Add(sideVertices[3] + wStart);
                    }
                }
                else if (i == totalPoints)
                {
                    Vector3 wEnd = d.normalized * endingWidth * scale;

                    if (hasSides)
                    {
                        // In the last row of four, Count - 3 is the left outer vertex and Count -
                        // 1 is the right outer one; end cap pairs are stored as (pushed, row
                        // vertex).
                        endingVertices.Add(sideVertices[sideVertices.Count - 3] + wEnd);
                        endingVertices.Add(sideVertices[sideVertices.Count - 3]);
                    }

                    int startIndex = vertices.Count - detailX - 1;
                    for (int j = startIndex; j < vertices.Count; j++)
                    {
                        endingVertices.Add(vertices[j] + wEnd);
                        endingVertices.Add(vertices[j]);
                    }

                    if (hasSides)
                    {
                        endingVertices.Add(sideVertices[sideVertices.Count - 1] + wEnd);
                        endingVertices.Add(sideVertices[sideVertices.Count - 1]);
                    }
                }
            }
        }

        // Ending uvs
        for (int i = 0; i < endingVertices.Count; i++)
        {
            // half is the start cap's vertex count and size is its number of pairs; u = row /
            // (size - 1) is scaled by uvEndingScale about 0.5.
            int half = endingVertices.Count / 2;

            bool firstHalf = i < half;
            int newI = firstHalf ? i : i - half;

            int row = newI / 2;
            int size = half / 2;
            float u = (float)row / (float)(size - 1);

            u = u * 2 - 1;
            u *= uvEndingScale;
            u = (u + 1) / 2;

            // The row vertex gets v 1 in both caps; the flip between halves follows the reversed
            // pair order of the end cap.
            if (firstHalf)
                endingUvs.Add(new Vector2(u, i % 2 == 0 ? 1 : 0));
            else
                endingUvs.Add(new Vector2(u, i % 2 == 0 ? 0 : 1));
        }

        // Road triangles
        for (int i = 0; i < totalPoints; i++)
        {
            for (int j = 0; j < detailX; j++)
            {
                int index = i * (detailX + 1) + j;

                // Each quad joins vertex j and j + 1 of row i to the same vertices of row i + 1;
                // with detailX 1, index 0 gives (0,1,2) and (1,3,2).
                triangles.AddRange(new int[] { 
                    index, index + 1, index + detailX + 1, 
                    index + 1, index + detailX + 2, index + detailX + 1 
                });
            }

            if (hasSides)
            {
                for (int k = 0; k < 2; k++)
                {
                    // Equals the road vertex count, because the side vertices follow the road
                    // vertices in the final array; +4 and +5 step to the same pair one row later.
                    int sideStart = totalPoints * (detailX + 1) + (detailX + 1);
                    int s = sideStart + i * 4 + k * 2;

                    if (k == 1)
                    {
                        sideTriangles.AddRange(new int[] { s, s + 1, s + 5, s, s + 5, s + 4 });
                    }
                    else
                    {
                        // The left strip mirrors the right one, so its winding is reversed to make
                        // both strips face the same way.
                        sideTriangles.AddRange(new int[] { s + 5, s + 1, s, s + 4, s + 5, s });
                    }
                }
            }
        }

        // Ending triangles
        if (hasEnding)
        {
            for (int i = 0; i < endingVertices.Count - 2; i += 2)
            {
                // Cap vertices follow road and side vertices in the final array; when there are no
                // sides, sideVertices is empty.
                int offset = vertices.Count + sideVertices.Count;
                int n = offset + i;

                // Skips the quad that would join the last pair of the start cap to the first pair
                // of the end cap; with 8 cap vertices, i = 2 is skipped.
                if (i != endingVertices.Count / 2 - 2)
                    endingTriangles.AddRange(new int[] { n, n + 1, n + 3, n, n + 3, n + 2 });
            }
        }

        // tp becomes the average of the unsnapped road vertices. It is subtracted only after each
        // GroundHeight call, because the raycasts need world positions.
        transform.position = Vector3.zero;
        Vector3 avr = Average(ref vertices);
        Vector3 tp = avr - transform.position;
        transform.position = avr;

        Vector3 offsetV = Vector3.up * groundOffset;
        for (int i = 0; i < vertices.Count; i++)
        {
            vertices[i] = GroundHeight(vertices[i]) + offsetV;
            vertices[i] -= tp;
        }

        for (int i = 0; i < endingVertices.Count; i++)
        {
            // Row-side cap vertices are raised by groundOffset to match the road, and pushed
            // vertices stay on the ground, which forms a slope. With sides, the outer side pairs
            // (first and last of each cap) also stay on the ground.
            endingVertices[i] = GroundHeight(endingVertices[i]);

            int odd = i % 2;
            if (hasSides)
            {
                if (i < endingVertices.Count / 2)
                {
                    if (odd == 0)
                    {
                        if (i != 0 && i != endingVertices.Count / 2 - 2)
                            endingVertices[i] += offsetV;
                    }
                }
                else
                {
                    if (odd != 0)
                    {
                        if (i != 0 && i != endingVertices.Count - 1 && i != endingVertices.Count / 2 + 1)
                            endingVertices[i] += offsetV;
                    }
                }
            }
            else
            {
                if (i < endingVertices.Count / 2)
                {
                    if (odd == 0)
                        endingVertices[i] += offsetV;
                }
                else
                {
                    if (odd != 0)
                        endingVertices[i] += offsetV;
                }
            }

            endingVertices[i] -= tp;
        }

        for (int i = 0; i < sideVertices.Count; i++)
        {
            sideVertices[i] = GroundHeight(sideVertices[i]);

            // Within each group of four, indexes 0 and 2 are road edges and get the road's offset;
            // outer points stay on the ground.
            int index = i % 4;
            if (index == 0 || index == 2)
                sideVertices[i] += offsetV;

            sideVertices[i] -= tp;
        }

        Mesh mesh = new Mesh();

        if (hasSides)
        {
            // Appending in the order road, sides, caps matches the index bases used for the
            // triangles above.
            vertices.AddRange(sideVertices);
            uvs.AddRange(sideUvs);
        }

        if (hasEnding)
        {
            vertices.AddRange(endingVertices);
            uvs.AddRange(endingUvs);
        }

        mesh.vertices = vertices.ToArray();
        mesh.uv = uvs.ToArray();

        if (hasSides && hasEnding)
        {
            mesh.subMeshCount = 3;

            mesh.SetTriangles(triangles.ToArray(), 0);
            mesh.SetTriangles(sideTriangles.ToArray(), 1);
            mesh.SetTriangles(endingTriangles.ToArray(), 2);

            // Material order matches the submesh indexes.
            gameObject.GetComponent<MeshRenderer>().sharedMaterials = new Material[] { baseMat, sideMat, endingMat };
        }
        else if (hasSides)
        {
            mesh.subMeshCount = 2;

            mesh.SetTriangles(triangles.ToArray(), 0);
            mesh.SetTriangles(sideTriangles.ToArray(), 1);

            gameObject.GetComponent<MeshRenderer>().sharedMaterials = new Material[] { baseMat, sideMat };
        }
        else if (hasEnding)
        {
            mesh.subMeshCount = 2;

            mesh.SetTriangles(triangles.ToArray(), 0);
            mesh.SetTriangles(endingTriangles.ToArray(), 1);

            gameObject.GetComponent<MeshRenderer>().sharedMaterials = new Material[] { baseMat, endingMat };
        }
        else
        {
            mesh.subMeshCount = 1;

            mesh.SetTriangles(triangles.ToArray(), 0);

            gameObject.GetComponent<MeshRenderer>().sharedMaterials = new Material[] { baseMat };
        }

        mesh.RecalculateNormals();
        gameObject.GetComponent<MeshFilter>().sharedMesh = mesh;
    }

    public Vector3 GroundHeight(Vector3 v)
    {
        // The second ray starts pickHeight above the point, so it also finds ground a little above
        // the vertex; when it hits, it overrides the first ray. A point that neither ray hits
        // keeps its height.
        RaycastHit rh = new RaycastHit();
        int mask = (int)pickMask;
        if (Physics.Raycast(v, -Vector3.up, out rh, Mathf.Infinity, mask))
        {
            v.y = rh.point.y;
        }

        if (Physics.Raycast(v + Vector3.up * pickHeight, -Vector3.up, out rh, Mathf.Infinity, mask))
        {
            v.y = rh.point.y;
        }

        return v;
    }

    public Vector3 Average(ref List<Vector3> arr)
    {
        // Arithmetic mean; a null or empty list gives Vector3.zero.
        if (arr == null || arr.Count < 1)
            return Vector3.zero;

        Vector3 v = arr[0];
        for (int i = 1; i < arr.Count; i++)
        {
            v += arr[i];
        }
        v /= arr.Count;

        return v;
    }
}
