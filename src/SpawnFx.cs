using UnityEngine;

[AddComponentMenu("Northwind Studio/Effects/Spawn FX")]
/** Spawn FX on OnSpawn of this script position at Transform's position,
 * using GameObject's rotation.
 *
 * Spawned by default as temporary object. This mean you don't have to care
 * about lifetime of the FX, and it would be automatically swept to the pool,
 * when it's lifetime expires.
*/
public sealed class SpawnFx : MonoBehaviour {
    /** FX component to spawn.
     *
     * It's automatically spawned from a pool.
    */
    public FX fx;

    /** Spawn asset at transform position. rotation is applied as well */
	public void OnSpawn() {
        if (fx)
			FX.Spawn (fx, transform, false, true);
	}
}
