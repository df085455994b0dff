/*
 * Spawns a dead pawn's splash effect at this trigger's position when its collider on a splashable
 * layer enters; living pawns and colliders without a PawnController spawn nothing.
 */
using UnityEngine;

public class WaterSplasher : MonoBehaviour
{
	public LayerMask splashable;

	private void OnTriggerEnter(Collider collider)
	{
		if (UnityUtils.IsInLayer(collider.gameObject.layer, splashable))
		{
			PawnController component = collider.GetComponent<PawnController>();
			if (component != null && component.isDead && component.onWaterSplashEffect != null)
			{
				GameObject gameObject = FX.Spawn(component.onWaterSplashEffect, base.transform.position, Quaternion.identity);
				// The name records the effect and this splasher so the instance can be traced in
				// the hierarchy.
				gameObject.name = $"Watersplash ({component.onWaterSplashEffect.name}) [by: {base.name}]";
			}
		}
	}
}
