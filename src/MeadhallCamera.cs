/*
 * Registers every instance in a static set for as long as it exists, and switches off its attached
 * Camera in Awake so the camera stays off until something enables it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeadhallCamera : MonoBehaviour {
	public Camera camera;
	public VisualLevel.BuildingCategory buildingCategory = VisualLevel.BuildingCategory.None;
	public static HashSet<MeadhallCamera> meadhallCameras = new HashSet<MeadhallCamera>();

	void Awake()
	{
		camera = this.gameObject.GetComponent<Camera>();
		if(camera)
		{
			camera.enabled = false;
		}
		MeadhallCamera.meadhallCameras.Add(this);
	}

	void OnDestroy()
	{
		MeadhallCamera.meadhallCameras.Remove(this);
	}
}
