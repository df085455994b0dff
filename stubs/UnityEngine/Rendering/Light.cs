// Stand-in of the Unity engine: Light (type, intensity, colour, range and shadows kept as values; nothing is lit).
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public float intensity { get; set; } = 1f;
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public float range { get; set; } = 10f;
        public LightShadows shadows { get; set; } = LightShadows.None;
        /// <summary>True for a light baked into lightmaps; none is baked here unless set.</summary>
        public bool isBaked { get; set; }
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
}
