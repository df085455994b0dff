/*
 * Runs a per-camera screen effect chain. Before each render it draws objects on selected layers
 * through a hidden copy of the camera into two screen-sized textures: a depth/normal target and a
 * point-filtered attribute target. OnRenderImage then uses them to build an x-ray pass, a
 * half-resolution blurred outline mask and a final composite, whose shader keywords are switched
 * by static effect strengths. Those strengths, the two textures and the post-processing profiles
 * are static, so any code can set them through the static properties and Reset, and every PostFX
 * instance reads and overwrites the same values. Start swaps the camera's profile for a runtime
 * copy, BlendPostProcessProfile interpolates that copy toward a target, and Update pushes its fog
 * into the scene's render settings.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityStandardAssets.ImageEffects;

namespace LorvoZa.ImageEffects {

[RequireComponent(typeof(Camera))]
[AddComponentMenu("Image Effects/PostFX")]
public class PostFX : PostEffectsBase {
    /// <summary>
    /// Shader property names are turned into integer ids once, so the per-frame Set calls skip
    /// string lookups. The shader sees the quoted strings, not the field names: _ColorRamp binds
    /// "_ColorRampTex" and _XrayDepthThreshold binds "_XRayDepthThreshold".
    /// </summary>
    private static class Uniforms {
        internal static readonly int _DepthNormal = Shader.PropertyToID("_DepthNormal");
        internal static readonly int _CustomAttribs = Shader.PropertyToID("_CustomAttribs");

        internal static readonly int _Color = Shader.PropertyToID("_Color");
        internal static readonly int _RimColor = Shader.PropertyToID("_RimColor");
        internal static readonly int _Transparency = Shader.PropertyToID("_Transparency");
        internal static readonly int _RimPower = Shader.PropertyToID("_RimPower");

        internal static readonly int _HitIntensity = Shader.PropertyToID("_HitIntensity");
        internal static readonly int _HitColor = Shader.PropertyToID("_HitColor");

        internal static readonly int _CameraMV = Shader.PropertyToID("_CameraMV");
        internal static readonly int _ClipToWorld = Shader.PropertyToID("_ClipToWorld");
        internal static readonly int _ColorRamp = Shader.PropertyToID("_ColorRampTex");

        internal static readonly int _MainTexTexelSize = Shader.PropertyToID("_MainTex_TexelSize");
        internal static readonly int _Parameter = Shader.PropertyToID("_Parameter");
        internal static readonly int _OutlineBlur = Shader.PropertyToID("_OutlineBlur");
        internal static readonly int _OutlineMask = Shader.PropertyToID("_OutlineMask");
        internal static readonly int _OutlineTransparency = Shader.PropertyToID("_OutlineTransparency");
        internal static readonly int _OutlinePower = Shader.PropertyToID("_OutlinePower");
        internal static readonly int _OutlineIntensity = Shader.PropertyToID("_OutlineIntensity");

        internal static readonly int _RageStrength = Shader.PropertyToID("_RageStrength");
        internal static readonly int _RageColor = Shader.PropertyToID("_RageColor");
        internal static readonly int _RageOverburn = Shader.PropertyToID("_RageOverburn");
        internal static readonly int _RageDistort = Shader.PropertyToID("_RageDistort");
        internal static readonly int _RageBlurMask = Shader.PropertyToID("_RageBlurMask");
        internal static readonly int _LowHpMask = Shader.PropertyToID("_LowHpMask");
        internal static readonly int _LowHpStrength = Shader.PropertyToID("_LowHpStrength");
        internal static readonly int _InterfaceFactor = Shader.PropertyToID("_InterfaceFactor");
        internal static readonly int _DesaturationFactor = Shader.PropertyToID("_DesaturationFactor");

        internal static readonly int _VignetteIntensity = Shader.PropertyToID("_VignetteIntensity");
        internal static readonly int _VignetteTransparency = Shader.PropertyToID("_VignetteTransparency");
        internal static readonly int _BurnOverlayTex = Shader.PropertyToID("_BurnOverlayTex");
        internal static readonly int _GammaCorrection = Shader.PropertyToID("_GammaCorrection");

        internal static readonly int _XrayDepthThreshold = Shader.PropertyToID("_XRayDepthThreshold");
        internal static readonly int _VisualEffectIntensity = Shader.PropertyToID("_VisualEffectIntensity");
        internal static readonly int _FrostOverlayTex = Shader.PropertyToID("_FrostOverlayTex");
        internal static readonly int _FrostDistortTex = Shader.PropertyToID("_FrostDistortTex");
        internal static readonly int _PoisonOverlayTex = Shader.PropertyToID("_PoisonOverlayTex");
        internal static readonly int _DarkOverlayTex = Shader.PropertyToID("_DarkOverlayTex");
        internal static readonly int _LightningOverlayTex = Shader.PropertyToID("_LightningOverlayTex");

        internal static readonly int _DrunkenStrength = Shader.PropertyToID("_DrunkenStrength");
        internal static readonly int _TimeStopStrength = Shader.PropertyToID("_TimeStopStrength");
        internal static readonly int _InverseView = Shader.PropertyToID("_InverseView");
        internal static readonly int _TransitionParams = Shader.PropertyToID("_TransitionParams");
        internal static readonly int _SleepStrength = Shader.PropertyToID("_SleepStrength");
    }

    /// <summary>
    /// Inspector settings for the x-ray pass. color and rimColor are multiplied by intensity before
    /// upload, so an intensity of 0 sends black for both while the other values pass through
    /// unchanged.
    /// </summary>
    public Color color = Color.black;
    public Color rimColor = Color.cyan;
    public Color hitColor = Color.white;
    [Range(0.0f, 3.0f)] public float hitIntensity = 2.0f;
    [Range(0.0f, 3.0f)] public float rimPower = 1.0f;
    [Range(0.0f, 5.0f)] public float intensity = 1.0f;
    [Range(0.0f, 1.0f)] public float transparency = 0.5f;
    public float xrayDepthThreshold = 0.001f;

    /// <summary>
    /// Inspector settings for the outline blur. outlineBlurIterations below 1 is treated as 1 when
    /// rendering.
    /// </summary>
    [Range(0.0f, 3.0f)] public float outlineBlurSize = 1.0f;
    [Range(0.0f, 10.0f)] public float outlinePower = 1.0f;
    [Range(0.0f, 3.0f)] public float outlineIntensity = 1.0f;
    public int outlineBlurIterations = 1;
    [Range(0.0f, 1.0f)]
    public float outlineTransparency;
    public Texture outlineColorRamp;

    /// <summary>
    /// Culling mask for the hidden attribute camera. Awake replaces the default of -1 (every layer)
    /// with the named layers.
    /// </summary>
    protected LayerMask m_mask = -1;

    /// <summary>
    /// Static, so every PostFX instance shares and replaces the same two targets. They live from
    /// one OnPreRender until the next one, or until OnDestroy releases them, which is why
    /// OutlineMaskTexture and OutlineDepthTexture can hand them out to other code.
    /// </summary>
    private static RenderTexture m_depthNormalTex = null;
    private static RenderTexture m_customAttribTex = null;
    /// <summary>
    /// Created lazily in OnPreRender and reused on later frames; m_camera is the Camera component
    /// on it.
    /// </summary>
    private GameObject m_renderCam;
    private Camera m_camera;

    private Material m_behindWallMaterial;
    private Shader m_behindWallShader;

    private Material m_blurMaterial;
    private Shader m_blurShader;

    /// <summary>
    /// Effect state shared by all instances and written through the static properties below. A
    /// strength at or below 0.001 counts as off when rendering.
    /// </summary>
    private static float m_rageStrength = 0.0f;
    private static Color m_rageColor = new Color(1, 0.407f, 0.043f);
    private static float m_rageOverburn = 0.0f;

    private static float m_drunkenStrength = 0.0f;
    private static float m_timeStopStrength = 0.0f;
    private static float m_timeStopTransitionFactor = 0.0f;
    private static float m_sleepStrength = 0.0f;

    private Texture m_rageDistortTexture;
    private Texture frostTexture;
    private Texture frostDistortion;
    private Texture burnTexture;
    private Texture poisonTexture;
    private Texture darkTexture;
    private Texture lightningTexture;
    private Texture m_rageBlurMask;
    private Texture m_lowHpMask;
    /// <summary>
    /// Overlay strengths set through SetEffectStrength.
    /// </summary>
    private static float m_frostStrength = 0.0f;
    private static float m_poisonStrength = 0.0f;
    private static float m_darkStrength = 0.0f;
    private static float m_burnStrength = 0.0f;
    private static float m_lightningStrength = 0.0f;

    private static float m_lowHpStrength = 0.0f;

    private static float m_interfaceStrength = 0.0f;
    /// <summary>
    /// Read each frame; a value above 0.001 enables the _DESATURATION keyword with this factor.
    /// </summary>
    public static float desaturation {
        get;
        set;
    }
    /// <summary>
    /// Uploaded on every rendered frame in both branches of OnRenderImage; Reset does not touch it.
    /// </summary>
    private static float m_gammaCorrection = 1.0f;
    

    private Shader m_postFxShader;
    private Material m_postFxMaterial;

    private Camera m_parentCamera;
    private Shader m_actorAttribShader;

    /// <summary>
    /// The current profile is the instantiated copy that the camera's PostProcessingBehaviour
    /// renders with. The source profile is the starting point BlendPostProcessProfile interpolates
    /// from.
    /// </summary>
    static PostProcessingProfile m_currentPostprocessingProfile;
    static PostProcessingProfile m_sourcePostprocessingProfile;

    void Awake() {
        // LayerMask.NameToLayer returns -1 for an unknown name, and C# masks an int shift count to
        // five bits, so such a name turns on bit 31 instead of failing.
        m_mask = 1 << LayerMask.NameToLayer("player") |
            1 << LayerMask.NameToLayer("enemy") |
            1 << LayerMask.NameToLayer("items") |
            1 << LayerMask.NameToLayer("wreck") |
            1 << LayerMask.NameToLayer("ragdoll") |
            1 << LayerMask.NameToLayer("npc") |
            1 << LayerMask.NameToLayer("object") |
            1 << LayerMask.NameToLayer("ally") |
            1 << LayerMask.NameToLayer("default_disabled_xray") |
            1 << LayerMask.NameToLayer("npc_ignore_camera");

        // CheckShaderAndCreateMaterial is given the current material field and returns the
        // material that is stored back in it.
        m_behindWallShader = Shader.Find("LorvoZa/Post FX/XRay");
        m_behindWallMaterial =
            CheckShaderAndCreateMaterial(m_behindWallShader, m_behindWallMaterial);

        m_blurShader = Shader.Find("LorvoZa/Post FX/OutlineBlur");
        m_blurMaterial = CheckShaderAndCreateMaterial(m_blurShader, m_blurMaterial);

        // Textures are loaded from Resources paths. A missing one stays null, and the matching
        // effect is then skipped in OnRenderImage, except the frost distortion and rage distort
        // textures, which are not null-checked.
        m_rageDistortTexture = Resources.Load<Texture2D>("shaders/effects/textures/rage_distort");
        m_rageBlurMask = Resources.Load<Texture2D>("shaders/effects/textures/rage_mask");
        m_lowHpMask = Resources.Load<Texture2D>("shaders/effects/textures/screen_rage01");

        frostTexture = Resources.Load<Texture2D>("shaders/effects/textures/WinterFrost");
        frostDistortion = Resources.Load<Texture2D>("shaders/effects/textures/WinterFrostNormal");
        burnTexture = Resources.Load<Texture2D>("shaders/effects/textures/screen_flames");
        darkTexture = Resources.Load<Texture2D>("shaders/effects/textures/screen_dark_poison");
        poisonTexture = Resources.Load<Texture2D>("shaders/effects/textures/screen_poison");
        lightningTexture = Resources.Load<Texture2D>("shaders/effects/textures/screen_lighting");

        m_postFxShader = Shader.Find("LorvoZa/PostFX");
        m_postFxMaterial = CheckShaderAndCreateMaterial(m_postFxShader, m_postFxMaterial);

        // Only the shader is kept here; OnPreRender passes it to RenderWithShader instead of
        // building a material.
        m_actorAttribShader = Shader.Find("LorvoZa/Post FX/ActorAttrib");

        // The camera this component is attached to; the hidden camera copies its settings every
        // frame.
        m_parentCamera = GetComponent<Camera>();
    }

    /// <summary>
    /// Replaces the behaviour's profile with an Instantiate copy, so blending edits the copy and
    /// not the shared profile asset. The original is kept as the blend source. Because both fields
    /// are static, the last instance to run Start decides which profiles are used.
    /// </summary>
    protected virtual void Start() {
        base.Start();

        PostProcessingBehaviour postFxBehaviour = GetComponent<PostProcessingBehaviour>();
        if (postFxBehaviour != null && postFxBehaviour.profile != null) {
            m_sourcePostprocessingProfile = postFxBehaviour.profile;
            m_currentPostprocessingProfile = Instantiate(postFxBehaviour.profile);
            postFxBehaviour.profile = m_currentPostprocessingProfile;
        }
    }

    /// <summary>
    /// Clears the shared profile references and releases the shared render textures, which affects
    /// any other PostFX instance still running.
    /// </summary>
    void OnDestroy() {
        m_currentPostprocessingProfile = null;
        m_sourcePostprocessingProfile = null;
        CleanUpTextures();

        DestroyMaterial(m_behindWallMaterial);
        DestroyMaterial(m_blurMaterial);
        DestroyMaterial(m_postFxMaterial);
    }

    /// <summary>
    /// Fog is copied from the current profile every frame, so changes made by
    /// BlendPostProcessProfile reach the scene's fog on the next Update.
    /// </summary>
    void Update() {
        PushSettingsToSceneFog();
    }

    /// <summary>
    /// Null-tolerant wrapper, because a material can stay null when its shader was not found or was
    /// not supported.
    /// </summary>
    protected void DestroyMaterial(Material material) {
        if (material == null) {
            return;
        }
        Destroy(material);
    }

    /// <summary>
    /// CheckSupport comes from PostEffectsBase and updates isSupported. On failure
    /// ReportAutoDisable is called, and OnRenderImage falls back to a plain copy.
    /// </summary>
    public override bool CheckResources() {
        CheckSupport(false);

        if (!isSupported) {
            ReportAutoDisable();
        }
        return isSupported;
    }

    /// <summary>
    /// Returns both shared targets to Unity's temporary pool and clears the fields, so a later
    /// release cannot hit the same texture twice.
    /// </summary>
    void CleanUpTextures() {
        if (m_depthNormalTex) {
            RenderTexture.ReleaseTemporary(m_depthNormalTex);
            m_depthNormalTex = null;
        }
        if (m_customAttribTex) {
            RenderTexture.ReleaseTemporary(m_customAttribTex);
            m_customAttribTex = null;
        }
    }

    /// <summary>
    /// Prepares the two shared targets before the main camera renders, so OnRenderImage and outside
    /// readers of OutlineMaskTexture see this frame's data.
    /// </summary>
    void OnPreRender() {
        // A disabled or inactive component skips the work and leaves the previous frame's textures
        // in place.
        if (!enabled || !gameObject.activeInHierarchy || m_parentCamera == null) {
            return;
        }
        // Last frame's targets are released only now, which keeps them valid for code that reads
        // them between frames.
        CleanUpTextures();

        // Sized to the parent camera's pixel size. Only this target gets a 16-bit depth buffer,
        // and that buffer is shared by both color targets below.
        m_depthNormalTex = RenderTexture.GetTemporary(m_parentCamera.pixelWidth,
            m_parentCamera.pixelHeight, 16, RenderTextureFormat.ARGB32);
        m_customAttribTex = RenderTexture.GetTemporary(m_parentCamera.pixelWidth,
            m_parentCamera.pixelHeight, 0, RenderTextureFormat.ARGB32);
        // Point filtering keeps attribute values unblended when sampled.
        m_customAttribTex.filterMode = FilterMode.Point;

        if (!m_renderCam) {
            m_renderCam = new GameObject("PostFX_Camera");
            m_camera = m_renderCam.AddComponent<Camera>();
            // Disabled so the camera renders only when RenderWithShader is called here, not in
            // Unity's normal camera loop.
            m_camera.enabled = false;
            // HideAndDontSave keeps the helper object out of the hierarchy and out of saved
            // scenes.
            m_renderCam.hideFlags = HideFlags.HideAndDontSave;
        }

        // CopyFrom runs every frame so the hidden camera follows the parent's transform and
        // projection. The overrides below must come after it, or CopyFrom would overwrite them.
        m_camera.CopyFrom(m_parentCamera);
        m_camera.renderingPath = RenderingPath.Forward;
        // Clears to transparent black, so pixels not covered by an object on the masked layers
        // hold zero in both targets.
        m_camera.backgroundColor = new Color(0, 0, 0, 0);
        m_camera.clearFlags = CameraClearFlags.SolidColor;
        m_camera.cullingMask = m_mask;

        // Two color buffers with one depth buffer make a multiple-render-target setup: one
        // replacement-shader pass writes both textures at once.
        RenderBuffer[] buffers = {
            m_depthNormalTex.colorBuffer, m_customAttribTex.colorBuffer
        };
        m_camera.SetTargetBuffers(buffers, m_depthNormalTex.depthBuffer);

        // The player's Push and Pop calls bracket only the attribute render. The null checks let
        // it run when no player exists.
        if (Game.player != null) {
            Game.player.PushActorAttribIgnores();
        }
        // Replacement rendering: each object is drawn with the subshader of m_actorAttribShader
        // whose "RenderType" tag matches the object's own shader.
        m_camera.RenderWithShader(m_actorAttribShader, "RenderType");
        if (Game.player != null) {
            Game.player.PopActorAttribIgnores();
        }

        // OR-ed in so any depth texture modes already set on the hidden camera stay on.
        m_camera.depthTextureMode |= DepthTextureMode.DepthNormals;
    }

    /// <summary>
    /// Builds the final image. In gameplay the chain is source, x-ray pass into xrayMask, composite
    /// into destination, with the blurred outline mask bound as an extra texture. Otherwise the
    /// source goes through the composite with the _CUTSCENE keyword.
    /// </summary>
    void OnRenderImage(RenderTexture source, RenderTexture destination) {
        // Returning here writes nothing to destination.
        if (m_parentCamera == null || m_actorAttribShader == null) {
            return;
        }
        // When unsupported, the frame is copied through unchanged.
        if (!CheckResources()) {
            Graphics.Blit(source, destination);
            return;
        }

        // Gamma and the sleep keyword are set before the branch, so they apply in cutscenes as
        // well as gameplay.
        m_postFxMaterial.SetFloat(Uniforms._GammaCorrection, m_gammaCorrection);
        // The material keeps keywords between frames, so each effect must be disabled explicitly
        // when its strength drops, or it would stay on. The same pattern repeats for every keyword
        // below.
        if (m_sleepStrength > 0.001f) {
            m_postFxMaterial.EnableKeyword("_SLEEP");
            m_postFxMaterial.SetFloat(Uniforms._SleepStrength, m_sleepStrength);
        } else {
            m_postFxMaterial.DisableKeyword("_SLEEP");
        }

        // False during a cutscene, during dialogue, or while the main GUI is hidden.
        if (canRenderGameplayPostFX) {
            // Sized from the hidden camera, which CopyFrom keeps at the parent camera's pixel
            // size.
            RenderTexture xrayMask = RenderTexture.GetTemporary(m_camera.pixelWidth, m_camera.pixelHeight, 0, RenderTextureFormat.ARGB32);
            // The blur starts from the shared attribute target itself. That texture must not be
            // released here, because it belongs to the OnPreRender cycle.
            RenderTexture outlineMask = m_customAttribTex;


            // The gameplay branch clears the keyword that the cutscene branch sets.
            m_postFxMaterial.DisableKeyword("_CUTSCENE");
            m_behindWallMaterial.SetTexture(Uniforms._DepthNormal, m_depthNormalTex);
            m_behindWallMaterial.SetTexture(Uniforms._CustomAttribs, m_customAttribTex);
            m_behindWallMaterial.SetColor(Uniforms._Color, color * intensity);
            m_behindWallMaterial.SetColor(Uniforms._RimColor, rimColor * intensity);
            m_behindWallMaterial.SetFloat(Uniforms._Transparency, transparency);
            m_behindWallMaterial.SetFloat(Uniforms._RimPower, rimPower);
            m_behindWallMaterial.SetFloat(Uniforms._HitIntensity, hitIntensity);
            m_behindWallMaterial.SetColor(Uniforms._HitColor, hitColor);
            m_behindWallMaterial.SetFloat(Uniforms._XrayDepthThreshold, xrayDepthThreshold);
            // cameraToWorldMatrix maps view space to world space. _CameraMV receives exactly that
            // matrix.
            m_behindWallMaterial.SetMatrix(Uniforms._CameraMV, m_camera.cameraToWorldMatrix);
            // The inverse projection takes clip space back to view space, and cameraToWorldMatrix
            // then takes view space to world space, so the product maps clip coordinates to world
            // positions.
            m_behindWallMaterial.SetMatrix(Uniforms._ClipToWorld, m_camera.cameraToWorldMatrix * m_camera.projectionMatrix.inverse);

            // The x-ray pass reads source plus the two bound targets. Its output is the image the
            // final composite works on.
            Graphics.Blit(source, xrayMask, m_behindWallMaterial);


            // The blur runs at half resolution with integer division. For example, a 1920x1080
            // camera gives 960x540, and the texel-size vector becomes (1/960, 1/540, 960, 540).
            int width = m_camera.pixelWidth / 2;
            int height = m_camera.pixelHeight / 2;
            m_blurMaterial.SetTexture(Uniforms._ColorRamp, outlineColorRamp);
            m_blurMaterial.SetVector(Uniforms._MainTexTexelSize, new Vector4(1.0f / width, 1.0f / height, width, height));
            m_blurMaterial.SetVector(Uniforms._Parameter, new Vector4(outlineBlurSize, 0.0f, 0.0f, 0.0f));

            // At least one iteration is forced. That guarantees outlineMask ends up as a temporary
            // owned by this method rather than m_customAttribTex, which the release after the
            // final blit depends on.
            int outlineBlurIterations = Mathf.Max(1, this.outlineBlurIterations);
            for (int i = 0; i < outlineBlurIterations; ++i) {
                RenderTexture blurOutlineMask = RenderTexture.GetTemporary(width,
                    height, 0, RenderTextureFormat.ARGB32);
                // The first iteration reads the full-resolution attribute target with pass 0;
                // later ones read the previous half-resolution result with pass 2. With 2
                // iterations the chain is: attrib to A (pass 0), A to B (pass 1), B to C (pass 2),
                // C to D (pass 1), and D is what the composite gets.
                Graphics.Blit(outlineMask, blurOutlineMask, m_blurMaterial, (i == 0) ? 0 : 2);
                // On the first iteration outlineMask is still the shared attribute target, so only
                // later iterations release their input.
                if (i > 0) {
                    RenderTexture.ReleaseTemporary(outlineMask);
                }

                RenderTexture blurOutlineMask2 = RenderTexture.GetTemporary(width,
                    height, 0, RenderTextureFormat.ARGB32);
                // Pass 1 always runs second in each iteration. Its input temporary is released
                // right after, so only the newest result stays allocated.
                Graphics.Blit(blurOutlineMask, blurOutlineMask2, m_blurMaterial, 1);
                RenderTexture.ReleaseTemporary(blurOutlineMask);

                outlineMask = blurOutlineMask2;
            }

            // The composite gets the blurred mask and also the unblurred attribute target.
            m_postFxMaterial.SetTexture(Uniforms._OutlineBlur, outlineMask);
            m_postFxMaterial.SetTexture(Uniforms._OutlineMask, m_customAttribTex);
            m_postFxMaterial.SetFloat(Uniforms._OutlineTransparency, outlineTransparency);
            m_postFxMaterial.SetFloat(Uniforms._OutlinePower, outlinePower);
            m_postFxMaterial.SetFloat(Uniforms._OutlineIntensity, outlineIntensity);

            // Rage needs both a strength above 0.001 and a loaded blur mask.
            if (m_rageStrength > 0.001f && m_rageBlurMask != null) {
                m_postFxMaterial.EnableKeyword("_RAGE");
                m_postFxMaterial.SetFloat(Uniforms._RageStrength, m_rageStrength);
                m_postFxMaterial.SetColor(Uniforms._RageColor, m_rageColor);
                m_postFxMaterial.SetFloat(Uniforms._RageOverburn, m_rageOverburn);
                m_postFxMaterial.SetTexture(Uniforms._RageDistort, m_rageDistortTexture);
                m_postFxMaterial.SetTexture(Uniforms._RageBlurMask, m_rageBlurMask);
            } else {
                m_postFxMaterial.DisableKeyword("_RAGE");
            }

            if (m_drunkenStrength > 0.001f) {
                m_postFxMaterial.EnableKeyword("_DRUNKEN");
                m_postFxMaterial.SetFloat(Uniforms._DrunkenStrength, m_drunkenStrength);
            } else {
                m_postFxMaterial.DisableKeyword("_DRUNKEN");
            }

            // Time stop also binds the inverse view matrix and the attribute target. The player
            // position goes into xyz and the transition factor into w of _TransitionParams.
            if (m_timeStopStrength > 0.001f) {
                m_postFxMaterial.EnableKeyword("_TIME_STOP");
                m_postFxMaterial.SetFloat(Uniforms._TimeStopStrength, m_timeStopStrength);
                m_postFxMaterial.SetMatrix(Uniforms._InverseView, m_camera.cameraToWorldMatrix);
                m_postFxMaterial.SetTexture(Uniforms._CustomAttribs, m_customAttribTex);

                // DreamWorldPostFX refreshes its assets only on frames where time stop is active.
                if (DreamWorldPostFX.Instance != null) {
                    DreamWorldPostFX.Instance.UpdateDreamworldAssets();
                }

                // With no player, _TransitionParams keeps whatever value the material last held.
                if (Game.player != null) {
                    Vector3 playerWorldPosition = Game.player.transform.position;
                    m_postFxMaterial.SetVector(Uniforms._TransitionParams, new Vector4(playerWorldPosition.x, playerWorldPosition.y, playerWorldPosition.z, m_timeStopTransitionFactor));
                }

            } else {
                m_postFxMaterial.DisableKeyword("_TIME_STOP");
            }

            // The five overlays all write the same _VisualEffectIntensity uniform. When several
            // are active at once, the value from the last enabled one in this order (frost, burn,
            // dark, poison, lightning) is the one the shader receives.
            if (m_frostStrength > 0.001f && frostTexture != null) {
                m_postFxMaterial.EnableKeyword("_FROST_OVERLAY");
                m_postFxMaterial.SetTexture(Uniforms._FrostOverlayTex, frostTexture);
                m_postFxMaterial.SetTexture(Uniforms._FrostDistortTex, frostDistortion);
                m_postFxMaterial.SetFloat(Uniforms._VisualEffectIntensity, m_frostStrength);
            } else {
                m_postFxMaterial.DisableKeyword("_FROST_OVERLAY");
            }
            if (m_burnStrength > 0.001f && burnTexture != null) {
                m_postFxMaterial.EnableKeyword("_BURN_OVERLAY");
                m_postFxMaterial.SetTexture(Uniforms._BurnOverlayTex, burnTexture);
                m_postFxMaterial.SetFloat(Uniforms._VisualEffectIntensity, m_burnStrength);
            } else {
                m_postFxMaterial.DisableKeyword("_BURN_OVERLAY");
            }
            if (m_darkStrength > 0.001f && darkTexture != null) {
                m_postFxMaterial.EnableKeyword("_DARK_OVERLAY");
                m_postFxMaterial.SetTexture(Uniforms._DarkOverlayTex, darkTexture);
                m_postFxMaterial.SetFloat(Uniforms._VisualEffectIntensity, m_darkStrength);
            } else {
                m_postFxMaterial.DisableKeyword("_DARK_OVERLAY");
            }
            if (m_poisonStrength > 0.001f && poisonTexture != null) {
                m_postFxMaterial.EnableKeyword("_POISON_OVERLAY");
                m_postFxMaterial.SetTexture(Uniforms._PoisonOverlayTex, poisonTexture);
                m_postFxMaterial.SetFloat(Uniforms._VisualEffectIntensity, m_poisonStrength);
            } else {
                m_postFxMaterial.DisableKeyword("_POISON_OVERLAY");
            }
            if (m_lightningStrength > 0.001f && lightningTexture != null) {
                m_postFxMaterial.EnableKeyword("_LIGHTNING_OVERLAY");
                m_postFxMaterial.SetTexture(Uniforms._LightningOverlayTex, lightningTexture);
                m_postFxMaterial.SetFloat(Uniforms._VisualEffectIntensity, m_lightningStrength);
            } else {
                m_postFxMaterial.DisableKeyword("_LIGHTNING_OVERLAY");
            }

            // Low HP needs both a strength above 0.001 and the loaded mask texture.
            if (m_lowHpStrength > 0.001f && m_lowHpMask != null) {
                m_postFxMaterial.EnableKeyword("_LOW_HP");
                m_postFxMaterial.SetTexture(Uniforms._LowHpMask, m_lowHpMask);
                m_postFxMaterial.SetFloat(Uniforms._LowHpStrength, m_lowHpStrength);
            } else {
                m_postFxMaterial.DisableKeyword("_LOW_HP");
            }

            if (m_interfaceStrength > 0.001f) {
                m_postFxMaterial.EnableKeyword("_INTERFACE");
                m_postFxMaterial.SetFloat(Uniforms._InterfaceFactor, m_interfaceStrength);
            } else {
                m_postFxMaterial.DisableKeyword("_INTERFACE");
            }

            // Desaturation and interface use only a strength check because they need no texture.
            if (desaturation > 0.001f) {
                m_postFxMaterial.EnableKeyword("_DESATURATION");
                m_postFxMaterial.SetFloat(Uniforms._DesaturationFactor, desaturation);
            } else {
                m_postFxMaterial.DisableKeyword("_DESATURATION");
            }

            // Vignette uniforms are zeroed in both branches, so this material never applies a
            // vignette on its own.
            m_postFxMaterial.SetFloat(Uniforms._VignetteIntensity, 0.0f);
            m_postFxMaterial.SetFloat(Uniforms._VignetteTransparency, 0.0f);

            // The composite reads the x-ray result, not the untouched source.
            Graphics.Blit(xrayMask, destination, m_postFxMaterial);

            RenderTexture.ReleaseTemporary(xrayMask);
            // outlineMask is the last blur temporary here, never the shared attribute target (see
            // the Max above).
            RenderTexture.ReleaseTemporary(outlineMask);
        } else {
            // Render without gameplay postfx
            m_postFxMaterial.EnableKeyword("_CUTSCENE");
            // Keywords that only the gameplay branch toggles keep the state the last gameplay
            // frame left on the material.
            m_postFxMaterial.SetFloat(Uniforms._VignetteIntensity, 0.0f);
            m_postFxMaterial.SetFloat(Uniforms._VignetteTransparency, 0.0f);
            // Cutscene frames skip the x-ray and outline passes and composite straight from
            // source.
            Graphics.Blit(source, destination, m_postFxMaterial);
        }
    }

    /// <summary>
    /// Sets every effect strength, desaturation and the time-stop transition factor to zero, which
    /// turns their keywords off on the next rendered gameplay frame. Rage color, rage overburn and
    /// gamma correction keep their values.
    /// </summary>
    public static void Reset() {
        m_frostStrength = 0.0f;
        m_rageStrength = 0.0f;
        m_burnStrength = 0.0f;
        m_poisonStrength = 0.0f;
        m_darkStrength = 0.0f;
        m_lightningStrength = 0.0f;
        m_lowHpStrength = 0.0f;
        m_rageStrength = 0.0f;
        desaturation = 0.0f;
        m_drunkenStrength = 0.0f;
        m_timeStopStrength = 0.0f;
        m_timeStopTransitionFactor = 0.0f;
        m_sleepStrength = 0.0f;
        m_interfaceStrength = 0.0f;
    }

    /// <summary>
    /// Routes a strength to the overlay that matches the effect type. Any other enum value is
    /// ignored, and values at or below 0.001 count as off when rendering.
    /// </summary>
    public static void SetEffectStrength(VisualEffectType efxType, float strength) {
        switch (efxType) {
            case VisualEffectType.Frozen:
                m_frostStrength = strength;
                break;
            case VisualEffectType.Burning:
                m_burnStrength = strength;
                break;  
            case VisualEffectType.Poison:
                m_poisonStrength = strength;
                break;
            case VisualEffectType.Dark:
                m_darkStrength = strength;
                break;
            case VisualEffectType.Lightning:
                m_lightningStrength = strength;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Static accessors for shared effect state. Setting any of them affects every PostFX instance
    /// on the next rendered frame.
    /// </summary>
    public static float rageStrength {
        get { return m_rageStrength; }
        set { m_rageStrength = value; }
    }

    public static float rageOverburn {
        get { return m_rageOverburn; }
        set { m_rageOverburn = value; }
    }
    
    public static Color rageColor {
        get { return m_rageColor; }
        set { m_rageColor = value; }
    }

    public static float lowHpStrength {
        get { return m_lowHpStrength; }
        set { m_lowHpStrength = value; }
    }

    public static float interfaceStrength {
        get { return m_interfaceStrength; }
        set { m_interfaceStrength = value; }
    }

    public static float gammaCorrection {
        get { return m_gammaCorrection; }
        set { m_gammaCorrection = value; }
    }

    /// <summary>
    /// Writes an interpolation between the source profile and dst into the runtime profile copy;
    /// factor 0 gives the source and 1 gives dst. Values are always computed from source and dst,
    /// never from the current values, so calls with rising factors do not compound. For example,
    /// source intensity 0.2, dst 0.6 and factor 0.25 give 0.2 + 0.25 × 0.4 = 0.3. Mathf, Color and
    /// Vector3 Lerp clamp factor to [0, 1].
    /// </summary>
    public static void BlendPostProcessProfile(PostProcessingProfile dst, float factor) {
        PostProcessingProfile currentProfile = m_currentPostprocessingProfile;
        PostProcessingProfile srcProfile = m_sourcePostprocessingProfile;
        // Without a stored source, the blend starts from the current copy itself.
        if (srcProfile == null)
            srcProfile = m_currentPostprocessingProfile;

        // Does nothing before Start has made a runtime copy, or after OnDestroy cleared it.
        if (dst == null || currentProfile == null || srcProfile == null)
            return;

        // Each effect follows one rule. If it is enabled on both sides, its values are
        // interpolated. If it is enabled on only one side, it switches at factor 0.5. If it is off
        // on both sides, the current state is left alone.
        if (srcProfile.vignette.enabled == true && dst.vignette.enabled == true) {
            VignetteModel.Settings srcSettings = srcProfile.vignette.settings;
            VignetteModel.Settings dstSettings = dst.vignette.settings;
            VignetteModel.Settings currentSettings = currentProfile.vignette.settings;

            currentProfile.vignette.enabled = true;
            currentSettings.smoothness = Mathf.Lerp(srcSettings.smoothness, dstSettings.smoothness, factor);
            currentSettings.intensity = Mathf.Lerp(srcSettings.intensity, dstSettings.intensity, factor);
            currentSettings.opacity = Mathf.Lerp(srcSettings.opacity, dstSettings.opacity, factor);
            currentSettings.color = Color.Lerp(srcSettings.color, dstSettings.color, factor);

            // The settings are read into local struct copies. Assigning the copy back to the model
            // is what stores the change.
            currentProfile.vignette.settings = currentSettings;
        } else if (srcProfile.vignette.enabled == true) {
            // Enabled only in the source: it stays on below 0.5 and turns off from 0.5 upward.
            currentProfile.vignette.enabled = factor < 0.5f;
        } else if (dst.vignette.enabled == true) {
            currentProfile.vignette.enabled = factor >= 0.5f;
        }

        if (srcProfile.customFog.enabled == true && dst.customFog.enabled == true) {
            CustomFogModel.Settings srcSettings = srcProfile.customFog.settings;
            CustomFogModel.Settings dstSettings = dst.customFog.settings;
            CustomFogModel.Settings currentSettings = currentProfile.customFog.settings;

            currentProfile.customFog.enabled = true;
            currentSettings.color = Color.Lerp(srcSettings.color, dstSettings.color, factor);
            currentSettings.start = Mathf.Lerp(srcSettings.start, dstSettings.start, factor);
            currentSettings.end = Mathf.Lerp(srcSettings.end, dstSettings.end, factor);
            currentSettings.density = Mathf.Lerp(srcSettings.density, dstSettings.density, factor);
            // Enum and bool fields cannot be interpolated, so they switch to dst's value once
            // factor reaches 0.5.
            currentSettings.mode = (factor >= 0.5f) ? dstSettings.mode : srcSettings.mode;

            currentProfile.customFog.settings = currentSettings;
        } else if (srcProfile.customFog.enabled == true) {
            currentProfile.customFog.enabled = factor < 0.5f;
        } else if (dst.customFog.enabled == true) {
            currentProfile.customFog.enabled = factor >= 0.5f;
        }

        // Only intensity and radius are blended here; other ambient occlusion settings keep the
        // values the current copy already has.
        if (srcProfile.ambientOcclusion.enabled == true && dst.ambientOcclusion.enabled == true) {
            AmbientOcclusionModel.Settings srcSettings = srcProfile.ambientOcclusion.settings;
            AmbientOcclusionModel.Settings dstSettings = dst.ambientOcclusion.settings;
            AmbientOcclusionModel.Settings currentSettings = currentProfile.ambientOcclusion.settings;

            currentProfile.ambientOcclusion.enabled = true;
            currentSettings.intensity = Mathf.Lerp(srcSettings.intensity, dstSettings.intensity, factor);
            currentSettings.radius = Mathf.Lerp(srcSettings.radius, dstSettings.radius, factor);
            currentProfile.ambientOcclusion.settings = currentSettings;
        } else if (srcProfile.ambientOcclusion.enabled == true) {
            currentProfile.ambientOcclusion.enabled = factor < 0.5f;
        } else if (dst.ambientOcclusion.enabled == true) {
            currentProfile.ambientOcclusion.enabled = factor >= 0.5f;
        }

        // Blends the basic grading values, both color wheel sets, the channel mixer and the
        // neutral tonemapping parameters. The wheel mode, editing channel and tonemapper switch at
        // 0.5.
        if (srcProfile.colorGrading.enabled == true && dst.colorGrading.enabled == true) {
            ColorGradingModel.Settings srcSettings = srcProfile.colorGrading.settings;
            ColorGradingModel.Settings dstSettings = dst.colorGrading.settings;
            ColorGradingModel.Settings currentSettings = currentProfile.colorGrading.settings;

            currentProfile.colorGrading.enabled = true;

            currentSettings.basic.contrast = Mathf.Lerp(srcSettings.basic.contrast, dstSettings.basic.contrast, factor);
            currentSettings.basic.hueShift = Mathf.Lerp(srcSettings.basic.hueShift, dstSettings.basic.hueShift, factor);
            currentSettings.basic.postExposure = Mathf.Lerp(srcSettings.basic.postExposure, dstSettings.basic.postExposure, factor);
            currentSettings.basic.saturation = Mathf.Lerp(srcSettings.basic.saturation, dstSettings.basic.saturation, factor);
            currentSettings.basic.temperature = Mathf.Lerp(srcSettings.basic.temperature, dstSettings.basic.temperature, factor);
            currentSettings.basic.tint = Mathf.Lerp(srcSettings.basic.tint, dstSettings.basic.tint, factor);

            currentSettings.colorWheels.linear.gain = Color.Lerp(srcSettings.colorWheels.linear.gain, dstSettings.colorWheels.linear.gain, factor); ;
            currentSettings.colorWheels.linear.gamma = Color.Lerp(srcSettings.colorWheels.linear.gamma, dstSettings.colorWheels.linear.gamma, factor);
            currentSettings.colorWheels.linear.lift = Color.Lerp(srcSettings.colorWheels.linear.lift, dstSettings.colorWheels.linear.lift, factor);

            currentSettings.colorWheels.log.offset = Color.Lerp(srcSettings.colorWheels.log.offset, dstSettings.colorWheels.log.offset, factor);
            currentSettings.colorWheels.log.power = Color.Lerp(srcSettings.colorWheels.log.power, dstSettings.colorWheels.log.power, factor);
            currentSettings.colorWheels.log.slope = Color.Lerp(srcSettings.colorWheels.log.slope, dstSettings.colorWheels.log.slope, factor);

            currentSettings.colorWheels.mode = (factor < 0.5f) ? srcSettings.colorWheels.mode : dstSettings.colorWheels.mode;

            currentSettings.channelMixer.blue = Vector3.Lerp(srcSettings.channelMixer.blue, dstSettings.channelMixer.blue, factor);
            currentSettings.channelMixer.currentEditingChannel = (factor < 0.5f) ? srcSettings.channelMixer.currentEditingChannel : dstSettings.channelMixer.currentEditingChannel;
            currentSettings.channelMixer.green = Vector3.Lerp(srcSettings.channelMixer.green, dstSettings.channelMixer.green, factor);
            currentSettings.channelMixer.red = Vector3.Lerp(srcSettings.channelMixer.red, dstSettings.channelMixer.red, factor);

            currentSettings.tonemapping.neutralBlackIn = Mathf.Lerp(srcSettings.tonemapping.neutralBlackIn, dstSettings.tonemapping.neutralBlackIn, factor);
            currentSettings.tonemapping.neutralBlackOut = Mathf.Lerp(srcSettings.tonemapping.neutralBlackOut, dstSettings.tonemapping.neutralBlackOut, factor);
            currentSettings.tonemapping.neutralWhiteClip = Mathf.Lerp(srcSettings.tonemapping.neutralWhiteClip, dstSettings.tonemapping.neutralWhiteClip, factor);
            currentSettings.tonemapping.neutralWhiteIn = Mathf.Lerp(srcSettings.tonemapping.neutralWhiteIn, dstSettings.tonemapping.neutralWhiteIn, factor);
            currentSettings.tonemapping.neutralWhiteLevel = Mathf.Lerp(srcSettings.tonemapping.neutralWhiteLevel, dstSettings.tonemapping.neutralWhiteLevel, factor);
            currentSettings.tonemapping.neutralWhiteOut = Mathf.Lerp(srcSettings.tonemapping.neutralWhiteOut, dstSettings.tonemapping.neutralWhiteOut, factor);
            currentSettings.tonemapping.tonemapper = (factor < 0.5f) ? srcSettings.tonemapping.tonemapper : dstSettings.tonemapping.tonemapper;

            currentProfile.colorGrading.settings = currentSettings;
        } else if (srcProfile.colorGrading.enabled == true) {
            currentProfile.colorGrading.enabled = factor < 0.5f;
        } else if (dst.colorGrading.enabled == true) {
            currentProfile.colorGrading.enabled = factor >= 0.5f;
        }

        // Only the inner bloom settings are blended here, with antiFlicker switching at 0.5; other
        // bloom settings keep their current values.
        if (srcProfile.bloom.enabled == true && dst.bloom.enabled == true) {
            BloomModel.Settings srcSettings = srcProfile.bloom.settings;
            BloomModel.Settings dstSettings = dst.bloom.settings;
            BloomModel.Settings currentSettings = currentProfile.bloom.settings;

            currentProfile.bloom.enabled = true;

            currentSettings.bloom.antiFlicker = (factor < 0.5f) ? srcSettings.bloom.antiFlicker : dstSettings.bloom.antiFlicker;
            currentSettings.bloom.intensity = Mathf.Lerp(srcSettings.bloom.intensity, dstSettings.bloom.intensity, factor);
            currentSettings.bloom.radius = Mathf.Lerp(srcSettings.bloom.radius, dstSettings.bloom.radius, factor);
            currentSettings.bloom.softKnee = Mathf.Lerp(srcSettings.bloom.softKnee, dstSettings.bloom.softKnee, factor);
            currentSettings.bloom.threshold = Mathf.Lerp(srcSettings.bloom.threshold, dstSettings.bloom.threshold, factor);

            currentProfile.bloom.settings = currentSettings;
        } else if (srcProfile.bloom.enabled == true) {
            currentProfile.bloom.enabled = factor < 0.5f;
        } else if (dst.bloom.enabled == true) {
            currentProfile.bloom.enabled = factor >= 0.5f;
        }

        // Once the blend has effectively reached dst, dst becomes the source, so the next blend
        // starts from it.
        if (factor > 0.999f)
            m_sourcePostprocessingProfile = dst;
    }

    /// <summary>
    /// Sets the profile that later blends start from. Passing null makes BlendPostProcessProfile
    /// fall back to the current copy.
    /// </summary>
    public static void SetSourceBlendingProfile(PostProcessingProfile profile) {
        m_sourcePostprocessingProfile = profile;
    }

    /// <summary>
    /// Shared attribute target from the latest OnPreRender. It is null before the first render and
    /// after OnDestroy, and it is replaced every frame.
    /// </summary>
    public static RenderTexture OutlineMaskTexture {
        get { return m_customAttribTex; }
    }

    /// <summary>
    /// Shared depth/normal target, with the same lifetime as OutlineMaskTexture.
    /// </summary>
    public static RenderTexture OutlineDepthTexture {
        get { return m_depthNormalTex; }
    }

    public static float drunkenStrength {
        get { return m_drunkenStrength; }
        set { m_drunkenStrength = value; }
    }

    /// <summary>
    /// Write-only; the rendering path reads the field directly.
    /// </summary>
    public static float timeStopStrength {
        set { m_timeStopStrength = value; }
    }

    public static float timeStopTransitionFactor {
        set { m_timeStopTransitionFactor = value; }
    }

    public static float sleepStrength {
        get { return m_sleepStrength; }
        set { m_sleepStrength = value; }
    }

    /// <summary>
    /// Copies the current profile's custom fog into RenderSettings. When there is no profile copy
    /// or its custom fog is off, scene fog is left as it is rather than switched off.
    /// </summary>
    private void PushSettingsToSceneFog() {
        if (m_currentPostprocessingProfile && m_currentPostprocessingProfile.customFog.enabled) {
            RenderSettings.fog = true;

            CustomFogModel.Settings settings = m_currentPostprocessingProfile.customFog.settings;
            RenderSettings.fogColor = settings.color;

            // Maps the profile's fog mode to Unity's FogMode; a value outside the three cases
            // leaves RenderSettings.fogMode unchanged.
            switch (settings.mode) {
                case CustomFogModel.FogMode.Exponential:
                    RenderSettings.fogMode = FogMode.Exponential;
                    break;
                case CustomFogModel.FogMode.ExponentialSquared:
                    RenderSettings.fogMode = FogMode.ExponentialSquared;
                    break;
                case CustomFogModel.FogMode.Linear:
                    RenderSettings.fogMode = FogMode.Linear;
                    break;
            }

            // Density, start and end are all copied whatever the mode.
            RenderSettings.fogDensity = settings.density;
            RenderSettings.fogStartDistance = settings.start;
            RenderSettings.fogEndDistance = settings.end;
        }
    }

    /// <summary>
    /// A missing GuiMain instance counts as the GUI being shown, so gameplay effects still render.
    /// </summary>
    private bool canRenderGameplayPostFX {
        get {
            return !Script.cutscene.isCutscene && !Script.dialogue.isDialogue &&
                (GuiMain.Instance == null || !GuiMain.Instance.GuiHide);
        }
    }

}

} // LorvoZa.ImageEffects.namespace
