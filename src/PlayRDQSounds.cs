/*
 * Plays random clips from audioClips at random intervals through one AudioSource instantiated from
 * audioSourcePrefab. Clips are drawn without repeats from a list of distinct clips, refilled once
 * it runs empty. Each play can be skipped by dialogue, cutscene or the real/dream settings, and is
 * placed on a random point of a horizontal ring around this object or the player. PlayNext
 * reschedules itself while the component is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayRDQSounds : MonoBehaviour
{
	
	List<AudioClip> m_freeToPlaySounds = new List<AudioClip>();
	AudioSource m_audioSource;

	public AudioClip[] audioClips;
	public RandomFloat interval;
	public Vector2 minMaxCircleRange;
	public GameObject audioSourcePrefab;
	public float yPositionOffset = 3f;

	[Tooltip ("Bypass platform setting of limiting the Audio Effects (only use for high priority effects!!!)")]
	public bool forceAudioEffects;

	public bool onlyInReal = false;
	public bool onlyInDream = true;
	public bool aroundPlayer = false;

	// Use this for initialization
	public void Start ()
	{
		if (!audioSourcePrefab)
			return;
		GameObject newSoundPlayer = (GameObject)Object.Instantiate (audioSourcePrefab, transform.position, Quaternion.identity);
		m_audioSource = newSoundPlayer.GetComponent<AudioSource> ();
		if (m_audioSource == null)
			return;

		if (!forceAudioEffects)
			Utils.ApplyAudioLimitations (m_audioSource);

		if (audioClips.Length > 0) {
			FillFreeToPlayList ();
			// The coroutine runs through Game.DoCoroutine, not this component, so the null check
			// after each wait ends the chain once this object is destroyed.
			Game.DoCoroutine (PlayNext ());
		}
	}

	public void OnDestroy ()
	{
		StopAllCoroutines ();
	}

	void FillFreeToPlayList ()
	{
		m_freeToPlaySounds.Clear ();
		for (int i = 0; i < audioClips.Length; ++i) {
			// Null and repeated entries are dropped, so each clip appears once per round.
			if (audioClips [i] != null && !m_freeToPlaySounds.Contains (audioClips [i])) {
				m_freeToPlaySounds.Add (audioClips [i]);
			}
		}
	}

	IEnumerator PlayNext ()
	{
		yield return new WaitForSeconds (interval.Randomize ());
		if (this == null)
			yield break;
		if (m_freeToPlaySounds.Count == 0) {
			FillFreeToPlayList ();
			if (m_freeToPlaySounds.Count == 0) {
				yield break;
			}
		}
		if (m_freeToPlaySounds.Count != 0) {
			AudioClip sound = m_freeToPlaySounds [Random.Range (0, m_freeToPlaySounds.Count - 1)];
			// Removing the chosen clip means no clip repeats until the list is refilled.
			m_freeToPlaySounds.Remove (sound);
			if (!Script.dialogue.isDialogue && !Script.cutscene.isCutscene) {
				bool doPlay = false;
				if (onlyInReal && !Game.isDreamworld)
					doPlay = true;
				if (onlyInDream && Game.isDreamworld)
					doPlay = true;
				// With both flags off the sound plays in either world.
				if (!onlyInReal && !onlyInDream)
					doPlay = true;
				if (doPlay && enabled) {
					Vector3 position = aroundPlayer ? Game.player.transform.position : transform.position;
					Vector3 pointInCircle = GetPointInCircleHorizontal (position, Random.Range(minMaxCircleRange.x, minMaxCircleRange.y));
					// The height comes from this object, not the ring centre, so with aroundPlayer
					// the player's height is ignored.
					pointInCircle.y = transform.position.y + yPositionOffset;

					m_audioSource.transform.position = pointInCircle;
					m_audioSource.clip = sound;
					m_audioSource.loop = false;
					m_audioSource.Play ();
				}

			}
			if (enabled) {
				Game.DoCoroutine (PlayNext ());
			}
		} else {
			enabled = false;
		}
	}

	Vector3 GetPointInCircleHorizontal(Vector3 center, float radius) {
		// Whole degrees from 0 to 360; example: radius 5 at 90 degrees leaves x unchanged and adds
		// 5 to z.
		int angle = Random.Range (0, 361);
		Vector3 pointInCircle = new Vector3 ();
		pointInCircle.x = center.x + radius * Mathf.Cos (angle * Mathf.Deg2Rad);
		pointInCircle.y = center.y;
		pointInCircle.z = center.z + radius * Mathf.Sin (angle * Mathf.Deg2Rad);
		return (pointInCircle);
	}
}
