/*
 * Pulses the emission of every material under this object. Awake collects the distinct material
 * instances of all child renderers and records each one's starting _EmissionColor. Update rescales
 * those stored colors by a curve value every frame, and OnDestroy destroys the instances.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Simple animated emission for all mesh renderer materials
/// </summary>
public sealed class EmissionAnimation : MonoBehaviour
{
	[Tooltip("Speed of animation")]
	[Range(0f,2f)]
	public float speed=1f;
    
	[Tooltip("Intensity curve multiplier")]
	[Range(0f,10f)]
	public float intensityScale=2f;

	[Tooltip("Intensity animation curve")]
	public AnimationCurve intensityCurve = new AnimationCurve();

	/// <summary>
	/// Allows to emmission for each material
	/// </summary>
	HashSet<Material> m_materials = new HashSet<Material>();
    Dictionary<Material, Color> m_emissionColors = new Dictionary<Material, Color>();
    
    void Awake()
	{
		Renderer[] rds = GetComponentsInChildren<Renderer>();
				
		foreach (Renderer rd in rds)
		{
			Material[] mats = rd.materials;
			
			foreach (Material mat in mats)
			{
				m_materials.Add(mat);
			}
        }

        // Base colors are captured once here, so Update always scales from the original value and
        // never compounds; materials added later are not tracked.
        foreach (Material mat in m_materials)
        {
            m_emissionColors.Add( mat, mat.GetColor("_EmissionColor") );
        }
      }

	void OnDestroy()
	{
		foreach (Material mat in m_materials)
        {
            if (mat != null) Destroy(mat);
        }

		m_materials.Clear();
	}

	void Update()
	{
        // Uses real time, so changing timeScale does not change the pulse, and negative curve
        // values clamp to 0. A curve value of 0.5 times a scale of 2 gives 1, the original color.
        float intensity = Mathf.Max(0f, intensityCurve.Evaluate(Time.realtimeSinceStartup * speed) * intensityScale);

		foreach (Material mat in m_materials)
		{
            Color col = m_emissionColors[mat];
            col.r *= intensity;
            col.g *= intensity;
            col.b *= intensity;
            mat.SetColor("_EmissionColor", col);
		}
	}
}
