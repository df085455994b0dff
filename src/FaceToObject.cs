/*
 * Each frame turns this object toward target's position, keeping world up.
 */
using UnityEngine;

public class FaceToObject : MonoBehaviour 
{
	public GameObject target;

	private void Update()
	{
		transform.LookAt(target.transform.position, Vector3.up);
	}
}
