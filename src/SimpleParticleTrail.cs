/*
 * Draws two-point line renderer trails from an origin to a target and animates their width with a
 * small fade state machine. FadeInTrails, or OnEnable when fadeInOnEnable is set, starts
 * FADING_IN, and Update grows widthMultiplier to maxWidth, then settles in FADED_IN.
 * FadeOutTrails, or the optional duration timer, shrinks the width to zero and ends in FADED_OUT,
 * which hides the renderers. Optional endpoint effects spawn on fade in and follow the line ends
 * until the trail finishes.
 */
using UnityEngine;

public class SimpleParticleTrail : MonoBehaviour
{
    /// <summary>
    /// NONE is the state after enabling; FADED_OUT lasts until FadeInTrails is called again.
    /// </summary>
    protected enum FadeState
    {
        FADING_IN,
        FADING_OUT,
        FADED_IN,
        FADED_OUT,
        NONE
    }

    // Is particle trail fully faded out?
    public bool Finished { get { return fadeState == FadeState.FADED_OUT; } }

    /// <summary>
    /// World-space end point used when TargetTransform is unset; while it equals Vector3.zero,
    /// Update leaves the line end unchanged.
    /// </summary>
    public Vector3 target;

    // COMPONENTS //

    public Transform origin;

    // Trail transform to which trails will try to connect with their lineRenderer to
    public Transform TargetTransform { get; set; }

    [Header("Line Renderer settings")]
    public LineRenderer[] lineRenderers;

    // PARAMS //

    public float trailFadeInDuration = 0.2f;
    public float trailFadeOutDuration = 0.2f;
    public float maxWidth = 1.5f;
    public bool fadeInOnStartForDuration = false;
    /// <summary>
    /// Seconds counted in Update, restarting at each FadeInTrails, before the fade out starts
    /// automatically.
    /// </summary>
    [ShowWhen("fadeInOnStartForDuration")]
    public float duration = 1f;

    public FX onStartPointFX;
    public FX onEndPointFX;

    public float lineTilingMultiplierByDistance = 3.14f;

    [Tooltip("FadeIn method called in OnEnable method, make sure to call FadeInTrails mannualy if this is false")]
    public bool fadeInOnEnable = false;
    /// <summary>
    /// Fade timers count up to their durations. A fade-out timer at or past its duration means no
    /// fade out is running, which FadeOutTrails checks.
    /// </summary>
    private float m_fadeInTrailTimer = 0f;
    private float m_fadeOutTrailTimer = 0f;
	private float m_fadeInTimerFact = 0f;
	private float m_fadeOutTimerFact = 0f;
    private float m_trailDurationTimer = 0f;

    private FadeState fadeState = FadeState.NONE;

    /// <summary>
    /// Live instances of the endpoint effects spawned by FadeInTrails, kept so they can be moved
    /// and faded out.
    /// </summary>
    private FX m_startFX;
    private FX m_endFX;

    private AnimationCurve _widthOneCurve;

    void Awake()
    {
        // Flat curve of value 1 from time 0 to 1, so the width along the whole line equals
        // widthMultiplier alone.
        Keyframe[] _widths = new Keyframe[2];

        for (int i = 0; i < _widths.Length; i++)
        {
            _widths[i].time = 1f * (float)i;
            _widths[i].value = 1f;
        }
        _widthOneCurve = new AnimationCurve(_widths);
    }

    void OnEnable()
    {
        fadeState = FadeState.NONE;
        // Timers start full, so no fade counts as running and a FadeOutTrails call is not rejected
        // by its guard.
        m_fadeInTrailTimer = this.trailFadeInDuration;
        m_fadeOutTrailTimer = this.trailFadeOutDuration;

        for (int i = 0; i < lineRenderers.Length; ++i)
        {
            if (lineRenderers[i] != null && lineRenderers[i].widthCurve != null)
            {
                lineRenderers[i].widthCurve = _widthOneCurve;
            }
        }

        if (fadeInOnEnable)
        {
            FadeInTrails();
        }
    }

