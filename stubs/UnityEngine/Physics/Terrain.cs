// Stand-in of the Unity engine: Terrain (activeTerrain, terrainData, materialTemplate) and TerrainData
// (size, alphamap size and splat weights), plain holders of their values.
namespace UnityEngine
{
    public class Terrain : Behaviour
    {
        // The first enabled terrain of an active object, or null.
        public static Terrain activeTerrain
        {
            get
            {
                foreach (Terrain t in FindObjectsOfType<Terrain>())
                    if (t != null && t.enabled && t.gameObject.activeInHierarchy) return t;
                return null;
            }
        }

        public TerrainData terrainData { get; set; }
        public Material materialTemplate { get; set; }
    }

    public class TerrainData : Object
    {
        float[,,] m_Alphamaps = new float[1, 1, 1] { { { 1f } } };

        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);
        public int alphamapWidth { get { return m_Alphamaps.GetLength(1); } }
        public int alphamapHeight { get { return m_Alphamaps.GetLength(0); } }

        // The block [y..y+height, x..x+width, layer] of the splat weights.
        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            int layers = m_Alphamaps.GetLength(2);
            float[,,] r = new float[height, width, layers];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    for (int l = 0; l < layers; l++)
                        r[j, i, l] = m_Alphamaps[y + j, x + i, l];
            return r;
        }
    }
}
