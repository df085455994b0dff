/*
 * Each frame turns this object toward a body marker of target, keeping world up.
 */
using UnityEngine;

public class FaceToActor : MonoBehaviour 
{
	public Actor target;
	public Actor.BodyMarker marker = Actor.BodyMarker.BodyCenter;

	private void Update()
	{
		transform.LookAt(target.GetBodyMarker(marker), Vector3.up);
	}
}
