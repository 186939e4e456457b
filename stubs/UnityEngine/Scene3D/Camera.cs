// Stand-in for UnityEngine.Camera (Unity engine): holds its settings and does Unity's real projection math
// (perspective or orthographic, looking along transform.forward; screen space in pixels from the bottom-left, z = depth in world units).
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public RenderTexture targetTexture;
        Rect viewport = new Rect(0f, 0f, 1f, 1f);
        float? aspectOverride;

        static Camera cachedMain;
        static int cachedFrame = -1;

        // The first enabled camera tagged "MainCamera" among active objects.
        public static Camera main
        {
            get
            {
                if (cachedFrame == Time.frameCount && IsMain(cachedMain)) return cachedMain;
                cachedMain = Object.FindObjectsOfType<Camera>().FirstOrDefault(IsMain);
                cachedFrame = Time.frameCount;
                return cachedMain;
            }
        }
        static bool IsMain(Camera c) { return c != null && c.isActiveAndEnabled && c.CompareTag("MainCamera"); }
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>(); } }
        public static int allCamerasCount { get { return allCameras.Length; } }

        public Rect rect { get { return viewport; } set { viewport = value; } }
        public Rect pixelRect
        {
            get
            {
                float x0 = Mathf.Clamp01(viewport.xMin), x1 = Mathf.Clamp01(viewport.xMax), y0 = Mathf.Clamp01(viewport.yMin), y1 = Mathf.Clamp01(viewport.yMax);
                return new Rect(x0 * Screen.width, y0 * Screen.height, (x1 - x0) * Screen.width, (y1 - y0) * Screen.height);
            }
            set { viewport = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }
        public int pixelWidth { get { return Mathf.RoundToInt(pixelRect.width); } }
        public int pixelHeight { get { return Mathf.RoundToInt(pixelRect.height); } }
        public float aspect
        {
            get { if (aspectOverride.HasValue) return aspectOverride.Value; Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; }
            set { aspectOverride = value; }
        }
        public void ResetAspect() { aspectOverride = null; }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (!orthographic) return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
                float h = orthographicSize, w = h * aspect;
                return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
            }
        }
        // World to view space in OpenGL's convention (the camera looks along -Z), as Unity reports it.
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
                m.m20 = -m.m20; m.m21 = -m.m21; m.m22 = -m.m22; m.m23 = -m.m23;
                return m;
            }
        }
        public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }

        // Camera space here: x right, y up, z forward (depth), from the camera's position and rotation (scale ignored).
        Vector3 ToCamera(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
        Vector3 FromCamera(Vector3 local) { return transform.position + transform.rotation * local; }
        float HalfHeightAt(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = ToCamera(position);
            float h = orthographic ? orthographicSize : c.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), w = h * aspect;
            return new Vector3(0.5f + 0.5f * c.x / w, 0.5f + 0.5f * c.y / h, c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeightAt(position.z), w = h * aspect;
            return FromCamera(new Vector3((position.x * 2f - 1f) * w, (position.y * 2f - 1f) * h, position.z));
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        // Rays start on the near plane and go through the point (along forward for an orthographic camera).
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 start = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(start, orthographic ? transform.forward : start - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }
}
