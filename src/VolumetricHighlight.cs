/*
 * Fades the "_Intensity" material property of child meshes in and out when a collider tagged
 * "player" enters or leaves this trigger. Start caches each child material that has the property,
 * along with its original value, and then deactivates the children. SetVisible reactivates them at
 * zero intensity and starts a fade. Update advances the fade, and the end of a fade-out
 * deactivates the children again.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class VolumetricHighlight : MonoBehaviour
{
	protected enum FadeType
	{
		None,
		FadeIn,
		FadeOut
	}

	protected bool m_visible;

	public float fadeDuration = 0.2f;

	protected const string m_intensPropName = "_Intensity";

	/// <summary>
	/// SetIntensity scales each material's original intensity by a factor from 0 to 1.
	/// </summary>
	protected Dictionary<Material, float> m_originalIntensities = new Dictionary<Material, float>();

	protected HashSet<Material> m_materials = new HashSet<Material>();

	public string exitSceneName = string.Empty;

	protected FadeType m_fadeType;

	protected float m_fadeTimer;

	public bool visible => m_visible;

	private void Start()
	{
		foreach (Transform item in base.transform)
		{
			MeshRenderer component = item.GetComponent<MeshRenderer>();
			if (component)
			{
				// Renderer.materials returns this renderer's own material instances, so changing
				// them affects only this object.
				Material[] materials = component.materials;
				foreach (Material material in materials)
				{
					if (material.HasProperty(m_intensPropName))
					{
						m_materials.Add(material);
						m_originalIntensities.Add(material, material.GetFloat(m_intensPropName));
					}
				}
			}
			item.gameObject.SetActive(value: false);
		}
	}

	private void Update()
	{
		if (m_fadeType != FadeType.None)
		{
			UpdateFading();
		}
	}

	public void OnTriggerEnter(Collider collider)
	{
		// The tag comparison is exact and case-sensitive.
		if (!(collider.tag != "player"))
		{
			SetVisible(visible: true);
		}
	}

	public void OnTriggerExit(Collider collider)
	{
		if (!(collider.tag != "player"))
		{
			SetVisible(visible: false);
		}
	}

	public void SetVisible(bool visible)
	{
		// A repeated call for the current state is ignored. Reversing mid-fade restarts the timer,
		// and a fade-out starts from full intensity even if the fade-in had not finished.
		if (visible != m_visible)
		{
			m_visible = visible;
			if (visible)
			{
				SetEnabled(enabled: true);
				SetIntensity(0f);
				m_fadeType = FadeType.FadeIn;
			}
			else
			{
				m_fadeType = FadeType.FadeOut;
			}
			m_fadeTimer = 0f;
		}
	}

	private void SetIntensity(float intens)
	{
		foreach (Material material in m_materials)
		{
			material.SetFloat(m_intensPropName, intens * m_originalIntensities[material]);
		}
	}

	private void SetEnabled(bool enabled)
	{
		foreach (Transform item in base.transform)
		{
			item.gameObject.SetActive(enabled);
		}
	}

	private void UpdateFading()
	{
		float intens = 0f;
		switch (m_fadeType)
		{
		case FadeType.FadeIn:
			// The divisor is at least 0.01, so a zero duration does not divide by zero; 0.1 s into
			// a 0.2 s fade gives 0.5.
			intens = m_fadeTimer / Mathf.Max(fadeDuration, 0.01f);
			if (intens >= 1f)
			{
				intens = 1f;
				m_fadeType = FadeType.None;
			}
			break;
		case FadeType.FadeOut:
			intens = 1f - m_fadeTimer / Mathf.Max(fadeDuration, 0.01f);
			if (intens <= 0f)
			{
				intens = 0f;
				m_fadeType = FadeType.None;
				SetEnabled(enabled: false);
			}
			break;
		}
		SetIntensity(intens);
		// The timer advances after intensity is applied, so the first frame of a fade uses 0.
		m_fadeTimer += Time.deltaTime;
	}
}
