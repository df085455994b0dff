/*
 * Abstract hooks: the first may edit the bone list, the second receives the remaining spawned
 * actors.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class SeparateListener:MonoBehaviour
{
	public abstract void OnSeparateStart(ref List<SeparateRPGSkill.SeparableBone> bones);
	public abstract void OnSeparateDestroyed(HashSet<Actor> remainingSpawns);
}
