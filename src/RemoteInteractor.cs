/*
 * Passes an interaction from an actor on to the ObjectController in remote; hits, death and plain
 * interaction do nothing.
 */
using UnityEngine;

[RequireComponent(typeof(ObjectController))]
public class RemoteInteractor : ObjectScript
{
  public ObjectController remote;

    public override void OnHit(float damage)
    {

    }
    public override void OnDeath()
    {

    }
    public override void OnInteract()
    {

    }

	public override void OnInteractSource (Actor source)
	{
		if (remote)
		{
			remote.OnInteract (source);
		}
	}
}
