/*
 * Replays an AudioSource after a random delay once it stops, when manual looping is on, and turns
 * the source on or off by comparing the camera's squared distance with the source's squared max
 * distance.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class AmbientSound : MonoBehaviour {

	public RandomFloat loopDelay = new RandomFloat(0f, 0f);

	[Header("Manual looping")]
	[FormerlySerializedAs("loop")]
	public bool manualLoop = false;

	[Header("Distance check")]
	public bool disableOnMaxDistance = true;

	protected AudioSource m_source = null;
	protected float m_delayTimer = 0f;
	float m_maxDistanceSq = 0f;

	void Start() {
		m_source = GetComponent<AudioSource>();
		if (m_source != null) {
			if (manualLoop) {
				m_source.loop = false;
			}
			// Only a nearly fully 3D source gets a distance cap. For a 2D or mixed source the
			// distance check is turned off, because m_maxDistanceSq would stay 0 and every
			// distance would disable it.
			if (m_source.spatialBlend > 0.99f) {
				m_maxDistanceSq = Utils.Squared(m_source.maxDistance);
			} else if (disableOnMaxDistance) {
				disableOnMaxDistance = false;
			}
		}
	}
	
	void Update () {
		if (m_source == null)
			return;
		if (manualLoop && !m_source.isPlaying) {
			m_delayTimer += Time.deltaTime;
			if (m_delayTimer >= loopDelay.value) {
				m_delayTimer = 0f;
				loopDelay.Randomize();
				m_source.Play();
			}
		}
		// Do distance check
		if (disableOnMaxDistance && Game.Instance.isometricCamera != null) {
			float dist = Utils.DistanceSq(Game.Instance.isometricCamera.transform.position, transform.position);
			bool doEnable = dist < m_maxDistanceSq;
			if (m_source.enabled != doEnable) {
				m_source.enabled = doEnable;
			}
		}
	}
}
