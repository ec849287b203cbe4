// Stand-in for UnityEngine's Camera (the Unity engine cannot run here): no drawing, only its settings and a
// pinhole projection for WorldToScreenPoint/ScreenToWorldPoint that honours the transform's position and
// rotation (not its scale), fieldOfView (or, with usePhysicalProperties, focalLength, sensorSize and lensShift
// with Unity's default horizontal gate fit), orthographic (orthographicSize 5), and the screen size
// (Screen.width/height, or the targetTexture's size). The viewport rect is always the full screen.
using System;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_FocalLength = 50f;
        [SerializeField] Vector2 m_SensorSize = new Vector2(36f, 24f);

        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public bool orthographic;
        public RenderTexture targetTexture;
        /// <summary>Lens offset as a fraction of the sensor size; used only with usePhysicalProperties.</summary>
        public Vector2 lensShift;
        /// <summary>Then fieldOfView follows focalLength and sensorSize.y.</summary>
        public bool usePhysicalProperties;

        /// <summary>Vertical field of view in degrees; setting it also sets focalLength (from sensorSize.y), as Unity's.</summary>
        public float fieldOfView
        {
            get { return usePhysicalProperties ? FieldOfView(m_FocalLength) : m_FieldOfView; }
            set
            {
                m_FieldOfView = value;
                m_FocalLength = m_SensorSize.y * 0.5f / Mathf.Tan(value * 0.5f * Mathf.Deg2Rad);
            }
        }

        /// <summary>Focal length in mm; setting it also sets fieldOfView, as Unity's.</summary>
        public float focalLength
        {
            get { return m_FocalLength; }
            set
            {
                m_FocalLength = value;
                m_FieldOfView = FieldOfView(value);
            }
        }

        /// <summary>Sensor size in mm (default 36 x 24).</summary>
        public Vector2 sensorSize
        {
            get { return m_SensorSize; }
            set
            {
                m_SensorSize = value;
                if (!usePhysicalProperties) m_FocalLength = value.y * 0.5f / Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            }
        }

        float FieldOfView(float focal)
        {
            return 2f * Mathf.Atan(m_SensorSize.y * 0.5f / focal) * Mathf.Rad2Deg;
        }

        int PixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        int PixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        /// <summary>The first enabled camera on an active object tagged "MainCamera", as Unity's.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.SceneObjects)
                {
                    if (!go.activeInHierarchy || go.m_Tag != "MainCamera") continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        /// <summary>Half-extent tangents of the frustum (x: horizontal, y: vertical) and the centre offset in NDC.</summary>
        void Frustum(out float tanH, out float tanV, out float shiftX, out float shiftY)
        {
            float a = (float)PixelWidth / PixelHeight;
            if (orthographic)
            {
                // x and y are world units here: half the height is orthographicSize (5).
                tanV = 5f;
                tanH = 5f * a;
                shiftX = shiftY = 0f;
            }
            else if (!usePhysicalProperties)
            {
                tanV = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
                tanH = tanV * a;
                shiftX = shiftY = 0f;
            }
            else
            {
                tanH = m_SensorSize.x * 0.5f / Math.Max(m_FocalLength, 1E-4f);
                tanV = tanH / a;
                shiftX = -2f * lensShift.x;
                shiftY = -2f * lensShift.y;
            }
        }

        /// <summary>Screen pixels (0,0 bottom-left) and z = world units in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 c = Quaternion.Inverse(t.rotation) * (position - t.position);
            Frustum(out float tanH, out float tanV, out float sx, out float sy);
            float z = orthographic ? 1f : Math.Abs(c.z) < 1E-7f ? (c.z < 0f ? -1E-7f : 1E-7f) : c.z;
            return new Vector3((c.x / (z * tanH) + sx + 1f) * 0.5f * PixelWidth, (c.y / (z * tanV) + sy + 1f) * 0.5f * PixelHeight, c.z);
        }

        /// <summary>Inverse of WorldToScreenPoint: position.z is the distance in front of the camera
        /// (a perspective camera gives its own position for z = 0).</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Frustum(out float tanH, out float tanV, out float sx, out float sy);
            float nx = position.x / PixelWidth * 2f - 1f - sx, ny = position.y / PixelHeight * 2f - 1f - sy;
            float z = orthographic ? 1f : position.z;
            Transform t = transform;
            return t.position + t.rotation * new Vector3(nx * z * tanH, ny * z * tanV, position.z);
        }
    }
}
