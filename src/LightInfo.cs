using UnityEngine;


/// <summary>
/// Class holds original intensity of the light. Used by FX class to store original values during the Initialize method
/// of the FX instance
/// </summary>
public class LightInfo
{
	public Light light;
	public float origIntensity;

	public LightInfo(Light l)
	{
		light = l;
	}
}
