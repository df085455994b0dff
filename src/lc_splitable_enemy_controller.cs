/*
 * Holds a count of dead splitters, which Reset puts back to zero.
 */
using UnityEngine;

public class lc_splitable_enemy_controller : MonoBehaviour
{
	[HideInInspector]
	public int deadSplittersCount = 0;
	
	public void Reset()
	{
		deadSplittersCount = 0;
	}
}
