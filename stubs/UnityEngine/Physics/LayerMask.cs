// Stand-in of the Unity engine: LayerMask (a bit mask of layers) and the fixed table of layer names.
namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers keep their indices; the game's own layer names follow from 8 on.
        static readonly string[] s_names = new string[32]
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "player", "ally", "enemy", "npc", "object", "items", "wall", "terrain",
            "wreck", "ragdoll", "trigger", "decal", "tesselation", "ignore_attack", "npc_ignore_camera", "enemy_ignore",
            "default_disabled_xray", "inventory_fx", "", "", "", "", "", "",
        };

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < s_names.Length; i++)
                if (s_names[i].Length > 0 && s_names[i] == layerName) return i;
            return -1;
        }
    }
}
