// Stand-in for UnityEngine's Texture and RenderTexture (the Unity engine cannot run here): placeholder assets with a name and a size; no pixels.
namespace UnityEngine
{
    public partial class Texture : Object
    {
        public int width = 64;
        public int height = 64;
    }

    public partial class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }
}
