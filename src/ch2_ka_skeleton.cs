/*
 * Start and Update are both empty, so this component adds no behaviour.
 */
using UnityEngine;

public class ch2_ka_skeleton : MonoBehaviour 
{
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
	
	}
}
