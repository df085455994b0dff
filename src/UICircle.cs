/*
 * Draws a filled ellipse as a fan of triangles meeting at the local origin. Radii come from the
 * rect size and pivot, and it is textured with _texture or Unity's white texture. Three small
 * arrays are reused for every triangle to avoid allocations.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UICircle : MaskableGraphic
{
    [SerializeField]
    private Texture _texture;

    [Range(0, 360)]
    public int segments = 32;

    private UIVertex[] _uiVertices = new UIVertex[3];
    private Vector2[] _uvs = new Vector2[3];
    private Vector2[] _pos = new Vector2[3];

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        // Radii are the distances from the pivot to the left and bottom edges, negated. With pivot
        // (0.5, 0.5) and a 100x60 rect they are -50 and -30. A pivot on the left or bottom edge
        // gives a zero radius.
        float outer = -rectTransform.pivot.x * rectTransform.rect.width;
        float inner = -rectTransform.pivot.y * rectTransform.rect.height;

        // With 32 segments each triangle spans 11.25 degrees.
        float step = 360f / segments;

        int vertexCount = segments + 1;

        vh.Clear();

        Vector2 currentVertPos = new Vector2(outer * Mathf.Cos(0), inner * Mathf.Sin(0));
        // UVs map the unit circle into 0..1, so angle 0 starts at (1, 0.5) and the center is (0.5,
        // 0.5).
        Vector2 currentUv = new Vector2(1.0f, 0.5f);

        for (int i = 0; i < vertexCount - 1; ++i)
        {
            float angle = Mathf.Deg2Rad * ((i + 1) * step);
            float c = Mathf.Cos(angle);
            float s = Mathf.Sin(angle);

            _pos[0] = currentVertPos;
            _pos[1] = new Vector2(outer * c, inner * s);
            _pos[2] = Vector2.zero;
            currentVertPos = _pos[1];

            _uvs[0] = currentUv;
            // Example: at 90 degrees, c is 0 and s is 1, giving UV (0.5, 1).
            _uvs[1] = new Vector2((c + 1) * 0.5f, (s + 1) * 0.5f);
            _uvs[2] = new Vector2(0.5f, 0.5f);
            currentUv = _uvs[1];

            for (int j = 0; j < 3; ++j)
            {
                _uiVertices[j].color = color;
                _uiVertices[j].position = _pos[j];
                _uiVertices[j].uv0 = _uvs[j];
            }

            int idx = vh.currentVertCount;
            vh.AddVert(_uiVertices[0]);
            vh.AddVert(_uiVertices[1]);
            vh.AddVert(_uiVertices[2]);
            // Each triangle uses its own three vertices, so adjacent triangles do not share
            // vertices.
            vh.AddTriangle(idx, idx + 2, idx + 1);
        }
    }

    public override Texture mainTexture
    {
        get
        {
            return _texture == null ? s_WhiteTexture : _texture;
        }
    }

    /// <summary>
    /// Texture to be used.
    /// </summary>

    public Texture texture
    {
        get
        {
            return _texture;
        }
        set
        {
            // Assigning the same texture does nothing; a new one marks both vertices and material
            // dirty so the graphic is rebuilt.
            if (_texture == value) return;
            _texture = value;
            SetVerticesDirty();
            SetMaterialDirty();
        }
    }
}
