using UnityEngine;

/// <summary>
/// Checks entering colliders for the player tag and takes no action either way.
/// </summary>
public class pr_rsm_tutorial_shift : Trigger {
	

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
		}
	}
		
	
}
