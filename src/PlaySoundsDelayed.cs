/*
 * Restarts each enabled AudioSource in audios so that it plays once after its own delay in
 * seconds, stopping any playback already running.
 */
using UnityEngine;

public sealed class PlaySoundsDelayed : MonoBehaviour {
    [System.Serializable]
	public class Entry {
		public AudioSource source;
		public float delay;
	}

	public Entry[] audios;

	void Start() {
		if (audios != null) {
			foreach (var entry in audios) {
				if (entry != null && entry.source != null && entry.source.enabled) {
					entry.source.playOnAwake = false;
					if (entry.source.isPlaying)
						entry.source.Stop();
					// Playback starts from the beginning of the clip after delay seconds.
					entry.source.enabled = true;
					entry.source.PlayDelayed(entry.delay);
				}
			}
		}
	}
}
