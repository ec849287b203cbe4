// Stand-in for UnityEngine's Renderer family (the Unity engine cannot run here): nothing is drawn; each
// renderer keeps its enabled flag, material and sorting data so the game can read and change them.
using System;

namespace UnityEngine
{
    public partial class Renderer : Component
    {
        bool m_Instanced; // .material already made this renderer's own copy

        public bool enabled = true;

        public int sortingOrder;

        /// <summary>The material as set (the shared asset), or null.</summary>
        public Material sharedMaterial;

        /// <summary>This renderer's own copy of its material (made on first use, as Unity does), so
        /// changes do not touch the shared asset. A renderer with no material gets a default one.</summary>
        public Material material
        {
            get
            {
                if (!m_Instanced)
                {
                    Material src = sharedMaterial ?? new Material { name = "Default-Material" };
                    sharedMaterial = new Material(src) { name = src.name + " (Instance)" };
                    m_Instanced = true;
                }
                return sharedMaterial;
            }
        }
    }

    /// <summary>Stand-in for UnityEngine's MeshRenderer (data only).</summary>
    public partial class MeshRenderer : Renderer
    {
    }

    /// <summary>Stand-in for UnityEngine's SkinnedMeshRenderer (data only).</summary>
    public partial class SkinnedMeshRenderer : Renderer
    {
    }

    /// <summary>Stand-in for UnityEngine's SpriteRenderer (data only).</summary>
    public partial class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    /// <summary>Stand-in for UnityEngine's ParticleSystemRenderer (data only).</summary>
    public partial class ParticleSystemRenderer : Renderer
    {
    }

    /// <summary>Stand-in for UnityEngine's SpriteMask (data only).</summary>
    public partial class SpriteMask : Renderer
    {
        public bool isCustomRangeActive;
        public int frontSortingOrder;
        public int backSortingOrder;
    }

    /// <summary>Stand-in for UnityEngine's LineRenderer: the points are kept and read back; nothing is drawn.
    /// Views set the points with the stand-in field <c>positions = [(x,y,z), ...]</c>.</summary>
    public partial class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public bool useWorldSpace = true;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }

        public Vector3 GetPosition(int index) { return positions[index]; }
    }
}
