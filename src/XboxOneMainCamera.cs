using UnityEngine;

/// <summary>
/// Script of the upscaling camera: holds the low-resolution frame and the material that draws it
/// to the screen. Nothing is drawn without a renderer.
/// </summary>
public class XboxOneMainCamera : MonoBehaviour
{
	public RenderTexture screenTexture;
	public Material screenMaterial;
}
