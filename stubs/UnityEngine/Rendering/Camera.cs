// Stand-in of the Unity engine: Camera (settings kept as values; the screen/viewport/world conversions are a
// real pinhole or orthographic projection from the transform, field of view and Screen size; nothing is
// rendered).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Every camera made, in the order made (destroyed ones are dropped when met).
        static readonly List<Camera> s_cameras = new List<Camera>();

        float? _aspect;

        public Camera() { s_cameras.Add(this); }

        // Enabled cameras on active objects of a loaded scene, in the order they were made.
        static List<Camera> Live()
        {
            s_cameras.RemoveAll(c => c == null);
            return s_cameras.FindAll(c => c.enabled && c.gameObject != null && c.gameObject.IsLive && c.gameObject.activeInHierarchy);
        }

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public RenderTexture targetTexture { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        public DepthTextureMode depthTextureMode { get; set; }
        public bool allowHDR { get; set; } = true;
        public bool allowMSAA { get; set; } = true;
        public bool useOcclusionCulling { get; set; } = true;

        /// <summary>Width over height of the view, unless set.</summary>
        public float aspect
        {
            get { return _aspect ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
            set { _aspect = value; }
        }

        Rect pixelRect
        {
            get
            {
                // The whole target: the render texture if set, else the screen.
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(0f, 0f, w, h);
            }
        }

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        /// <summary>The first enabled camera tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Live())
                    if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>The camera rendering right now: nothing is rendered, so there is none.</summary>
        public static Camera current { get { return null; } }

        public static Camera[] allCameras
        {
            get { return Live().ToArray(); }
        }

        /// <summary>Nothing is drawn.</summary>
        public void Render() { }
        public void RenderWithShader(Shader shader, string replacementTag) { }
        public void SetTargetBuffers(RenderBuffer[] colorBuffer, RenderBuffer depthBuffer) { }

        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView; orthographic = other.orthographic; orthographicSize = other.orthographicSize;
            nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; cullingMask = other.cullingMask;
            depth = other.depth; targetTexture = other.targetTexture; clearFlags = other.clearFlags;
            backgroundColor = other.backgroundColor; renderingPath = other.renderingPath;
            depthTextureMode = other.depthTextureMode; allowHDR = other.allowHDR; allowMSAA = other.allowMSAA;
            useOcclusionCulling = other.useOcclusionCulling; _aspect = other._aspect;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
        }

        // ---- projection ----

        // Half extents of the view at distance 1 (perspective) or in world units (orthographic).
        void HalfExtents(out float halfW, out float halfH)
        {
            halfH = orthographic ? orthographicSize : (float)System.Math.Tan(fieldOfView * 0.5 * System.Math.PI / 180.0);
            halfW = halfH * aspect;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float halfW, halfH;
            HalfExtents(out halfW, out halfH);
            float sx = local.x / halfW, sy = local.y / halfH;
            if (!orthographic)
            {
                // A point behind the camera gets a negative depth, as in the engine.
                float z = Mathf.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
                sx /= z; sy /= z;
            }
            return new Vector3(sx * 0.5f + 0.5f, sy * 0.5f + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            float halfW, halfH;
            HalfExtents(out halfW, out halfH);
            float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f;
            Vector3 local = orthographic
                ? new Vector3(nx * halfW, ny * halfH, position.z)
                : new Vector3(nx * halfW * position.z, ny * halfH * position.z, position.z);
            return t.position + t.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect p = pixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewport(position));
        }

        Vector3 ScreenToViewport(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.width != 0f ? (position.x - p.x) / p.width : 0f,
                               p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
        }

        /// <summary>A ray from the near plane through the viewport point.</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            Transform t = transform;
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 dir = orthographic ? t.forward : (origin - t.position).normalized;
            return new Ray(origin, dir);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewport(position));
        }

        /// <summary>True when the sphere reaches into the view between the near and far planes.</summary>
        internal bool SphereInView(Vector3 center, float radius)
        {
            Transform t = transform;
            Vector3 p = Quaternion.Inverse(t.rotation) * (center - t.position);
            if (p.z + radius < nearClipPlane || p.z - radius > farClipPlane) return false;
            float halfW, halfH;
            HalfExtents(out halfW, out halfH);
            if (orthographic)
                return System.Math.Abs(p.x) <= halfW + radius && System.Math.Abs(p.y) <= halfH + radius;
            // Signed distances to the four side planes through the eye (outward normals).
            float nw = (float)System.Math.Sqrt(1f + halfW * halfW), nh = (float)System.Math.Sqrt(1f + halfH * halfH);
            return (p.x - p.z * halfW) / nw <= radius && (-p.x - p.z * halfW) / nw <= radius
                && (p.y - p.z * halfH) / nh <= radius && (-p.y - p.z * halfH) / nh <= radius;
        }

        // Player loop message: culling is done in the LateUpdate pass, the last before rendering would be.
        void LateUpdate()
        {
            CullingGroup.CullFor(this);
        }

        // ---- matrices ----

        /// <summary>Camera space looks down -z, as in the engine.</summary>
        public Matrix4x4 cameraToWorldMatrix
        {
            get { return Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(1f, 1f, -1f)); }
        }

        public Matrix4x4 worldToCameraMatrix { get { return cameraToWorldMatrix.inverse; } }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                float n = nearClipPlane, f = farClipPlane, halfW, halfH;
                HalfExtents(out halfW, out halfH);
                var m = new Matrix4x4();
                if (orthographic)
                {
                    m.m00 = 1f / halfW; m.m11 = 1f / halfH;
                    m.m22 = -2f / (f - n); m.m23 = -(f + n) / (f - n); m.m33 = 1f;
                }
                else
                {
                    m.m00 = 1f / halfW; m.m11 = 1f / halfH;
                    m.m22 = -(f + n) / (f - n); m.m23 = -2f * f * n / (f - n); m.m32 = -1f;
                }
                return m;
            }
        }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }

    [System.Flags]
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }
}
