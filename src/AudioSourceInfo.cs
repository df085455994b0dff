using UnityEngine;


/// <summary>
/// Class holds original volume of the audio source. Used by FX class to store original values during the Initialize method
/// of the FX instance
/// </summary>
public class AudioSourceInfo
{
	public AudioSource source;
	public float origVolume;
	
	public AudioSourceInfo(AudioSource a)
	{
		source = a;
	}
}
