/*
 * Its RequireComponent makes Unity add a NavMeshObject to the same GameObject.
 */
using NavMeshExtension;
using UnityEngine;

[RequireComponent(typeof(NavMeshObject))]
public class TricksterArea : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
