using UnityEngine;


/// <summary>
/// Class holds original settings of the ParticleSystem. Used by FX class to store original particle system setting during the Initialize method
/// of the FX instance
/// </summary>
public class ParticleInfo
{
	public ParticleSystem particles;
	public bool origEmission;
	public bool origLoop;
	public ParticleSystem.MinMaxGradient origColorOverLifeTime ;  
	public ParticleSystem.MinMaxGradient origColorOverLifeTimeTrail;  
	public ParticleSystem.MinMaxGradient origColorOverTrail;  

	public ParticleInfo(ParticleSystem ps)
	{
		particles = ps;
	}
}
