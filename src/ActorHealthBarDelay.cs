/*
 * Plain data pairing an actor GameObject with a float time value.
 */
using UnityEngine;

public class ActorHealthBarDelay
{
	public GameObject actor;

	public float hideInitTime;
}
