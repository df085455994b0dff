using UnityEngine;

[RequireComponent(typeof(FX))]
/** This class allows to disable Particles and Lights
 * based on current Player's Platform enum.
 *
 * You can define per particle-system GameObject, 
 * per Light Component the required platforms.
*/
public sealed class FxPlatformDisabler : MonoBehaviour {
	[System.Serializable]
    public class ParticleDisablerData {
		public GameObject particles;
		[BitMask(typeof(Platforms))]
		public Platforms platforms = Platforms.All;
	}

    public ParticleDisablerData [] particles;
    [BitMask(typeof(Platforms))]
	public Platforms lights = Platforms.All;

	/// <summary>
	/// Check if flags of p contains current platform
	/// </summary>
	/// <returns><c>true</c>, the p has the current platform, <c>false</c> otherwise.</returns>
    public static bool PlatformCanSpawn(Platforms p) {
		// Platforms is a flag set; any shared bit with the current platform allows spawning.
		return (p & Utils.CurrentPlatform()) != 0;
	}
}
