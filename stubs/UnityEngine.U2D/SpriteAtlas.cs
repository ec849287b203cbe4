// Stand-in for UnityEngine.U2D's SpriteAtlas: a list of sprite names read from Resources/<path>.spriteatlas.
using System.IO;
using System.Linq;

namespace UnityEngine.U2D
{
    public partial class SpriteAtlas : Object
    {
        string[] m_Names;

        /// <summary>A new blank Sprite named `name(Clone)` (as Unity names it) when the atlas lists name, else null.</summary>
        public Sprite GetSprite(string name)
        {
            return m_Names.Contains(name) ? new Sprite { name = name + "(Clone)" } : null;
        }

        /// <summary>Resources.Load's reader for `Resources/<path>.spriteatlas`: one sprite name a line.</summary>
        internal static SpriteAtlas FromResourceFile(string name, string filePath)
        {
            return new SpriteAtlas { name = name, m_Names = File.ReadAllLines(filePath).Select(l => l.Trim()).ToArray() };
        }
    }
}
