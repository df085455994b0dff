/*
 * Each frame turns this object toward a body marker of Game.player.
 */
using UnityEngine;

public class FaceToPlayer : MonoBehaviour 
{
	public Actor.BodyMarker marker = Actor.BodyMarker.BodyCenter;

	private void Update()
	{
		transform.LookAt(Game.player.GetBodyMarker(marker), Vector3.up);
	}
}
