/*
 * Spawns the assigned onHit FX at the given transform, if one is set.
 */
using UnityEngine;

public class OnHitScript : MonoBehaviour
{
	public FX onHit;
	
	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}

	public void OnHit(Transform pos)
	{
		if (onHit)
		{
		    FX.Spawn(onHit, pos, false, true);
		}
	}
}
