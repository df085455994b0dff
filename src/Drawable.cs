/*
 * Base component that caches the object's MeshFilter in Start and reports the shared mesh's
 * bounding-box width and height in the mesh's own local units.
 */
using UnityEngine;

[RequireComponent (typeof (MeshCollider))]
public class Drawable : MonoBehaviour {
	[HideInInspector]
	public	bool		initialized = false;
	[HideInInspector]
	public	Shader		brushShader;

	private MeshFilter m_mesh;

	
	public virtual void Start(){
		m_mesh = gameObject.GetComponent<MeshFilter>();
	}


	/// <summary>
	/// Calculates and returns the size of the mesh
	/// </summary>
	public Vector2 GetSizeOfMesh()
	{
		Vector2 size = Vector2.zero;

		// Before Start has run, or when the object has no MeshFilter, the size stays (0, 0).
		if (m_mesh != null)
		{
			size.x = m_mesh.sharedMesh.bounds.size.x;
			size.y = m_mesh.sharedMesh.bounds.size.y;
		}
		
		return size;
	}
}
