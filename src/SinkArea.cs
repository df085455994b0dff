/*
 * Inspector settings for an area that actors sink into: depth, slows and effects. Awake fetches
 * the NavMeshObject on the same GameObject.
 */
using NavMeshExtension;
using UnityEngine;

public class SinkArea : MonoBehaviour
{
	[Tooltip("Maximum sink depth.")]
	public float maximumDepth = -1f;

	[Tooltip("How much should this be deformed. 0=no tesselation, 1=TesselationManager.maxDepth")]
	[Range(0f, 1f)]
	public float tesselationDepthFactor;

	[Tooltip("How far from the edge the actor reaches maximum depth.")]
	public float distanceFactor = 1f;

	[Range(0f, 1f)]
	public float depthSlow;

	[Range(0f, 1f)]
	public float baseSlow = 0.1f;

	public FX wadeFX;

	public FX rollFX;

	public FX rollEventFX;

	public NavMeshObject navMeshObject;

	private void Awake()
	{
		// This replaces any value set in the inspector and leaves the field null when no such
		// component exists.
		navMeshObject = base.gameObject.GetComponent<NavMeshObject>();
	}
}
