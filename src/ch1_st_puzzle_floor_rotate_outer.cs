/*
 * Turns the object about its own up axis by rotateSpeed degrees per second, only while in the real
 * world.
 */
using UnityEngine;

public class ch1_st_puzzle_floor_rotate_outer : MonoBehaviour 
{
	/// <summary>
	/// The inspector limits this to 0 to 100. At 60 degrees per second, a full turn takes 6
	/// seconds.
	/// </summary>
	[Range(0.0f,100.0f)]   
	public float rotateSpeed = 60.0f;
    
	// Update is called once per frame
	public void Update () 
	{
        if(Script.isRealworld())
        {
		    gameObject.transform.Rotate (Vector3.up, Time.deltaTime * rotateSpeed);
		}
	}
}
