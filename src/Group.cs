/*
 * Requires groups to keep unit scale, asserting each axis in Awake before forcing the scale back
 * to one.
 */
using UnityEngine;

public class Group : MonoBehaviour 
{
	void Awake()
	{
		Utils.Assert(transform.localScale.x == 1.0f, "Scale must be one for groups!");
		Utils.Assert(transform.localScale.y == 1.0f, "Scale must be one for groups!");
		Utils.Assert(transform.localScale.z == 1.0f, "Scale must be one for groups!");

		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}

	void Update()
	{
	}
}
