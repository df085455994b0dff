using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Northwind Studio/Effects/Play Random Sound")]
/// <summary>
/// Play one of many sounds at spawn time on random chance
/// </summary>
public sealed class PlayRandomSound : MonoBehaviour {
	public List<AudioSource> sounds = new List<AudioSource>();
	[Range(0, 100)]
	public int chancePlay = 100;

	/// <summary>
	/// Start this instance on random chance
	/// </summary>
	void Start() {
		if (sounds.Count > 0) {
			// Value is 0..99, so chancePlay 100 always plays and 0 never does.
			int value = Random.Range (0, 100);
			if (chancePlay > value) {
				int index = Random.Range (0, sounds.Count);
				if (sounds [index])
					sounds [index].Play ();
			}
		}
	}
}
