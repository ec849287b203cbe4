// Stand-in for UnityEngine's Material and Shader (the Unity engine cannot run here): placeholder assets that
// keep their name, shader and colours ("_Color" = color).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Material : Object
    {
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        public Shader shader;

        public Material() { m_Colors["_Color"] = Color.white; }

        /// <summary>A copy of source (name, shader and colours).</summary>
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
        }

        public Color color { get { return m_Colors.TryGetValue("_Color", out Color c) ? c : default(Color); } set { SetColor("_Color", value); } }

        public void SetColor(string name, Color value) { m_Colors[name] = value; }
    }

    /// <summary>Stand-in for UnityEngine's Shader: a named placeholder.</summary>
    public partial class Shader : Object
    {
    }
}
