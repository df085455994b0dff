/*
 * Holds per-object sinking and slowdown factors and a wading effect for other code to read.
 */
using UnityEngine;

public class SinkableObject : MonoBehaviour {
	public float sinkFactor = 1.0f;
	public float slowdownFactor = 1.0f;
	public FX wadeFX;
}
