// Stand-in of the Unity engine: CullingGroup, BoundingSphere, CullingGroupEvent. Each frame, after the
// scripts' LateUpdate, the target camera tests the group's spheres against its view frustum (the same
// projection as Camera's conversions) and onStateChanged is called for every sphere whose visibility
// changed. All spheres start invisible, as in the engine. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class CullingGroup : System.IDisposable
    {
        public delegate void StateChanged(CullingGroupEvent sphere);

        static readonly List<CullingGroup> s_groups = new List<CullingGroup>();

        BoundingSphere[] _spheres = new BoundingSphere[0];
        int _count;
        bool[] _visible = new bool[0];

        public CullingGroup() { s_groups.Add(this); }

        internal static void ResetStatics() { s_groups.Clear(); }

        public Camera targetCamera { get; set; }
        public StateChanged onStateChanged { get; set; }

        /// <summary>The array is read each frame by reference, as in the engine.</summary>
        public void SetBoundingSpheres(BoundingSphere[] array)
        {
            _spheres = array ?? new BoundingSphere[0];
        }

        public void SetBoundingSphereCount(int count)
        {
            _count = count < 0 ? 0 : count;
        }

        public void Dispose()
        {
            s_groups.Remove(this);
            onStateChanged = null;
            targetCamera = null;
        }

        /// <summary>Called by a camera once a frame: evaluates the groups that target it.</summary>
        internal static void CullFor(Camera camera)
        {
            foreach (CullingGroup g in s_groups.ToArray())
                if ((object)g.targetCamera == camera && camera) g.Cull(camera);
        }

        void Cull(Camera camera)
        {
            int n = System.Math.Min(_count, _spheres.Length);
            if (_visible.Length < n) System.Array.Resize(ref _visible, n);
            for (int i = 0; i < n; i++)
            {
                bool now = camera.SphereInView(_spheres[i].position, _spheres[i].radius);
                if (now == _visible[i]) continue;
                _visible[i] = now;
                var handler = onStateChanged;
                if (handler != null) handler(new CullingGroupEvent(i, now, !now));
            }
        }
    }

    public struct BoundingSphere
    {
        public Vector3 position;
        public float radius;
        public BoundingSphere(Vector3 pos, float rad) { position = pos; radius = rad; }
    }

    public struct CullingGroupEvent
    {
        readonly int _index;
        readonly bool _isVisible, _wasVisible;

        internal CullingGroupEvent(int index, bool isVisible, bool wasVisible)
        {
            _index = index; _isVisible = isVisible; _wasVisible = wasVisible;
        }

        public int index { get { return _index; } }
        public bool hasBecomeVisible { get { return _isVisible && !_wasVisible; } }
        public bool hasBecomeInvisible { get { return !_isVisible && _wasVisible; } }
    }
}
