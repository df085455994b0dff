/*
 * Forwards trigger entries on this object to the assigned parent projectile, if any.
 */
using UnityEngine;

public class ProjectileCollisionProxy : MonoBehaviour
{
	public Projectile parent;

	#region Events

	void OnTriggerEnter(Collider c)
	{
		if (parent)
		{
			parent.OnTriggerEnter(c);
		}
	}

	#endregion
}
