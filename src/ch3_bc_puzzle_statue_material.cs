/*
 * Stores, for each statue face renderer, the glow materials set in the inspector, plus hidden
 * arrays for original and instanced materials, and holds data only.
 */
using UnityEngine;

public class ch3_bc_puzzle_statue_material : MonoBehaviour
{
    [System.Serializable]
    public struct MaterialFaceEntry
    {
        public Renderer renderer;
        public Material[] glowMaterails;

        [HideInInspector]
        public Material[] originalMaterials;
        [HideInInspector]
        public Material[] materialInstances;
    }

    public MaterialFaceEntry[] faceMaterialEntries;


}
