/*
 * Destroys its whole GameObject duration seconds after Start, with Start running as a coroutine
 * that waits in scaled game time.
 */
using UnityEngine;
using System.Collections;

public class DestroyAfterDuration : MonoBehaviour 
{
	/// <summary>
	/// Seconds to wait; zero still waits until a later frame.
	/// </summary>
	public float duration = 1.0f;

	//===============================================================================
	//===============================================================================
	//===============================================================================

	IEnumerator Start()
	{
		yield return new WaitForSeconds(duration);
		Destroy(gameObject);
	}
}
