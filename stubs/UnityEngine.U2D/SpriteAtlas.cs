// Stand-in for UnityEngine.U2D's SpriteAtlas: a list of sprite names read from Resources/<path>.spriteatlas.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.U2D
{
    public partial class SpriteAtlas : Object
    {
        private readonly List<string> m_Names = new List<string>();

        public SpriteAtlas() { }

        public int spriteCount
        {
            get { return m_Names.Count; }
        }

        /// <summary>A new blank Sprite named `name(Clone)` (as Unity names it) when the atlas lists name, else null.</summary>
        public Sprite GetSprite(string name)
        {
            if (name == null || !m_Names.Contains(name)) return null;
            return Sprite.Blank(name + "(Clone)");
        }

        /// <summary>
        /// Resources.Load's hook for `Resources/<path>.spriteatlas`: one sprite name per line (blank
        /// lines and lines starting with '#' are skipped); null when the file is missing.
        /// </summary>
        internal static SpriteAtlas FromResourceFile(string name, string filePath)
        {
            if (!File.Exists(filePath)) return null;
            SpriteAtlas atlas = new SpriteAtlas();
            atlas.name = name;
            foreach (string raw in File.ReadAllLines(filePath))
            {
                string line = raw.Trim().TrimStart('\uFEFF');
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (!atlas.m_Names.Contains(line)) atlas.m_Names.Add(line);
            }
            return atlas;
        }
    }
}
