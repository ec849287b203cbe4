// Stand-in for UnityEngine's Font: a named placeholder asset (Text.font); no glyphs.
namespace UnityEngine
{
    public partial class Font : Object
    {
        public Font() { }

        public Font(string name)
        {
            this.name = name;
        }
    }
}