    void Update()
    {
        if (lineRenderers.Length > 0)
        {
            if (fadeInOnStartForDuration)
            {
                // After duration seconds a fade out starts once, and the state check keeps it from
                // restarting each frame. This also happens from NONE, when no fade in was started.
                if (m_trailDurationTimer < duration)
                {
                    m_trailDurationTimer += Time.deltaTime;
                }
                else
                {
                    if (fadeState != FadeState.FADED_OUT && fadeState != FadeState.FADING_OUT && !Finished)
                    {
                        FadeOutTrails();
                    }
                }
            }

            if (fadeState == FadeState.FADING_IN)
            {
                if (m_fadeInTrailTimer < trailFadeInDuration)
                {
                    m_fadeInTrailTimer += Time.deltaTime;
					// Fraction of the fade done: a duration of 0.2 with a deltaTime of 0.05 gives
					// 0.25 after one frame, so width is 0.25 × 1.5 = 0.375.
					m_fadeInTimerFact = Mathf.Clamp01 (m_fadeInTrailTimer / trailFadeInDuration);

                    for (int i = 0; i < lineRenderers.Length; ++i)
                    {
                        if (lineRenderers[i])
                        {
                            lineRenderers[i].widthMultiplier = m_fadeInTimerFact * maxWidth;
                       }
                    }
                }
                else
                {
                    // Once the timer reaches the duration, the width snaps to exactly maxWidth and
                    // the state settles.
                    for (int i = 0; i < lineRenderers.Length; ++i)
                    {
                        if (lineRenderers[i])
                        {
                            lineRenderers[i].widthMultiplier = maxWidth;
                        }
                    }
                    fadeState = FadeState.FADED_IN;
                }
            }

            if (fadeState == FadeState.FADING_OUT)
            {
                if (m_fadeOutTrailTimer < trailFadeOutDuration)
                {
                    m_fadeOutTrailTimer += Time.deltaTime;
					m_fadeOutTimerFact = Mathf.Clamp01 (m_fadeOutTrailTimer / trailFadeOutDuration);

                    for (int i = 0; i < lineRenderers.Length; ++i)
                    {
                        if (lineRenderers[i])
                        {
                            lineRenderers[i].widthMultiplier = maxWidth - m_fadeOutTimerFact * maxWidth;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < lineRenderers.Length; ++i)
                    {
                        if (lineRenderers[i])
                        {
                            lineRenderers[i].widthMultiplier = 0f;
                        }
                    }
                    fadeState = FadeState.FADED_OUT;
                }
            }


            if (!Finished)
            {
                if (m_startFX)
                {
                    // Endpoint effects follow the line ends every frame, and the origin falls back
                    // to this object's position.
                    m_startFX.gameObject.transform.position = origin == null ? transform.position : origin.transform.position;
                }

                if (m_endFX)
                {
                    m_endFX.gameObject.transform.position = TargetTransform == null ? target : TargetTransform.position;
                }

                for (int i = 0; i < lineRenderers.Length; ++i)
                {
                    if (lineRenderers[i] != null)
                    {
                        lineRenderers[i].positionCount = 2;
                        lineRenderers[i].SetPosition(0, origin == null ? transform.position : origin.transform.position);
                        // The end point is written only while target is non-zero, even when
                        // TargetTransform is set.
                        if (target != Vector3.zero)
                        {
                           lineRenderers[i].SetPosition(1, TargetTransform == null ? target : TargetTransform.position);
                        }

                        if (fadeState == FadeState.FADED_IN)
                        {
                            lineRenderers[i].widthMultiplier = maxWidth;
                        }

                        if (fadeState == FadeState.FADED_OUT)
                        {
                            lineRenderers[i].widthMultiplier = 0f;
                        }
                    }
                }
            }
            else
            {
                // Finished trails drop their points and are disabled; FadeInTrails enables them
                // again.
                for (int i = 0; i < lineRenderers.Length; ++i)
                {
                    if (lineRenderers[i] != null)
                    {
                        lineRenderers[i].positionCount = 0;
                        lineRenderers[i].enabled = false;
                    }
                }
            }
        }
    }

    public void FadeInTrails()
    {
        fadeState = FadeState.FADING_IN;
        m_fadeInTrailTimer = 0f;
        m_fadeOutTrailTimer = trailFadeOutDuration;
        m_trailDurationTimer = 0f;

        // Effects from an earlier fade in are faded out over 3 seconds before new ones replace
        // them.
        if (m_startFX)
        {
            m_startFX.FadeOut(FX.ComponentMask.All, 3f);
        }

        if (m_endFX)
        {
            m_endFX.FadeOut(FX.ComponentMask.All, 3f);
        }

		if (onStartPointFX) {
			// New endpoint effects spawn at this object, and Update then moves them to the line
			// ends.
			m_startFX = FX.Spawn (onStartPointFX, this.transform.position, Quaternion.identity).GetComponent<FX> ();
		}

		if (onEndPointFX) {
			m_endFX = FX.Spawn (onEndPointFX, this.transform.position, Quaternion.identity).GetComponent<FX> ();
		}

        for (int i = 0; i < lineRenderers.Length; ++i)
            if (lineRenderers[i])
            {
                // With no fade-in time, the width is set at once and the next Update moves
                // straight to FADED_IN.
                if (trailFadeInDuration <= 0f)
                {
                    lineRenderers[i].widthMultiplier = maxWidth;
                }
               lineRenderers[i].enabled = true;
            }
    }
    public void FadeOutTrails()
    {
        // Ignored while a fade out is running, since only then is the timer below its duration.
        if (m_fadeOutTrailTimer < trailFadeOutDuration)
        {
            return;
        }
        fadeState = FadeState.FADING_OUT;
        m_fadeOutTrailTimer = 0f;

        // Across these four checks, each existing endpoint effect gets a single FadeOut over 3
        // seconds, whether or not its prefab field is still set.
        if (m_startFX && !onStartPointFX)
        {
            m_startFX.FadeOut(FX.ComponentMask.All, 3f);
        }

        if (m_endFX && !onEndPointFX)
        {
            m_endFX.FadeOut(FX.ComponentMask.All, 3f);
        }

        if (onStartPointFX && m_startFX)
        {
            m_startFX.FadeOut(FX.ComponentMask.All, 3f);
        }

        if (onEndPointFX && m_endFX)
        {
            m_endFX.FadeOut(FX.ComponentMask.All, 3f);
        }

        // With no fade-out time, the width drops at once and the next Update marks the trail
        // FADED_OUT.
        if (trailFadeOutDuration <= 0f)
        {
            for (int i = 0; i < lineRenderers.Length; ++i)
                if (lineRenderers[i])
                {
                    lineRenderers[i].widthMultiplier = 0f;
                }
        }

    }

    public void Ping(int index)
    {
        // Out-of-range indexes are ignored. The ping goes to an RFX4_ShaderColorGradient on that
        // renderer's object, if one is there.
        if (index >= lineRenderers.Length)
        {
            return;
        }

        LineRenderer lineRenderer = lineRenderers[index];
        if (lineRenderer)
        {
            RFX4_ShaderColorGradient colorGradinet = lineRenderer.GetComponent<RFX4_ShaderColorGradient>();
            if (colorGradinet)
            {
                colorGradinet.Ping();
            }
        }
    }

    public void SetChainTiling(Vector3 from, Vector3 to, Material instancedMaterial)
    {
        float dist = Vector3.Distance(from, to);
        // Repeats the main texture once per lineTilingMultiplierByDistance units: a 6.28-unit
        // chain with 3.14 gives an X tiling of 2.
        instancedMaterial.SetTextureScale("_MainTex", new Vector2(dist / lineTilingMultiplierByDistance, 1f));
    }
}
