using UnityEngine;

/// <summary>
/// To be attached to an object in scene for manual culling rather than baked culling.
/// </summary>
public class ManuallyCulledObject : MonoBehaviour
{
	public CullingSphere cullingSphere;

	public void Awake()
	{
		// An assigned sphere wins. Otherwise one on the same object is used, and the field stays
		// null if there is none.
		if(!cullingSphere)
		{
			cullingSphere = GetComponent<CullingSphere>();
		}
	}
}
