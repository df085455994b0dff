/*
 * Item whose targeting hooks return fixed answers: its own position as hit point, zero inner
 * sphere, and null for extra targettables and collider. The constructor only stores the icon.
 */
using UnityEngine;
using System.Collections.Generic;

public class Power : IItem
{
	public RPGActor.SkillSet skillSet;
	public List <uint> requiredLevel = new List<uint> ();

	public Power (Sprite icon)
	{
		this.icon = icon;
	}

	public override Vector3 GetHitPoint (Transform from)
	{
		return this.transform.position;
	}

	public override float GetInnerSphere ()
	{
		return 0.0f;
	}

	public override List<CullingSphere> GetExtraTargettables ()
	{
		return null;
	}

	public override Collider GetCollider ()
	{
		return null;
	}

	public override GameObject GetGameObject ()
	{
		return gameObject;
	}
}
