// Stand-in for the screen: prints the visible UI and lines as text (uGUI and LineRenderer draw them in Unity; nothing is rendered here).
using System.Text;

namespace UnityEngine.UI
{
    internal static class UIPrinter
    {
        /// <summary>
        /// One line per visible Text / Image / RawImage under a Canvas, in hierarchy order:
        /// `Root/Child/Obj: "text"` or `Root/Child/Obj: [sprite or texture name]` (`[]` for none).
        /// Visible: the object is active in the hierarchy, the component enabled, every Canvas above
        /// enabled, no scale 0 on x or y up the chain, its colour alpha times the CanvasGroup alphas
        /// above it is above 0, and (Text) the text is not empty.
        /// Also each active, enabled LineRenderer: `Root/Obj: line COUNT (x, y, z) (x, y, z) ...`.
        /// </summary>
        internal static string Print()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in GameObject.s_Roots.ToArray()) Walk(root.transform, root.name, sb);
            return sb.ToString();
        }

        static void Walk(Transform t, string path, StringBuilder sb)
        {
            GameObject go = t.gameObject;
            if (!go.activeSelf) return;
            string line = LineFor(go, path);
            if (line != null) sb.Append(line).Append('\n');
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                Walk(c, path + "/" + c.name, sb);
            }
        }

        static string LineFor(GameObject go, string path)
        {
            LineRenderer line = go.GetComponent<LineRenderer>();
            if (line != null && line.enabled) return path + ": line " + line.positionCount + " " + string.Join(" ", line.positions);
            Graphic g = go.GetComponent<Graphic>();
            if (g == null || !g.enabled) return null;
            if (!UnderEnabledCanvas(go.transform)) return null;
            if (!Shown(go.transform, g.color.a)) return null;
            Text text = g as Text;
            if (text != null)
            {
                if (string.IsNullOrEmpty(text.text) || text.text.Trim().Length == 0) return null;
                return path + ": \"" + text.text.Replace("\r", "").Replace("\n", "\\n") + "\"";
            }
            Image img = g as Image;
            if (img != null) return path + ": [" + (img.sprite != null ? img.sprite.name : "") + "]";
            RawImage raw = g as RawImage;
            if (raw != null) return path + ": [" + (raw.texture != null ? raw.texture.name : "") + "]";
            return null;
        }

        static bool UnderEnabledCanvas(Transform t)
        {
            bool found = false;
            for (; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c == null) continue;
                if (!c.enabled) return false;
                found = true;
            }
            return found;
        }

        static bool Shown(Transform t, float alpha)
        {
            for (; t != null; t = t.parent)
            {
                Vector3 s = t.localScale;
                if (s.x == 0f || s.y == 0f) return false;
                CanvasGroup cg = t.GetComponent<CanvasGroup>();
                if (cg != null && cg.enabled) alpha *= cg.alpha;
            }
            return alpha > 0.001f;
        }
    }
}
