// Stand-in for UnityEngine's Texture, Texture2D, RenderTexture and Mesh (the Unity engine cannot run here):
// placeholder assets with a name and a size; no pixels.
using System;

namespace UnityEngine
{
    public partial class Texture : Object
    {
        [SerializeField] int m_Width = 64;
        [SerializeField] int m_Height = 64;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
    }

    public partial class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
        public void Apply() { }
    }

    public partial class RenderTexture : Texture
    {
        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            name = string.Empty;
        }

        public bool IsCreated() { return true; }
        public bool Create() { return true; }
        public void Release() { }
        public void DiscardContents() { }
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    /// <summary>Stand-in for UnityEngine's Mesh: a placeholder with bounds (default: the unit cube).</summary>
    public partial class Mesh : Object
    {
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Mesh() { name = string.Empty; }
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; }
    }
}
