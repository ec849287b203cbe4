// Stand-in for UnityEngine's Font: a named placeholder asset (Text.font); no glyphs.
namespace UnityEngine
{
    public partial class Font : Object
    {
    }
}
