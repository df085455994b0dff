/*
 * Moves the arrow straight along its facing at `speed` units per second, and drops any hit on an
 * object in the "ignore_attack" layer.
 */
using UnityEngine;

public sealed class ArrowProjectile : Projectile
{
	protected override void UpdateMovement()
	{
		transform.position = transform.position + transform.forward * Time.deltaTime * speed;
	}

	protected override void Hit( GameObject go, Vector3 position )
	{
		if( go.layer == LayerMask.NameToLayer( "ignore_attack" ) ) return;
		base.Hit( go, position );
	}
}
