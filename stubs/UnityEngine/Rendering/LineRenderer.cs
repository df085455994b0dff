// Stand-in of the Unity engine: LineRenderer (positions and width kept as values; nothing is drawn).
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        /// <summary>
        /// Both positions start at zero here, while Unity's default second position is (0, 0, 1).
        /// </summary>
        Vector3[] _positions = new Vector3[2];

        public int positionCount
        {
            get { return _positions.Length; }
            set
            {
                var a = new Vector3[value < 0 ? 0 : value];
                for (int i = 0; i < a.Length && i < _positions.Length; i++) a[i] = _positions[i];
                _positions = a;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            var a = (Vector3[])_positions.Clone();
            a[index] = position;
            _positions = a;
        }

        public float widthMultiplier { get; set; } = 1f;
        public AnimationCurve widthCurve { get; set; } = new AnimationCurve();
    }
}
