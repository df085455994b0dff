/*
 * Destroys any object that collides with this object's collider.
 */
using UnityEngine;

public class ActorFxDestroyer : MonoBehaviour {

	public void OnCollisionEnter(Collision col)
	{
		Destroy(col.gameObject);
	}
}
