using UnityEngine;


[AddComponentMenu("Northwind Studio/Effects/Footstep Controller")]
/** Put this scipt on TERRAIN. It requires only 4 footstep-type
* to change - based on dominant texture under the feet in the
* TERRAIN.
*/
public sealed class FootstepController : MonoBehaviour  {


	/** FootstepType (Dirt, Gravel, etc...)
	 * for 1st layer in the terrain
	*/
	public FootstepManager.FootstepType type_1;

	/** FootstepType (Dirt, Gravel, etc...)
	 * for 2nd layer in the terrain
	*/
	public FootstepManager.FootstepType type_2;

	/** FootstepType (Dirt, Gravel, etc...)
	 * for 3rd layer in the terrain
	*/
	public FootstepManager.FootstepType type_3;

	/** FootstepType (Dirt, Gravel, etc...)
	 * for 4th layer in the terrain
	*/
	public FootstepManager.FootstepType type_4;

	Terrain m_terrain;

	public void Awake() {
		m_terrain = GetComponent<Terrain>();
	}

	/// <summary>
	/// Layer indices 0 to 3 map to type_1..type_4; any other index, or a missing Terrain (index
	/// stays 0 only when m_terrain exists), falls back to Default.
	/// </summary>
	public void SpawnFor(PawnController pawn, int foot) {
		// Without a Terrain component the index stays 0, so type_1 is used for every step.
		int dominantTexture = 0;
		if (m_terrain)
			dominantTexture = UnityUtils.GetTerrainDominantTexture(m_terrain, pawn.transform.position);

		var footstepType = FootstepManager.FootstepType.Default;
		switch (dominantTexture) {
		case 0:
			footstepType = type_1;
			break;
		case 1:
			footstepType = type_2;
			break;
		case 2:
			footstepType = type_3;
			break;
		case 3:
			footstepType = type_4;
			break;
		// Terrains with more than four layers give Default for layers beyond the fourth.
		default:
			break;
		}

		FootstepManager.Instance.Spawn(footstepType, pawn, foot);
	}
}
