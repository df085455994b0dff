/*
 * Drives a parallax effect by writing a camera position into the shared material's _CameraPosition
 * property. The position is first rotated into this object's local orientation and then divided
 * per axis by damping. It runs every frame, in play and in the editor, and also during scene-view
 * gizmo drawing.
 */
using UnityEngine;


[ExecuteInEditMode]
[RequireComponent (typeof(MeshRenderer))]
public class ParallaxScroller : Drawable
{
	const float DefaultStrenght = 80f;

	Material 	material;
	int 		m_cameraPositionID;

	public Vector3	damping = new Vector3(DefaultStrenght, DefaultStrenght, DefaultStrenght);


	public override void Start ()
	{
		base.Start ();
		material = GetComponent<MeshRenderer>().sharedMaterial;

		// The property ID is looked up once here and reused by every Setup call.
		m_cameraPositionID = Shader.PropertyToID( "_CameraPosition");
	}


	public void Update() {
		if(Game.Instance && Game.Instance.isometricCamera) {
			Setup(Game.Instance.isometricCamera.transform.position);
		}
	}

	void OnDrawGizmos()
	{	
		// Only cameras other than the main camera, such as the scene view's, feed the material
		// here.
		if(Camera.current != Camera.main) {
			Setup(Camera.current.transform.position);
		}
	}

	void Setup(Vector3 position) {
		if (material)
		{
			position = Quaternion.Inverse(transform.rotation) * position;
			// Example: with damping (80, 80, 80), a rotated position of (160, 0, 40) is written as
			// (2, 0, 0.5). Larger damping therefore gives slower parallax.
			material.SetVector(m_cameraPositionID, new Vector4(position.x / damping.x, position.y / damping.y, position.z / damping.z));
		}
	}
}
