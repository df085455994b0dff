/*
 * Keeps a tessellation mask for the terrain. An orthographic camera added to this object looks
 * straight down over the scene bounds and renders only the "tesselation" layer into an R8 render
 * texture, which is published to shaders as _TesselationMaskTex. Start runs Init (camera, texture,
 * restore material, property IDs, tessellated copies of listed materials on terrain-layer meshes)
 * and then enables tessellation, which sets the _TESSELATION_ENABLED keyword and swaps the terrain
 * template and shaders. Update works out the scene bounds once, which positions the camera, and
 * then pushes displacement, depth and edge values every frame. OnPostRender repeatedly draws a
 * full-screen restore quad into the mask.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public sealed class TesselationManager : MonoBehaviour
{

    [System.Serializable]
    public class MaterialTesselation
    {
        public Material material;
        public Shader tesselatedShader;

        protected Shader m_originalShader;
        protected Material m_instantiatedMaterial;

        public void Initialize()
        {
            // The original shader is read before copying so that SetOriginalShader can put it back
            // on the copy.
            m_originalShader = this.material.shader;
            m_instantiatedMaterial = new Material(this.material);
            m_instantiatedMaterial.shader = tesselatedShader;
			// HideAndDontSave keeps the runtime copy out of the hierarchy and out of saved scenes
			// and assets.
			m_instantiatedMaterial.hideFlags = HideFlags.HideAndDontSave;
        }

        public void SetOriginalShader()
        {
            if (m_originalShader)
            {
                this.m_instantiatedMaterial.shader = m_originalShader;
            }
        }

        public void SetTesselatedShader()
        {
            if (tesselatedShader)
            {
                this.m_instantiatedMaterial.shader = tesselatedShader;
            }
        }

        public Material replacementMaterial
        {
            get { return m_instantiatedMaterial; }
        }
    }

    [Tooltip("Tesselated material for Terrain. Usually 'terrain_tesselated'.")]
    public Material tesselatedTerrainMaterial;

    [Tooltip("Tesselation mask size. Higher values increase quality/decrease performance.")]
    public int maskSize = 2048;

    [Tooltip("How far should be vertices moved when tesselated.")]
    public float maxDepth = -0.6f;

    [Tooltip("How much will actor sink into terrain (multiplies sink depth).")]
    [Range(0f, 4f)]
    public float sinkFactor = 2.37f;

    [Tooltip("Tesselation edge length. The less, the better quality, but greatly decreases performance.")]
    [Range(8, 64)]
    public float edgeLength = 16;

    [Tooltip("How many seconds to restore tesselated areas.")]
    public float restoreDuration = 0f;

    public List<MaterialTesselation> materialTesselation = new List<MaterialTesselation>();

    private Camera m_renderCam;
    private RenderTexture m_renderTex;
    private Bounds m_bounds;
    private bool m_boundsValid = false;
    private bool m_inited = false;
    /// <summary>
    /// Backing flag for the enabled property below. That property hides Behaviour.enabled and also
    /// requires supported, so inside this class "enabled" means the property and not the
    /// component's own state.
    /// </summary>
    private bool m_enabled = false;
    private Material m_originalTerrainMaterial;
    /// <summary>
    /// Maps each source material to its tessellated copy. It is filled in Init, and Add throws if
    /// the same material appears twice in materialTesselation.
    /// </summary>
    private Dictionary<Material, Material> m_replacementMaterials = new Dictionary<Material, Material>();

    private Material m_restoreMaterial;
	/// <summary>
	/// Counts down in OnPostRender; a restore pass runs only once it has reached zero or gone below
	/// it.
	/// </summary>
	private float m_restoreTimer;
    private int m_restoreMaterialColorID;

    // shader property ids
    private int m_tesselationDisplacementID;
    private int m_tesselationDepthID;
    private int m_tesselationEdgeID;
    private int m_tesselationSceneBoundsID;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy. A second instance overwrites it, and destroying
    /// either instance clears it.
    /// </summary>
    private static TesselationManager m_instance = null;

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        if (m_renderTex != null)
        {
            Destroy(m_renderTex);

            m_renderTex = null;
        }

        if (m_restoreMaterial != null)
        {
            Destroy(m_restoreMaterial);

            m_restoreMaterial = null;
        }

        // Clears the global mask so that shaders stop sampling the texture that was just
        // destroyed.
        Shader.SetGlobalTexture("_TesselationMaskTex", null);

        m_instance = null;
    }

    private void Start()
    {
        // Outside play mode, or when the platform has no support, the keyword is turned off and
        // materials render without tessellation.
        if (Application.isPlaying && supported)
        {
            Init();
            // m_enabled is still false here, so the early return in SetTesselationEnabled does not
            // fire. Init has already run, so it is not repeated.
            SetTesselationEnabled(true);

        }
        else
        {
            Shader.DisableKeyword("_TESSELATION_ENABLED");
        }
    }

    private void Update()
    {
        if (Application.isPlaying && enabled)
        {
            // Bounds are worked out only once. After SetSceneBounds marks them valid, only another
            // SetSceneBounds call changes them. Sources are tried in order: the minimap object's
            // renderers, then the active terrain, then the whole scene.
            if (!m_boundsValid)
            {
                if (Game.Instance != null && Game.Instance.minimapObject)
                {
                    m_bounds = UnityUtils.CalculateBounds<Renderer>(Game.Instance.minimapObject, true);

                    // modify bounds only if it is too small
                    float maxY = Mathf.Max(100f, Game.Instance.minimapObject.transform.position.y + 100f);
                    if (m_bounds.max.y < maxY)
                    {
                        m_bounds.max = new Vector3(m_bounds.max.x, maxY, m_bounds.max.z);
                    }
                }
                else if (Terrain.activeTerrain != null)
                {
                    TerrainData terrainData = Terrain.activeTerrain.terrainData;
                    // The box is centred at half the terrain size, so it runs from the world
                    // origin to terrainData.size.
                    m_bounds = new Bounds(terrainData.size / 2f, terrainData.size);

                    // modify bounds only if it is too small
                    float maxY = Mathf.Max(100f, m_bounds.max.y + 100f);
                    if (m_bounds.max.y < maxY)
                    {
                        m_bounds.max = new Vector3(m_bounds.max.x, maxY, m_bounds.max.z);
                    }
                }
                else
                {
                    m_bounds = UnityUtils.CalculateSceneBounds();
                }

                SetSceneBounds(m_bounds);
            }            

            // Displacement follows the player's sink factor every frame, and is 0 when there is no
            // player.
            Shader.SetGlobalFloat(m_tesselationDisplacementID, Game.player != null ? Game.player.sinkTesselationFactor : 0f);
            Shader.SetGlobalFloat(m_tesselationDepthID, maxDepth);
            Shader.SetGlobalFloat(m_tesselationEdgeID, edgeLength);

            if (Game.Instance != null)
            {
                var mainCam = Game.Instance.isometricCamera.GetCamera();
                // Takes the tesselation layer out of the main camera every frame, so objects on
                // that layer appear only in the mask camera.
                mainCam.cullingMask &= ~(1 << LayerMask.NameToLayer("tesselation"));
            }
        }
    }

    private void OnEnable()
    {
        // The m_inited check means the first enable is left to Start, because OnEnable runs before
        // Start.
        if (Application.isPlaying && supported && m_inited)
        {
            SetTesselationEnabled(true);
        }
    }

    private void OnDisable()
    {
        // The keyword is cleared in every case. The "enabled" below is the property (supported &&
        // m_enabled), so materials and the terrain are restored only if tessellation was actually
        // on.
        Shader.DisableKeyword("_TESSELATION_ENABLED");

        if (Application.isPlaying && enabled)
        {
            SetTesselationEnabled(false);
        }
    }

    private void SetCameraTransform()
    {
        // Places the camera near-clip + 1 above the top of the bounds, so the whole box lies
        // beyond the near plane.
        m_renderCam.transform.position = m_bounds.center
            + Vector3.up * m_bounds.extents.y
            + Vector3.up * (m_renderCam.nearClipPlane + 1f);

        // A 90° turn about x points the camera straight down.
        m_renderCam.transform.rotation = Quaternion.AngleAxis(90, Vector3.right);
        m_renderCam.orthographicSize = m_bounds.extents.z; // distance "camera top - camera center"
        // Together these frame the XZ footprint. For example, bounds 200 by 100 give orthographic
        // size 50 and aspect 2, so the view is 200 wide and 100 deep.
        m_renderCam.aspect = m_bounds.size.x / m_bounds.size.z;
    }

    private void Init()
    {
        // A bitmask holding only the tesselation layer, used as the camera's culling mask.
        int layer = 1 << LayerMask.NameToLayer("tesselation");

        // setup cam
        m_renderCam = gameObject.AddComponent<Camera>();
        m_renderCam.orthographic = true;
        m_renderCam.clearFlags = CameraClearFlags.SolidColor;
        m_renderCam.backgroundColor = Color.black;
        m_renderCam.renderingPath = RenderingPath.Forward;
        m_renderCam.cullingMask = layer;

        // setup render texture
        m_renderTex = new RenderTexture(maskSize, maskSize, 0, RenderTextureFormat.R8);
        
        // do this before seting rendering texture
        // or it will not render correctly
        m_renderCam.targetTexture = m_renderTex;
        // This single render with a solid black clear blanks the texture. Switching to Nothing
        // afterwards makes later renders add marks on top instead of wiping them; Clear repeats
        // the same pattern.
        m_renderCam.Render();

        m_renderCam.clearFlags = CameraClearFlags.Nothing;

        // The restore material and its colour ID are created only once.
        if (!m_restoreMaterial)
        {
            Shader restoreShader = Shader.Find("Tesselation/Restore");
            m_restoreMaterial = new Material(restoreShader);
            m_restoreMaterial.hideFlags = HideFlags.HideAndDontSave;
            m_restoreMaterialColorID = Shader.PropertyToID("_Color");
        }        

        // change shaders 
        Shader.SetGlobalTexture("_TesselationMaskTex", m_renderTex);
        // x and y carry the texture size; z and w carry the size of one texel.
        Shader.SetGlobalVector("_TesselationMaskSize", new Vector4(maskSize, maskSize, 1f / maskSize, 1f / maskSize));

        // init property IDs
        m_tesselationDisplacementID = Shader.PropertyToID("_TesselationDisplacement");
        m_tesselationDepthID = Shader.PropertyToID("_TesselationDepth");
        m_tesselationEdgeID = Shader.PropertyToID("_TesselationEdge");
        m_tesselationSceneBoundsID = Shader.PropertyToID("_TesselationSceneBounds");

       
        // replace materials
        foreach (var val in materialTesselation)
        {
            val.Initialize();
            m_replacementMaterials.Add(val.material, val.replacementMaterial);
        }
        // Only terrain-layer renderers whose shared material is a listed source get switched to
        // its copy; all other renderers are left untouched.
        List<MeshRenderer> terrainRenderers = GetAllTerrainRenderersInScene();
        foreach (MeshRenderer tr in terrainRenderers)
        {
            if (tr.sharedMaterial && m_replacementMaterials.ContainsKey(tr.sharedMaterial))
            {
                tr.sharedMaterial = m_replacementMaterials[tr.sharedMaterial];
            }
        }

        m_inited = true;
    }

    private void SetTesselationEnabled(bool enabled)
    {
        // Compares against the property (supported && m_enabled), so a request for the current
        // state does nothing. On unsupported platforms the property is always false, so disabling
        // returns here while enabling goes ahead.
        if (this.enabled == enabled)
        {
            return;
        }

        if (enabled && !m_inited)
        {
            Init();
        }

        // apply shaders
        if (enabled)
        {
            Shader.EnableKeyword("_TESSELATION_ENABLED");


            if (Terrain.activeTerrain != null && Terrain.activeTerrain.materialTemplate != null && tesselatedTerrainMaterial != null)
            {
                // The terrain's template is saved so that disabling can put it back. The swap
                // happens only when a template and a tessellated terrain material both exist.
                m_originalTerrainMaterial = Terrain.activeTerrain.materialTemplate;
                Terrain.activeTerrain.materialTemplate = tesselatedTerrainMaterial;

            }

            foreach (var val in materialTesselation)
            {
                val.SetTesselatedShader();
            }
        }
        else
        {
            Shader.DisableKeyword("_TESSELATION_ENABLED");


            // The terrain template is restored only if one was saved earlier.
            if (Terrain.activeTerrain != null && Terrain.activeTerrain.materialTemplate != null && m_originalTerrainMaterial != null)
            {

                Terrain.activeTerrain.materialTemplate = m_originalTerrainMaterial;
            }

            foreach (var val in materialTesselation)
            {
                val.SetOriginalShader();
            }
        }

        m_enabled = enabled;
    }

    private List<MeshRenderer> GetAllTerrainRenderersInScene()
    {
        // FindObjectsOfTypeAll also returns inactive objects and assets. The filter keeps the
        // terrain layer and drops the three listed hideFlags values. Because these are equality
        // checks, flag combinations other than those exact values get through.
        MeshRenderer[] allMeshRenderers = Resources.FindObjectsOfTypeAll<MeshRenderer>();
        List<MeshRenderer> terrainRenderers = new List<MeshRenderer>();
        int layer = LayerMask.NameToLayer("terrain");
        foreach (MeshRenderer mr in allMeshRenderers)
        {
            if (!mr.gameObject || mr.gameObject.layer != layer || mr.hideFlags == HideFlags.NotEditable || mr.hideFlags == HideFlags.HideAndDontSave ||
                 mr.hideFlags == HideFlags.HideInHierarchy)
            {
                continue;
            }

            terrainRenderers.Add(mr);
        }

        return terrainRenderers;
    }

    public void OnPostRender()
    {
		if (restoreDuration < 0.1f || !m_restoreMaterial)
			return;

		m_restoreTimer -= Time.deltaTime;
		if (m_restoreTimer > 0f)
			return;

		// Adds 1/255 of the duration to the timer, so about 255 passes span restoreDuration; for
		// example, with 5 s there is one pass roughly every 0.0196 s.
		m_restoreTimer += restoreDuration / 255f;

		// This equals 255 * deltaTime / restoreDuration: the number of 1/255 steps due this frame,
		// with a floor of 1. For example, dt 0.02 and a duration of 2 give 2.55, so c is 2.55/255,
		// or about 0.01.
		float restoreStrength = Mathf.Max(1f, 255 / (1 / Time.deltaTime) / restoreDuration);

        // OnPostRender runs after the camera on this object renders, so the quad (in 0..1 ortho
        // space) is drawn over the whole mask texture.
        GL.PushMatrix();
        GL.LoadOrtho();

        float c = 1f/255f * restoreStrength;
        m_restoreMaterial.SetColor(m_restoreMaterialColorID, new Color(c, c, c, c));
        m_restoreMaterial.SetPass(0);
        GL.Begin(GL.QUADS);
        GL.Vertex3(0, 0, 0);
        GL.Vertex3(1, 0, 0);
        GL.Vertex3(1, 1, 0);
        GL.Vertex3(0, 1, 0);
        GL.End();

        GL.PopMatrix();
    }

    public bool supported
    {
        get { return PlatformSettings.AnyTesselation; }
    }

    public bool enabled
    {
        // Reads false on unsupported platforms whatever m_enabled holds. Setting it never turns
        // the component itself on or off.
        get { return supported && m_enabled; }
        set
        {
            SetTesselationEnabled(value);
            m_enabled = value;
        }
    }

    public static TesselationManager Instance
    {
        get { return m_instance; }
    }

    public Bounds sceneBounds
    {
        get { return m_bounds; }
    }

    /// <summary>
    /// Lets outside code supply bounds, and marks them valid so that Update stops computing its
    /// own. The shader vector packs (min x, min z, size x, size z).
    /// </summary>
    public void SetSceneBounds(Bounds bounds)
    {
        m_bounds = bounds;
        m_boundsValid = true;

        SetCameraTransform();

        // change shader
        Vector4 sceneBounds = new Vector4(m_bounds.min.x, m_bounds.min.z, m_bounds.size.x, m_bounds.size.z);
        Shader.SetGlobalVector(m_tesselationSceneBoundsID, sceneBounds);
    }

    /// <summary>
    /// Wipes the mask with one solid-colour render and goes back to accumulating; does nothing
    /// before Init has created the camera.
    /// </summary>
    public void Clear()
    {
        if (m_renderCam)
        {
            // clear render
            m_renderCam.clearFlags = CameraClearFlags.SolidColor;
            m_renderCam.Render();
            m_renderCam.clearFlags = CameraClearFlags.Nothing;
        }

    }
}
