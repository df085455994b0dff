/*
 * Feeds a _Strength value to this object's material. Start takes a per-object material copy
 * (destroyed in OnDestroy), optionally sets an override _MainTex, and can take strength from a
 * parent SinkableObject. Update multiplies strength by a step factor for the foot styles and
 * writes the result only when it changes by more than 0.01.
 */
using UnityEngine;

public sealed class TesselationMask : MonoBehaviour
{
    public enum Style
    {
        Default     = 0,
        LeftFoot    = 1,
        RightFoot   = 2,
    }

    [Tooltip("The strength of tesselation mask.")]
    [Range(0f, 1f)]
    public float strength = 1f;

    [Tooltip("When checked, will inherit strength from Sinkable Object (sinkFactor).")]
    public bool inheritFromSinkObject = false;

    public Style style;

    public Texture2D overrideTexture;
    
    private MeshRenderer m_renderer;
    private Material m_material;
    private SinkableObject m_sinkableObject = null;

    /// <summary>
    /// Starts at 1, so a first value of 1 is never written and the material keeps its own value.
    /// </summary>
    private float m_prevStrength = 1f;

    private float m_stepTimer = 0f;
    private float m_stepDuration = 0.5f;
    private bool m_step = false;

    private static int m_idStrength = 0;

    private void Start()
    {
        // The ID is cached once for all instances, with 0 meaning it has not been looked up yet.
        if (m_idStrength == 0) m_idStrength = Shader.PropertyToID("_Strength");

        m_renderer = GetComponent<MeshRenderer>();
        // renderer.material gives this object its own copy, which this component owns and
        // destroys.
        m_material = m_renderer.material;

        if (overrideTexture != null)
        {
            m_material.SetTexture("_MainTex", overrideTexture);
        }

        if (inheritFromSinkObject)
        {
            m_sinkableObject = GetComponentInParent<SinkableObject>();
            
            if (m_sinkableObject)
            {
                // sinkFactor is copied once here; later changes to it are not picked up.
                strength = m_sinkableObject.sinkFactor;
            }
        }
    }

    private void OnDestroy()
    {
        if (m_material != null)
        {
            Destroy(m_material);

            m_material = null;
        }

    }

    private void Update()
    {
        float step = 1f;
        // Foot styles rest at 0.25. After ApplyStep, the factor ramps from 1 down to 0.25 over the
        // step duration; for example, 0.2 s into a 0.4 s step gives Lerp(0.25, 1, 0.5) = 0.625.
        // Default style always uses 1.
        if (style != Style.Default)
        {
            if (m_step)
            {
                m_stepTimer += Time.deltaTime;

                if (m_stepTimer >= m_stepDuration)
                {
                    m_stepTimer = 0f;
                    step = 0.25f;
                    m_step = false;
                }
                else
                {
                    step = Mathf.Lerp(0.25f, 1f, 1f - m_stepTimer / m_stepDuration);
                }
            }
            else
                step = 0.25f;
        }
        
        float strngth = strength * step;
        // Writes only when the value moves by more than 0.01, which avoids setting the material
        // every frame.
        if (m_renderer && !UnityUtils.FastApproximately(m_prevStrength, strngth, 0.01f))
        {
            m_material.SetFloat(m_idStrength, strngth);
            m_prevStrength = strngth;
        }
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
        if (m_renderer)
            m_renderer.enabled = active;
    }

    public void ApplyStep()
    {
        // Each step lasts 0.4 s, replacing the initial 0.5 s. Calling again during a step restarts
        // the ramp at full strength.
        m_stepDuration = 0.4f;
        m_stepTimer = 0f;
        m_step = true;
    }
}
