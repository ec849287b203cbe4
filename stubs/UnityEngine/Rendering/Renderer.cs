// Stand-in for UnityEngine's Renderer family (the Unity engine cannot run here): nothing is drawn; each
// renderer keeps its enabled flag, materials and sorting data so the game can read and change them.
using System;

namespace UnityEngine
{
    public partial class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        bool m_Instanced; // .material already made this renderer's own copy

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public bool receiveShadows = true;

        /// <summary>Enabled, and its object active (no culling here).</summary>
        public bool isVisible { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }

        /// <summary>The first material as set (the shared asset), or null.</summary>
        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
                m_Instanced = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); m_Instanced = false; }
        }

        /// <summary>This renderer's own copy of its first material (made on first use, as Unity does), so
        /// changes do not touch the shared asset. A renderer with no material gets a default one.</summary>
        public Material material
        {
            get
            {
                Instance();
                return m_Materials[0];
            }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
                m_Instanced = true;
            }
        }

        public Material[] materials
        {
            get { Instance(); return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); m_Instanced = true; }
        }

        void Instance()
        {
            if (m_Materials.Length == 0) m_Materials = new Material[] { new Material(Shader.Find("Standard")) { name = "Default-Material" } };
            if (m_Instanced) return;
            for (int i = 0; i < m_Materials.Length; i++)
            {
                Material src = m_Materials[i] ?? new Material(Shader.Find("Standard")) { name = "Default-Material" };
                Material copy = new Material(src);
                copy.name = src.name.EndsWith(" (Instance)") ? src.name : src.name + " (Instance)";
                m_Materials[i] = copy;
            }
            m_Instanced = true;
        }

        /// <summary>World-space bounds: a unit cube (Unity's cube mesh) through the transform's position, rotation and lossy scale.</summary>
        public Bounds bounds
        {
            get { return PhysicsShape.Box(transform, Vector3.zero, Vector3.one).GetBounds(); }
        }
    }

    /// <summary>Stand-in for UnityEngine's MeshRenderer (data only).</summary>
    public partial class MeshRenderer : Renderer
    {
    }

    /// <summary>Stand-in for UnityEngine's SkinnedMeshRenderer (data only).</summary>
    public partial class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform rootBone;
        public Transform[] bones = new Transform[0];
        public bool updateWhenOffscreen;
    }

    /// <summary>Stand-in for UnityEngine's SpriteRenderer (data only).</summary>
    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
    }

    /// <summary>Stand-in for UnityEngine's ParticleSystemRenderer (data only: sorting).</summary>
    public partial class ParticleSystemRenderer : Renderer
    {
    }

    /// <summary>Stand-in for UnityEngine's SpriteMask (data only).</summary>
    public partial class SpriteMask : Renderer
    {
        public Sprite sprite;
        public bool isCustomRangeActive;
        public int frontSortingOrder;
        public int backSortingOrder;
        public int frontSortingLayerID;
        public int backSortingLayerID;
    }

    /// <summary>Stand-in for UnityEngine's LineRenderer: the points are kept and read back; nothing is drawn.
    /// Views set the points with the stand-in field <c>positions = [(x,y,z), ...]</c>.</summary>
    public partial class LineRenderer : Renderer
    {
        /// <summary>Stand-in field (Unity keeps these internally): the line's points.</summary>
        public Vector3[] positions = new Vector3[0];
        public bool useWorldSpace = true;
        public bool loop;
        public float startWidth = 1f;
        public float endWidth = 1f;
        public float widthMultiplier = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        public int positionCount
        {
            get { return positions == null ? 0 : positions.Length; }
            set
            {
                Vector3[] p = new Vector3[Math.Max(0, value)];
                if (positions != null) Array.Copy(positions, p, Math.Min(p.Length, positions.Length));
                positions = p;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positionCount) throw new IndexOutOfRangeException("LineRenderer.SetPosition index out of bounds!");
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= positionCount) throw new IndexOutOfRangeException("LineRenderer.GetPosition index out of bounds!");
            return positions[index];
        }

        public void SetPositions(Vector3[] newPositions)
        {
            if (newPositions == null) return;
            for (int i = 0; i < newPositions.Length && i < positionCount; i++) positions[i] = newPositions[i];
        }

        public int GetPositions(Vector3[] result)
        {
            int n = Math.Min(result.Length, positionCount);
            Array.Copy(positions, result, n);
            return n;
        }
    }

    /// <summary>Stand-in for UnityEngine's TrailRenderer (data only).</summary>
    public partial class TrailRenderer : Renderer
    {
        public float time = 5f;
        public bool emitting = true;
        public float startWidth = 1f;
        public float endWidth = 1f;
        public void Clear() { }
    }

    /// <summary>Stand-in for UnityEngine's MeshFilter (data only).</summary>
    public partial class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }
}
