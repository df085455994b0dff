/*
 * A billboard: each frame it rotates the object so that it lies parallel to the isometric camera's
 * view plane. Its forward follows the camera's back direction, or the camera's forward when
 * reverseFace is set. Its up follows the chosen camera axis.
 */
using UnityEngine;

public sealed class FaceToCamera : MonoBehaviour 
{
    public enum Axis
    {
        up,
        down,
        left,
        right,
        forward,
        back
    }

    public bool reverseFace = false;
	public Axis axis;

	//===============================================================================
	//===============================================================================
	//===============================================================================

    public Vector3 GetAxis(Axis refAxis)
	{
		// Up and any unlisted value fall through to Vector3.up.
		switch (refAxis)
		{
			case Axis.down:		return Vector3.down;
			case Axis.forward:	return Vector3.forward;
			case Axis.back:		return Vector3.back;
			case Axis.left:		return Vector3.left;
			case Axis.right:	return Vector3.right;
		}
		
		return Vector3.up;
	}

    public void Update()
    {
        // Looks one unit along the camera's back vector instead of at the camera, so every
        // billboard shares the camera's rotation.
        Vector3 position = transform.position + Game.Instance.isometricCamera.transform.rotation * (reverseFace ? Vector3.forward : Vector3.back);
		// Rotates the chosen axis into camera space so the sprite's up tracks the camera's roll.
		Vector3 axis = Game.Instance.isometricCamera.transform.rotation * GetAxis(this.axis);

         transform.LookAt(position, axis);
    }
}
