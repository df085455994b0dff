/*
 * Turns the object about its own up axis by rotateSpeed degrees per second, only while the game is
 * in the real world.
 */
using UnityEngine;

public class ch1_st_puzzle_floor_rotate_inner : MonoBehaviour 
{
    /// <summary>
    /// The inspector limits this to -100 to 0, the opposite sign to the outer floor. At -80 and 60
    /// frames per second, each frame turns about -1.33 degrees.
    /// </summary>
    [Range(-100.0f,0.0f)]   
	public float rotateSpeed = -80.0f;
    
	// Update is called once per frame
	public void Update () 
	{
        if(Script.isRealworld())
        {
		    gameObject.transform.Rotate (Vector3.up, Time.deltaTime * rotateSpeed);
		}
	}
}
