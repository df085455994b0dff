// Stand-in of the Unity engine: TerrainCollider, answered as the box of its Terrain's size from the
// transform's position.
namespace UnityEngine
{
    public class TerrainCollider : Collider
    {
        internal override Shape WorldShape()
        {
            Terrain terrain = GetComponent<Terrain>();
            if (terrain == null || terrain.terrainData == null) return base.WorldShape();
            Vector3 size = terrain.terrainData.size;
            return Shape.Box(transform.position + size * 0.5f, Quaternion.identity, size * 0.5f);
        }
    }
}
