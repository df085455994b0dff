/*
 * Camera image effect that blends the scene toward a dream look, driven by the static DreamFactor.
 * Update watches DreamFactor and, when it changes, blends the dream or real post-processing
 * profile through PostFX.BlendPostProcessProfile and lerps the camera background. It also advances
 * a one-second transition started by StartTransition, setting matching shader keywords and the
 * player position. OnRenderImage publishes DreamFactor globally and, unless the effect is idle or
 * unusable, uploads the animated gradients and overlay settings and blits through the DreamWorld
 * material. Much of the state is static, so other code can drive it through static members.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityStandardAssets.ImageEffects;

namespace LorvoZa.ImageEffects
{
    [RequireComponent(typeof(Camera))]
    [RequireComponent(typeof(PostProcessingBehaviour))]
    [AddComponentMenu("Image Effects/DreamWorld")]
    [ExecuteInEditMode]
    public class DreamWorldPostFX : PostEffectsBase
    {
        [Header("Post-process stack profiles")]
        public PostProcessingProfile dreamWorldProfile;

        /// <summary>
        /// Shader keyword names; while a transition runs, UpdateTransition enables exactly one of
        /// them and disables the rest.
        /// </summary>
        public static readonly string _TransitionReal = "_TRANSITION_REAL";
        public static readonly string _TransitionRealAlt = "_TRANSITION_REAL_ALT";
        public static readonly string _TransitionDream = "_TRANSITION_DREAM";
        public static readonly string _TransitionDreamAlt = "_TRANSITION_DREAM_ALT";
        public static readonly string _TransitionCurrent = "_TRANSITION_CURRENT";
        public static readonly string _TransitionCurrentDream = "_TRANSITION_CURRENT_DREAM";

        static class Uniforms
        {
            internal static readonly int _InverseView = Shader.PropertyToID("_InverseView");

            internal static readonly int _DreamGradient1 = Shader.PropertyToID("_DreamOverlay1");
            internal static readonly int _DreamGradient2 = Shader.PropertyToID("_DreamOverlay2");
            internal static readonly int _ActorsMask = Shader.PropertyToID("_ActorsMask");

            internal static readonly int _OverlayTint = Shader.PropertyToID("_OverlayTint");
            internal static readonly int _OverlayScale = Shader.PropertyToID("_OverlayScale");
            internal static readonly int _OverlayStrength = Shader.PropertyToID("_OverlayStrength");
            internal static readonly int _DreamFactor = Shader.PropertyToID("_DreamFactor");
            internal static readonly int _OverlayPower = Shader.PropertyToID("_OverlayPower");
            internal static readonly int _OverlayMinPower = Shader.PropertyToID("_OverlayMinPower");
            internal static readonly int _DreamOverlayInterpolation = Shader.PropertyToID("_DreamOverlayInterpolation");
            internal static readonly int _DistortionStrength = Shader.PropertyToID("_DistortionStrength");
            internal static readonly int _DreamCutoutMask = Shader.PropertyToID("_DreamCutoutMask");
            internal static readonly int _TransitionParams = Shader.PropertyToID("_TransitionParams");
            internal static readonly int _ActorsDepthMap = Shader.PropertyToID("_ActorsDepthMap");
        }

        public enum TransitionMode
        {
            None,
            IntoDreamWorld,
            IntoRealWorld,
            IntoCurrentWorld,
            IntoRealWorldAlt,
            IntoDreamWorldAlt
        };

        // DreamWorld object properties
        [Header("DreamWorld properties")]
        [Tooltip("DreamWorld camera background color")]
        public Color cameraBackgroundColor = Color.black;
        public Texture2D dreamCutoutMask;

        public Texture[] dreamGradient;
        public float gradientAnimSpeed = 10f;

        [Range(0, 1)] public float overlayStrength = 1f;
        public Color overlayTint = Color.white;
        [Range(0.005f, 0.5f)] public float overlayScale = 0.1f;
        [Range(0.3f, 4)] public float overlayPower = 2.2f;
        [Range(0, 1)] public float overlayMinPower = 0.2f;
        [Range(0, 0.16f)] public float distortionStrength = 0.04f;

        // Editor
        [Header("Editor")]
        public bool forceEnable;

        private Camera m_camera;                                     // dreamworld camera attached to the prefab
        private Shader m_shader;                                     // dreamworld shader
        private Material m_material;                                 // dreamworld material
        /// <summary>
        /// Compared against DreamFactor on every Update; Reset sets it to 1 so that the next Update
        /// sees a decrease.
        /// </summary>
        private float m_prevDreamFactor = 0f;                       // used to toggle profiles when colors are changed
        /// <summary>
        /// Frame number of the last gradient upload, which lets UpdateDreamworldAssets do its work
        /// at most once per frame.
        /// </summary>
        private int _dreamAssetsUpdateFrame;

        /// <summary>
        /// Background colour at DreamFactor 0 in the background lerp.
        /// </summary>
        private Color m_realWorldCameraBackground;

        private static DreamWorldPostFX _instance;
        /// <summary>
        /// Static, so RealWorldProfile and DreamWorldProfile can return them; OnDestroy clears
        /// them.
        /// </summary>
        private static PostProcessingProfile m_realWorldProfile;
        private static PostProcessingProfile m_dreamWorldProfile;
        private static PostProcessingProfile m_overrideRealWorldProfile;
        private static PostProcessingProfile m_overrideDreamWorldProfile;
        /// <summary>
        /// Transition state shared by all instances; m_transitionTimer runs from 0 to 1.
        /// </summary>
        private static TransitionMode m_transitionMode;
        private static float m_transitionTimer;
        private static bool m_specialRealWorldEffect = false;

        void Awake()
        {
            m_shader = Shader.Find("LorvoZa/DreamWorld");
            m_material = CheckShaderAndCreateMaterial(m_shader, m_material);
            m_camera = GetComponent<Camera>();
            // Read before any DreamFactor change has altered the background, so it holds the
            // real-world colour.
            m_realWorldCameraBackground = m_camera.backgroundColor;

            PostProcessingBehaviour postProcessingBehaviour = GetComponent<PostProcessingBehaviour>();
            // Without a profile here, m_realWorldProfile keeps whatever value the static field
            // already holds.
            if (postProcessingBehaviour != null && postProcessingBehaviour.profile != null)
            {
                m_realWorldProfile = postProcessingBehaviour.profile;
            }
            m_dreamWorldProfile = dreamWorldProfile;

            // Clears any special-effect flag left set by an earlier instance.
            m_specialRealWorldEffect = false;
            _instance = this;
        }

        /// <summary>
        /// Clears the static profiles and the instance, so later readers get null instead of values
        /// from a destroyed component.
        /// </summary>
        void OnDestroy()
        {
            m_realWorldProfile = null;
            m_dreamWorldProfile = null;
            m_overrideRealWorldProfile = null;
            m_overrideDreamWorldProfile = null;
            _instance = null;
        }

        void OnEnable()
        {
            // Set as a global, so any shader that reads _DreamCutoutMask sees it, not only
            // m_material.
            Shader.SetGlobalTexture(Uniforms._DreamCutoutMask, dreamCutoutMask);

            _instance = this;
        }

        void OnDisable()
        {
            _instance = null;
        }

        /// <summary>
        /// When the support check fails it reports auto-disable and returns false, and
        /// OnRenderImage then does a plain copy.
        /// </summary>
        public override bool CheckResources()
        {
            CheckSupport(false);

            if (!isSupported)
            {
                ReportAutoDisable();
            }

            return isSupported;
        }


        void Update()
        {
            // DreamFactor was updated
            if (!Mathf.Approximately(m_prevDreamFactor, DreamFactor))
            {
                // Example: going from 0.4 to 0.6 blends the dream profile at weight 0.6, and going
                // from 0.6 to 0.4 blends the real profile at weight 1 - 0.4 = 0.6.
                bool isFactorIncreasing = DreamFactor > m_prevDreamFactor;
                m_prevDreamFactor = DreamFactor;

                PostProcessingProfile toChange = null;
                float blendValue = 0f;

                if (isFactorIncreasing)
                {
                    // factor is increasing
                    toChange = m_overrideDreamWorldProfile ? m_overrideDreamWorldProfile : dreamWorldProfile;
                    blendValue = DreamFactor;
                }
                else
                {
                    // factor is decreasing
                    toChange = m_overrideRealWorldProfile ? m_overrideRealWorldProfile : m_realWorldProfile;
                    blendValue = 1 - DreamFactor;
                }

                // With no profile to blend, the profile step is skipped but the background still
                // lerps.
                if (toChange)
                {
                    PostFX.BlendPostProcessProfile(toChange, blendValue);
                }

                m_camera.backgroundColor = Color.Lerp(m_realWorldCameraBackground, cameraBackgroundColor, DreamFactor);
            }

            // The transition advances every frame, even when DreamFactor has not changed.
            UpdateTransition();
        }

        void UpdateTransition()
        {
            // The transition pauses while Game.player is null, since the player position goes to
            // the shader.
            if (m_transitionMode != TransitionMode.None && Game.player != null)
            {
                m_transitionTimer += Time.deltaTime;

                // Once the summed deltaTime reaches one second the transition ends and all six
                // keywords are turned off, while the last params sent carry a timer of 1.
                if (m_transitionTimer >= 1f)
                {
                    m_transitionTimer = 1f;
                    m_transitionMode = TransitionMode.None;

                    m_material.DisableKeyword(_TransitionReal);
                    m_material.DisableKeyword(_TransitionDream);
                    m_material.DisableKeyword(_TransitionCurrent);
                    m_material.DisableKeyword(_TransitionCurrentDream);
                    m_material.DisableKeyword(_TransitionRealAlt);
                    m_material.DisableKeyword(_TransitionDreamAlt);
                }
                else
                {
                    switch (m_transitionMode)
                    {
                        case TransitionMode.IntoDreamWorld:
                            m_material.EnableKeyword(_TransitionDream);
                            m_material.DisableKeyword(_TransitionReal);
                            m_material.DisableKeyword(_TransitionCurrent);
                            m_material.DisableKeyword(_TransitionCurrentDream);
                            m_material.DisableKeyword(_TransitionRealAlt);
                            m_material.DisableKeyword(_TransitionDreamAlt);
                            break;
                        case TransitionMode.IntoRealWorld:
                            m_material.EnableKeyword(_TransitionReal);
                            m_material.DisableKeyword(_TransitionDream);
                            m_material.DisableKeyword(_TransitionCurrent);
                            m_material.DisableKeyword(_TransitionCurrentDream);
                            m_material.DisableKeyword(_TransitionRealAlt);
                            m_material.DisableKeyword(_TransitionDreamAlt);
                            break;
                        case TransitionMode.IntoCurrentWorld:
                            // IntoCurrentWorld chooses between its two keywords by the special
                            // real-world flag.
                            if (m_specialRealWorldEffect == false)
                            {
                                m_material.EnableKeyword(_TransitionCurrent);
                                m_material.DisableKeyword(_TransitionCurrentDream);
                            }
                            else
                            {
                                m_material.EnableKeyword(_TransitionCurrentDream);
                                m_material.DisableKeyword(_TransitionCurrent);
                            }
                            m_material.DisableKeyword(_TransitionDream);
                            m_material.DisableKeyword(_TransitionReal);
                            m_material.DisableKeyword(_TransitionRealAlt);
                            m_material.DisableKeyword(_TransitionDreamAlt);
                            break;
                        case TransitionMode.IntoRealWorldAlt:
                            m_material.EnableKeyword(_TransitionRealAlt);
                            m_material.DisableKeyword(_TransitionDream);
                            m_material.DisableKeyword(_TransitionReal);
                            m_material.DisableKeyword(_TransitionCurrent);
                            m_material.DisableKeyword(_TransitionCurrentDream);
                            m_material.DisableKeyword(_TransitionDreamAlt);
                            break;
                        case TransitionMode.IntoDreamWorldAlt:
                            m_material.EnableKeyword(_TransitionDreamAlt);
                            m_material.DisableKeyword(_TransitionDream);
                            m_material.DisableKeyword(_TransitionReal);
                            m_material.DisableKeyword(_TransitionCurrent);
                            m_material.DisableKeyword(_TransitionCurrentDream);
                            m_material.DisableKeyword(_TransitionRealAlt);
                            break;
                    }
                }

                // _TransitionParams carries the player position in xyz and the progress from 0 to
                // 1 in w.
                Vector3 playerPos = Game.player.transform.position;
                m_material.SetVector(Uniforms._TransitionParams, new Vector4(playerPos.x, playerPos.y, playerPos.z, m_transitionTimer));
            }
        }

        [ImageEffectOpaque]
        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {

            // Special or forced mode sets the global _DreamFactor to full strength, whatever the
            // actual DreamFactor is.
            if (m_specialRealWorldEffect || forceEnable)
                Shader.SetGlobalFloat(Uniforms._DreamFactor, 1.0f);
            else
                Shader.SetGlobalFloat(Uniforms._DreamFactor, DreamFactor);

            // Copies source to destination without the material when the effect is idle (factor
            // below 0.001, no transition, no special or forced mode), or when the camera,
            // material, support or gradients are missing.
            if ((DreamFactor < 0.001f && m_transitionMode == TransitionMode.None && m_specialRealWorldEffect == false && forceEnable == false) ||
                m_camera == null ||
                m_material == null ||
                !CheckResources() ||
                dreamGradient == null || dreamGradient.Length == 0)
            {
                Graphics.Blit(source, destination);
                return;
            }

            UpdateDreamworldAssets();

            // cameraToWorldMatrix is the inverse of the camera's view matrix.
            m_material.SetMatrix(Uniforms._InverseView, m_camera.cameraToWorldMatrix);
            m_material.SetTexture(Uniforms._ActorsMask, PostFX.OutlineMaskTexture);
            m_material.SetTexture(Uniforms._ActorsDepthMap, PostFX.OutlineDepthTexture);

            // Overlay settings are sent again on every rendered frame, so Inspector edits apply at
            // once.
            m_material.SetColor(Uniforms._OverlayTint, overlayTint);
            m_material.SetFloat(Uniforms._OverlayScale, overlayScale);
            m_material.SetFloat(Uniforms._OverlayStrength, overlayStrength);
            m_material.SetFloat(Uniforms._OverlayPower, overlayPower);
            m_material.SetFloat(Uniforms._OverlayMinPower, overlayMinPower);
            m_material.SetFloat(Uniforms._DistortionStrength, distortionStrength);

            Graphics.Blit(source, destination, m_material);
        }

        /// <summary>
        /// Update shader textures and properties that need to be sent
        /// </summary>
        public void UpdateDreamworldAssets()
        {
            // Several calls in one frame upload the gradients only once.
            if( _dreamAssetsUpdateFrame != Time.frameCount )
            {
                _dreamAssetsUpdateFrame = Time.frameCount;

                if (dreamGradient != null && dreamGradient.Length > 0)
                {
                    // gradients
                    float elapsed = Time.unscaledTime * gradientAnimSpeed;

                    int currentOverlay = Mathf.FloorToInt(elapsed) % dreamGradient.Length;
                    // The modulo wraps the last texture back to the first.
                    int nextOverlay = (currentOverlay + 1) % dreamGradient.Length;
                    float interpolation = (elapsed % dreamGradient.Length % 1);

                    Shader.SetGlobalTexture(Uniforms._DreamGradient1, dreamGradient[currentOverlay]);
                    Shader.SetGlobalTexture(Uniforms._DreamGradient2, dreamGradient[nextOverlay]);
                    Shader.SetGlobalFloat(Uniforms._DreamOverlayInterpolation, interpolation);
                    
                }
            }
        }

        /// <summary>
        /// Used as a 0 to 1 weight by Update's background lerp and profile blend; Color.Lerp clamps
        /// values outside that range.
        /// </summary>
        public static float DreamFactor
        {
            get;set;
        }

        /// <summary>
        /// Reset shader
        /// </summary>
        public void Reset()
        {
            // With the previous factor at 1, the next Update sees a drop to 0, blends the real
            // profile at weight 1 and restores the real background.
            DreamFactor = 0f;
            m_prevDreamFactor = 1f;
        }

        /// <summary>
        /// When an argument is null, Update falls back to the default profile for that side.
        /// </summary>
        public void SetOverrideProfiles(PostProcessingProfile realProfile, PostProcessingProfile dreamProfile)
        {
            m_overrideRealWorldProfile = realProfile;
            m_overrideDreamWorldProfile = dreamProfile;
        }

        /// <summary>
        /// Returns the profile stored in Awake, or null after OnDestroy.
        /// </summary>
        public static PostProcessingProfile DreamWorldProfile
        {
            get
            {
                return m_dreamWorldProfile;
            }
        }

        public static PostProcessingProfile RealWorldProfile
        {
            get
            {
                return m_realWorldProfile;
            }
        }

        /// <summary>
        /// Set in Awake and OnEnable and cleared in OnDisable and OnDestroy, so it is null while
        /// the component is disabled.
        /// </summary>
        public static DreamWorldPostFX Instance
        {
            get
            {
                return _instance;
            }
        }

        public static void StartTransition(TransitionMode mode)
        {
            // A new call restarts the timer at 0 and replaces any running transition. Passing None
            // stops the updates but leaves the current keywords as they are.
            m_transitionMode = mode;
            m_transitionTimer = 0f;
        }

        // Used to enable cases of real/dream effects in the real world (e.g : zap zone effect)
        public static void SetSpecialRealWorldEffect(bool value)
        {
            // OnRenderImage reads this flag every frame, and IntoCurrentWorld transitions read it
            // too.
            m_specialRealWorldEffect = value;
        }
    }

}
