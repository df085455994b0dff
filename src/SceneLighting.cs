/*
 * Switches a scene between two sets of directional and ambient lights, real and shadow, or
 * crossfades between them. Awake caches the intensities the lights were authored with as targets.
 * The switch and fade methods scale those cached values rather than the lights' current ones, so
 * repeated switches never compound. Instance points at the last SceneLighting to wake.
 */
using UnityEngine;

public class SceneLighting : MonoBehaviour
{
	public static SceneLighting Instance;

	[Header("Real World")]
	public GameObject realDirectionalLight;
	public GameObject realAmbientLight;

	[Header("Shadow World")]
	public GameObject shadowDirectionalLight;
	public GameObject shadowAmbientLight;

	Light m_realDir;
	Light m_realAmb;

	Light m_dreamDir;
	Light m_dreamAmb;

	float m_realDirectionalIntensity;
	float m_realAmbientIntensity;

	float m_dreamDirectionalIntensity;
	float m_dreamAmbientIntensity;

	Animator m_lightAnimator;

	void Awake()
	{
		Instance = this;

		m_lightAnimator = GetComponent<Animator>();

		m_realDir = realDirectionalLight.GetComponent<Light>();
		m_realAmb = realAmbientLight.GetComponent<Light>();

		m_dreamDir = shadowDirectionalLight.GetComponent<Light>();
		m_dreamAmb = shadowAmbientLight.GetComponent<Light>();

		// Both sets are read here before anything zeroes them. A Refresh call made after a switch
		// reads the inactive set at 0 and would keep that set dark.
		RefreshForRealworld();
		RefreshForDreamworld();
	}

	public void DreamworldLighting()
	{
		realDirectionalLight.SetActive(false);
		realAmbientLight.SetActive(false);

		shadowDirectionalLight.SetActive(true);
		shadowAmbientLight.SetActive(true);

		m_realDir.intensity = 0.0f;
		m_realAmb.intensity = 0.0f;

		m_dreamDir.intensity = m_dreamDirectionalIntensity;
		m_dreamAmb.intensity = m_dreamAmbientIntensity;

		// The animator is optional. The switches turn it on, while FadeLighting keeps it on only
		// at the very ends of a fade.
		if (m_lightAnimator != null)
		{
			m_lightAnimator.enabled = true;
		}
	}

	public void RealworldLighting()
	{
		realDirectionalLight.SetActive(true);
		realAmbientLight.SetActive(true);

		shadowDirectionalLight.SetActive(false);
		shadowAmbientLight.SetActive(false);

		m_dreamDir.intensity = 0.0f;
		m_dreamAmb.intensity = 0.0f;

		m_realDir.intensity = m_realDirectionalIntensity;
		m_realAmb.intensity = m_realAmbientIntensity;

		if (m_lightAnimator != null)
		{
			m_lightAnimator.enabled = true;
		}
	}

	public void FadeLighting(float dreamFactor)
	{
		if (m_lightAnimator != null)
		{
			m_lightAnimator.enabled = dreamFactor < 0.001f || dreamFactor > 0.999f;
		}

		realDirectionalLight.SetActive(true);
		realAmbientLight.SetActive(true);

		shadowDirectionalLight.SetActive(true);
		shadowAmbientLight.SetActive(true);

		// Both sets stay active and their intensities add up to the cached values: dreamFactor
		// 0.25 puts the shadow lights at 25% and the real lights at 75%. Values outside 0 to 1 are
		// not clamped.
		float realFactor = 1.0f - dreamFactor;

		m_dreamDir.intensity = m_dreamDirectionalIntensity * dreamFactor;
		m_dreamAmb.intensity = m_dreamAmbientIntensity * dreamFactor;

		m_realDir.intensity = m_realDirectionalIntensity * realFactor;
		m_realAmb.intensity = m_realAmbientIntensity * realFactor;
	}

	/// <summary>
	/// Re-captures the current intensities as new targets, so call it only while the shadow lights
	/// are at full strength; the same holds for RefreshForRealworld and the real lights.
	/// </summary>
	public void RefreshForDreamworld()
	{
		m_dreamDirectionalIntensity = m_dreamDir.intensity;
		m_dreamAmbientIntensity = m_dreamAmb.intensity;
	}

	public void RefreshForRealworld()
	{
		m_realDirectionalIntensity = m_realDir.intensity;
		m_realAmbientIntensity = m_realAmb.intensity;
	}
}
