// Stand-in for UnityEngine's Sprite: a blank placeholder asset known by its name (no pixels).
namespace UnityEngine
{
    public partial class Sprite : Object
    {
        /// <summary>A blank sprite; views and atlases set its name.</summary>
        public Sprite() { }

        internal static Sprite Blank(string name)
        {
            Sprite s = new Sprite();
            s.name = name;
            return s;
        }
    }
}
