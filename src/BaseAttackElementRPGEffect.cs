/*
 * Serializable data for one attack element option: granted types, on-hit effect, optional FX,
 * projectile, abilities and body-attached FX.
 */
using UnityEngine;

[System.Serializable]
public class BaseAttackElementRPGEffect
{
	public RPGActor.DamageType damageType;
	public RPGActor.ElementType elementType;
	public RPGEffect rpgEffect;
	public FX baseAttackFx;
	public Projectile baseProjectile;
	public AIController.SpecialAbilities[] specialAbillities;

	[Header("Attached FX")]
	public SlotFx attachedFx = new SlotFx(Actor.BodyMarker.BodyCenter, null);
}
