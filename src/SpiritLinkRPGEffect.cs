/*
 * An RPGEffect whose Apply reports success without changing the actor or status.
 */
using UnityEngine;


public sealed class SpiritLinkRPGEffect : RPGEffect {

	public override bool Apply (RPGActor actor, RPGEffectStatus status)
	{
		return true;
	}
}
