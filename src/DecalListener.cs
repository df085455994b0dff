/// <summary>
/// Abstract callback type with a single hook, OnDecalRemoved, that receives the removed Decal.
/// </summary>
abstract public class DecalListener {

	//
	// API
	//
	abstract public void OnDecalRemoved(Decal decal);
}
