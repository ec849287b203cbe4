// Stand-in for UnityEngine's Material and Shader (the Unity engine cannot run here): placeholder assets that
// keep their name, shader and property values ("_Color" = color, "_MainTex" = mainTexture).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Material : Object
    {
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        HashSet<string> m_Keywords = new HashSet<string>();

        public Shader shader;
        public int renderQueue = -1;

        /// <summary>A blank material named "New Material" with the "Standard" shader.</summary>
        public Material() : this(Shader.Find("Standard")) { }

        public Material(Shader shader)
        {
            this.shader = shader ?? Shader.Find("Standard");
            name = "New Material";
            m_Colors["_Color"] = Color.white;
        }

        /// <summary>A copy of source (name, shader and all property values).</summary>
        public Material(Material source)
        {
            name = source.name;
            CopyPropertiesFromMaterial(source);
            shader = source.shader;
            renderQueue = source.renderQueue;
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_Colors = new Dictionary<string, Color>(mat.m_Colors);
            m_Floats = new Dictionary<string, float>(mat.m_Floats);
            m_Textures = new Dictionary<string, Texture>(mat.m_Textures);
            m_Vectors = new Dictionary<string, Vector4>(mat.m_Vectors);
            m_Keywords = new HashSet<string>(mat.m_Keywords);
        }

        internal override Object CloneAsset()
        {
            Material copy = (Material)base.CloneAsset();
            copy.CopyPropertiesFromMaterial(this);
            return copy;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string name, Color value) { m_Colors[name] = value; }
        public Color GetColor(string name) { Color c; return m_Colors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f); }
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public float GetFloat(string name) { float f; return m_Floats.TryGetValue(name, out f) ? f : 0f; }
        public void SetInt(string name, int value) { m_Floats[name] = value; }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return m_Textures.TryGetValue(name, out t) ? t : null; }
        public void SetVector(string name, Vector4 value) { m_Vectors[name] = value; }
        public Vector4 GetVector(string name) { Vector4 v; return m_Vectors.TryGetValue(name, out v) ? v : Vector4.zero; }
        public bool HasProperty(string name)
        {
            return m_Colors.ContainsKey(name) || m_Floats.ContainsKey(name) || m_Textures.ContainsKey(name) || m_Vectors.ContainsKey(name);
        }
        public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }
    }

    /// <summary>Stand-in for UnityEngine's Shader: a named placeholder; Find gives one per name.</summary>
    public partial class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        public Shader() { }

        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                s_Shaders[name] = s;
            }
            return s;
        }

        public static int PropertyToID(string name) { return name == null ? 0 : name.GetHashCode(); }
    }
}
