/*
 * Drives the "_CutFactor" float on the particle renderer's material from the cutFactor curve over
 * one particle lifetime. Play reads loop and the constant start lifetime from the particle system
 * and activates the update; Update advances a timer and writes the curve value at the normalized
 * time. Stop, Reset and Pause change the timer or active flag, and in edit mode also drive the
 * particle system directly.
 */
using UnityEngine;
/// <summary>
/// ParticleMaskController can be used to controll the particle effect.
/// </summary>
[RequireComponent(typeof(ParticleSystemRenderer))]
[ExecuteInEditMode]
public class ParticleMaskController : MonoBehaviour
{
	public ParticleSystemRenderer particleSystemRenderer;
	public ParticleSystem particle;
	[EffectPersist]
	public AnimationCurve cutFactor = new AnimationCurve();
	/// <summary>
	/// Seconds since playback started; divided by _lifeTime to give the curve input.
	/// </summary>
	float m_animTimer = 0f;
	private double m_lastTime = 0;
	private bool m_active = false;
	private bool _loop = false;
	private float _lifeTime = 1.5f;

	void Update ()
	{
		// Stays zero, so in edit mode outside play the timer never advances.
		double deltaTime = 0;
		if (particleSystemRenderer) {
			if (!m_active)
				return;

			// In the editor the shared material is edited; in a build an instance material is
			// used.
			Material m = Application.isEditor ? particleSystemRenderer.sharedMaterial : particleSystemRenderer.material;

			float t = 0;
			// Past the lifetime a looping effect restarts from zero next frame; otherwise the
			// factor is held at 1.
			if (m_animTimer > _lifeTime) {
				if(_loop) {
					m_animTimer = 0;
				} else {
					m.SetFloat ("_CutFactor", 1f);
				}
			}
			else {
				if (Application.isEditor && !Application.isPlaying) {
					m_animTimer += (float)deltaTime;
				}
				else {
					m_animTimer += Time.deltaTime;
				}
				// Example: lifetime 1.5 and timer 0.75 give t = 0.5.
				t = m_animTimer / _lifeTime;
				float v = cutFactor.Evaluate (t);
				m.SetFloat ("_CutFactor", v);
			}
		}
	}

	public void Reset(bool resetMaterial = true) {
		m_animTimer = 0;
		if (resetMaterial) {
			Material m = Application.isEditor ? particleSystemRenderer.sharedMaterial : particleSystemRenderer.material;
			m.SetFloat ("_CutFactor", 0f);
		}
		if (Application.isEditor && !Application.isPlaying) {
			particle.Stop ();
		}
	}

	public void Play (bool fromStart = false)
	{
		if(particle) {
			_loop = particle.main.loop;
			_lifeTime = particle.main.startLifetime.constant;
		}

		// A finished one-shot effect restarts; an unfinished one resumes from its current time.
		if(!_loop && m_animTimer > _lifeTime) {
			m_animTimer = 0f;
		}
		
		m_active = true;
		if (fromStart)
			m_animTimer = 0.0f;

		if (Application.isEditor && !Application.isPlaying) {
			particle.Play ();
		}
	}

	public void Stop ()
	{
		Reset (false);
		m_active = false;
		// Reset(false) leaves the material, so the factor is cleared here explicitly.
		Material m = Application.isEditor ? particleSystemRenderer.sharedMaterial : particleSystemRenderer.material;
		m.SetFloat ("_CutFactor", 0f);
		if (Application.isEditor && !Application.isPlaying) {
			particle.Stop ();
			particle.Clear ();
		}
	}

	public void Pause()
	{
		// Only the flag changes, so a later Play resumes from the same time.
		m_active = false;
		if (Application.isEditor && !Application.isPlaying) {
			particle.Pause ();
		}
	}
}
