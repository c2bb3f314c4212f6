// Stand-ins for Unity's drawing components (Renderer and its kinds, MeshFilter, Camera, Light, ParticleSystem, Gizmos, Screen): they keep their state and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_Material;
        Material[] m_Materials;
        public bool enabled { get; set; } = true;
        /// <summary>
        /// True whenever the renderer is enabled and its object active; Unity's is true only while
        /// some camera, including the scene view, sees it.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }
        /// <summary>
        /// The same object as material: the getter makes a blank Material once and both names
        /// return it, unlike Unity, whose material gives this renderer its own copy of the shared
        /// one.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return m_Materials ?? new[] { material }; } set { m_Materials = value; if (value != null && value.Length > 0) m_Material = value[0]; } }
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        // The placeholder mesh it draws is a unit box: the bounds are that box placed and scaled by the transform.
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public bool updateWhenOffscreen { get; set; }
    }
    public class LineRenderer : Renderer
    {
        readonly Dictionary<int, Vector3> m_Points = new Dictionary<int, Vector3>();
        public bool useWorldSpace { get; set; } = true;
        public void SetVertexCount(int count) { positionCount = count; }
        public int positionCount { get; set; }
        public void SetPosition(int index, Vector3 p) { m_Points[index] = p; }
        public Vector3 GetPosition(int index) { return m_Points.TryGetValue(index, out Vector3 p) ? p : Vector3.zero; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
    }
    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool autodestruct { get; set; }
        public void Clear() { }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public class MeshFilter : Component
    {
        Mesh m_Mesh;
        public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh()); } set { m_Mesh = value; } }
        /// <summary>
        /// Gives the same Mesh as mesh, unlike Unity, whose mesh makes an instance of the shared
        /// mesh the first time it is read.
        /// </summary>
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    // A camera with Unity's projection for orthographic and perspective views, so screen/world conversions give real numbers.
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();
        public Camera() { s_All.Add(this); }
        public static Camera main
        {
            get
            {
                s_All.RemoveAll(c => c.m_Destroyed);
                // With no enabled camera tagged MainCamera this falls back to any enabled camera
                // on an active object; Unity returns null then.
                return s_All.Find(c => c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
                    ?? s_All.Find(c => c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy);
            }
        }
        /// <summary>
        /// Always main here; in Unity it is the camera rendering at the moment, meant for use
        /// inside rendering callbacks.
        /// </summary>
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { s_All.RemoveAll(c => c.m_Destroyed); return s_All.FindAll(c => c.enabled && c.gameObject.activeInHierarchy).ToArray(); } }
        public static int allCamerasCount { get { return allCameras.Length; } }

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect { get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); } }
        public float pixelWidth { get { return pixelRect.width; } }
        public float pixelHeight { get { return pixelRect.height; } }
        /// <summary>
        /// The setter ignores the value, so aspect always follows pixelRect; in Unity setting it
        /// fixes the ratio until ResetAspect, which is empty here.
        /// </summary>
        public float aspect { get { return pixelHeight > 0 ? pixelWidth / pixelHeight : 1f; } set { } }
        public RenderTexture targetTexture { get; set; }
        public void Render() { }
        public void ResetAspect() { }

        float HalfHeightAt(float dist) { return orthographic ? orthographicSize : dist * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float h = HalfHeightAt(local.z), w = h * aspect;
            if (h == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + local.x / (2f * w), 0.5f + local.y / (2f * h), local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 vp)
        {
            float h = HalfHeightAt(vp.z), w = h * aspect;
            Vector3 local = new Vector3((vp.x - 0.5f) * 2f * w, (vp.y - 0.5f) * 2f * h, vp.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToScreenPoint(Vector3 world) { return ViewportToScreenPoint(WorldToViewportPoint(world)); }
        public Vector3 ScreenToWorldPoint(Vector3 screen) { return ViewportToWorldPoint(ScreenToViewportPoint(screen)); }
        public Vector3 ViewportToScreenPoint(Vector3 vp) { Rect r = pixelRect; return new Vector3(r.x + vp.x * r.width, r.y + vp.y * r.height, vp.z); }
        public Vector3 ScreenToViewportPoint(Vector3 sp) { Rect r = pixelRect; return new Vector3(r.width != 0 ? (sp.x - r.x) / r.width : 0f, r.height != 0 ? (sp.y - r.y) / r.height : 0f, sp.z); }
        public Ray ScreenPointToRay(Vector3 sp)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(sp.x, sp.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(sp.x, sp.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }
        public Ray ViewportPointToRay(Vector3 vp) { return ScreenPointToRay(ViewportToScreenPoint(vp)); }
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2 }
    public enum LightRenderMode { Auto = 0, ForcePixel = 1, ForceVertex = 2 }
    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public int cullingMask { get; set; } = -1;
        public LightRenderMode renderMode { get; set; }
    }

    public class ParticleSystem : Component
    {
        bool m_Playing;
        public bool isPlaying { get { return m_Playing; } }
        public bool isStopped { get { return !m_Playing; } }
        public bool isPaused { get; private set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float duration { get; set; } = 5f;
        public float time { get; set; }
        public float startDelay { get; set; }
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float startLifetime { get; set; } = 5f;
        public float playbackSpeed { get; set; } = 1f;
        public float emissionRate { get; set; } = 10f;
        public bool enableEmission { get; set; } = true;
        public Color startColor { get; set; } = Color.white;
        /// <summary>
        /// Always zero and Emit adds nothing, as no particles exist; Unity counts the particles
        /// alive in the system.
        /// </summary>
        public int particleCount { get { return 0; } }
        public void Play() { m_Playing = true; isPaused = false; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { m_Playing = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Pause() { isPaused = true; }
        public void Pause(bool withChildren) { Pause(); }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }
        public void Simulate(float t) { time = t; }
        public bool IsAlive() { return m_Playing; }
        public bool IsAlive(bool withChildren) { return m_Playing; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawIcon(Vector3 center, string name) { }
    }

    public struct Matrix4x4
    {
        public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;
        public static Matrix4x4 identity { get { return new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 }; } }
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 x = q * new Vector3(s.x, 0, 0), y = q * new Vector3(0, s.y, 0), z = q * new Vector3(0, 0, s.z);
            return new Matrix4x4 { m00 = x.x, m10 = x.y, m20 = x.z, m01 = y.x, m11 = y.y, m21 = y.z, m02 = z.x, m12 = z.y, m22 = z.z, m03 = pos.x, m13 = pos.y, m23 = pos.z, m33 = 1 };
        }
        public Vector3 MultiplyPoint3x4(Vector3 p) { return new Vector3(m00 * p.x + m01 * p.y + m02 * p.z + m03, m10 * p.x + m11 * p.y + m12 * p.z + m13, m20 * p.x + m21 * p.y + m22 * p.z + m23); }
        /// <summary>
        /// The same as MultiplyPoint3x4, skipping the bottom row and the divide by w that Unity's
        /// MultiplyPoint does for projection matrices.
        /// </summary>
        public Vector3 MultiplyPoint(Vector3 p) { return MultiplyPoint3x4(p); }
        public Vector3 MultiplyVector(Vector3 v) { return new Vector3(m00 * v.x + m01 * v.y + m02 * v.z, m10 * v.x + m11 * v.y + m12 * v.z, m20 * v.x + m21 * v.y + m22 * v.z); }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
    public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }
    public struct Resolution { public int width, height, refreshRate; }

    // A portrait phone screen of 640 x 960 pixels unless a test sets another size.
    public static class Screen
    {
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 960;
        public static float dpi { get; set; } = 326f;
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static int sleepTimeout { get; set; } = -2;
        public static bool showCursor { get; set; } = true;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
        public static Resolution[] resolutions { get { return new[] { currentResolution }; } }
        /// <summary>
        /// Width and height change at once; Unity applies a new resolution only when the current
        /// frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        public static void SetResolution(int w, int h, bool full, int refreshRate) { SetResolution(w, h, full); }
    }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
}
