// Stand-in for UnityEngine.UI's RawImage: holds its texture; UIPrinter prints the texture name.
namespace UnityEngine.UI
{
    public partial class RawImage : Graphic
    {
        public Texture texture;
    }
}
