/*
 * Kills any collider tagged "enemy" that it touches, as long as it carries an AIController.
 * Colliders without that tag or component are ignored.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////
public class ch3_dur_cs_02_boulder : MonoBehaviour
{
	public void OnTriggerEnter( Collider col )
	{
		if ( col.CompareTag("enemy") )
		{
			AIController ai = col.GetComponent<AIController>();
			if ( ai )
			{
				ai.Kill();
			}
		}
	}
}
