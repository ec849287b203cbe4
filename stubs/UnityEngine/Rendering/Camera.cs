// Stand-in for UnityEngine's Camera (the Unity engine cannot run here): no drawing, only its settings and a
// pinhole projection for WorldToScreenPoint/ScreenToWorldPoint that honours the transform's position and
// rotation (not its scale), fieldOfView (or focalLength/sensorSize/gateFit and lensShift when
// usePhysicalProperties is on, as Unity applies them), orthographic/orthographicSize, and the screen size
// (Screen.width/height, or the targetTexture's size). The viewport rect is always the full screen.
using System;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public enum GateFitMode { None = 0, Vertical = 1, Horizontal = 2, Fill = 3, Overscan = 4 }

        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_FocalLength = 50f;
        [SerializeField] Vector2 m_SensorSize = new Vector2(36f, 24f);
        [SerializeField] Vector2 m_LensShift = Vector2.zero;
        [SerializeField] bool m_UsePhysicalProperties;
        [SerializeField] GateFitMode m_GateFit = GateFitMode.Horizontal;

        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public bool orthographic;
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;
        public bool allowHDR;
        public bool allowMSAA;
        public bool useOcclusionCulling = true;

        /// <summary>Vertical field of view in degrees. With usePhysicalProperties it follows focalLength and sensorSize.y.</summary>
        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set
            {
                m_FieldOfView = value;
                m_FocalLength = FieldOfViewToFocalLength(value, m_SensorSize.y);
            }
        }

        /// <summary>Focal length in mm; setting it also sets fieldOfView (from sensorSize.y), as Unity's.</summary>
        public float focalLength
        {
            get { return m_FocalLength; }
            set
            {
                m_FocalLength = value;
                m_FieldOfView = FocalLengthToFieldOfView(value, m_SensorSize.y);
            }
        }

        /// <summary>Sensor size in mm (default 36 x 24).</summary>
        public Vector2 sensorSize
        {
            get { return m_SensorSize; }
            set
            {
                m_SensorSize = value;
                if (m_UsePhysicalProperties) m_FieldOfView = FocalLengthToFieldOfView(m_FocalLength, value.y);
                else m_FocalLength = FieldOfViewToFocalLength(m_FieldOfView, value.y);
            }
        }

        /// <summary>Lens offset as a fraction of the sensor size (0.5 = half the sensor); used only with usePhysicalProperties.</summary>
        public Vector2 lensShift { get { return m_LensShift; } set { m_LensShift = value; } }

        public bool usePhysicalProperties
        {
            get { return m_UsePhysicalProperties; }
            set
            {
                m_UsePhysicalProperties = value;
                if (value) m_FieldOfView = FocalLengthToFieldOfView(m_FocalLength, m_SensorSize.y);
            }
        }

        /// <summary>How the screen fits the sensor with usePhysicalProperties (default Horizontal: the screen width spans sensorSize.x).</summary>
        public GateFitMode gateFit { get { return m_GateFit; } set { m_GateFit = value; } }

        public static float FocalLengthToFieldOfView(float focalLength, float sensorSize)
        {
            if (focalLength <= 0f) return 180f;
            return 2f * Mathf.Atan(sensorSize * 0.5f / focalLength) * Mathf.Rad2Deg;
        }

        public static float FieldOfViewToFocalLength(float fieldOfView, float sensorSize)
        {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (tan <= 0f) return float.PositiveInfinity;
            return sensorSize * 0.5f / tan;
        }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { int h = pixelHeight; return h > 0 ? (float)pixelWidth / h : 1f; } }

        /// <summary>The first enabled camera on an active object tagged "MainCamera", as Unity's.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.SceneObjects)
                {
                    if (go == null || !go.activeInHierarchy || !go.CompareTag("MainCamera")) continue;
                    foreach (Camera c in go.GetComponents<Camera>())
                        if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                System.Collections.Generic.List<Camera> list = new System.Collections.Generic.List<Camera>();
                foreach (GameObject go in GameObject.SceneObjects)
                {
                    if (go == null || !go.activeInHierarchy) continue;
                    foreach (Camera c in go.GetComponents<Camera>())
                        if (c != null && c.enabled) list.Add(c);
                }
                return list.ToArray();
            }
        }

        public static int allCamerasCount { get { return allCameras.Length; } }

        public void Render() { }

        // ---- projection ----

        /// <summary>Half-extent tangents of the frustum (x: horizontal, y: vertical) and the centre offset in NDC.</summary>
        void Frustum(out float tanH, out float tanV, out float shiftX, out float shiftY)
        {
            float a = aspect;
            shiftX = 0f; shiftY = 0f;
            if (!m_UsePhysicalProperties)
            {
                tanV = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
                tanH = tanV * a;
                return;
            }
            float f = Math.Max(m_FocalLength, 1E-4f);
            float sx = m_SensorSize.x, sy = m_SensorSize.y;
            GateFitMode fit = m_GateFit;
            float sensorAspect = sy > 0f ? sx / sy : 1f;
            if (fit == GateFitMode.Fill) fit = a > sensorAspect ? GateFitMode.Horizontal : GateFitMode.Vertical;
            else if (fit == GateFitMode.Overscan) fit = a > sensorAspect ? GateFitMode.Vertical : GateFitMode.Horizontal;
            switch (fit)
            {
                case GateFitMode.Vertical:
                    tanV = sy * 0.5f / f; tanH = tanV * a; break;
                case GateFitMode.None:
                    tanH = sx * 0.5f / f; tanV = sy * 0.5f / f; break;
                default:
                    tanH = sx * 0.5f / f; tanV = tanH / a; break;
            }
            shiftX = -2f * m_LensShift.x;
            shiftY = -2f * m_LensShift.y;
        }

        /// <summary>World point → normalized device coords (x, y in -1..1 across the screen) and depth along the view.</summary>
        Vector3 WorldToNdc(Vector3 position)
        {
            Transform t = transform;
            Vector3 c = Quaternion.Inverse(t.rotation) * (position - t.position);
            if (orthographic)
            {
                float hh = orthographicSize, hw = orthographicSize * aspect;
                return new Vector3(hw != 0f ? c.x / hw : 0f, hh != 0f ? c.y / hh : 0f, c.z);
            }
            float tanH, tanV, sx, sy;
            Frustum(out tanH, out tanV, out sx, out sy);
            float z = c.z;
            if (Math.Abs(z) < 1E-7f) z = z < 0f ? -1E-7f : 1E-7f;
            return new Vector3(c.x / (z * tanH) + sx, c.y / (z * tanV) + sy, c.z);
        }

        Vector3 NdcToWorld(float nx, float ny, float depthZ)
        {
            Transform t = transform;
            Vector3 c;
            if (orthographic)
            {
                c = new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, depthZ);
            }
            else
            {
                float tanH, tanV, sx, sy;
                Frustum(out tanH, out tanV, out sx, out sy);
                c = new Vector3((nx - sx) * depthZ * tanH, (ny - sy) * depthZ * tanV, depthZ);
            }
            return t.position + t.rotation * c;
        }

        /// <summary>Screen pixels (0,0 bottom-left) and z = world units in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 n = WorldToNdc(position);
            return new Vector3((n.x + 1f) * 0.5f * pixelWidth, (n.y + 1f) * 0.5f * pixelHeight, n.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 n = WorldToNdc(position);
            return new Vector3((n.x + 1f) * 0.5f, (n.y + 1f) * 0.5f, n.z);
        }

        /// <summary>Inverse of WorldToScreenPoint: position.z is the distance in front of the camera
        /// (a perspective camera gives its own position for z = 0).</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float w = pixelWidth, h = pixelHeight;
            return NdcToWorld(w > 0 ? position.x / w * 2f - 1f : 0f, h > 0 ? position.y / h * 2f - 1f : 0f, position.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return NdcToWorld(position.x * 2f - 1f, position.y * 2f - 1f, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            return ScreenPointToRay(ViewportToScreenPoint(position));
        }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
}
