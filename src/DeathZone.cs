/*
 * Kills any Actor whose collider enters this volume; Awake first resets the vertical scale to one.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class DeathZone : MonoBehaviour
{
	public void Awake()
	{
		Vector3 scale = transform.localScale;
		scale.y = 1.0f;

		transform.localScale = scale;
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		Actor actor = col.GetComponent<Actor>();

		if (actor)
		{
			actor.Kill(null);
		}
	}
}
