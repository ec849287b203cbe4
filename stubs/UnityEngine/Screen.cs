// Stand-in for UnityEngine's Screen (the Unity engine cannot run here): a 1080x1920 portrait phone.
namespace UnityEngine
{
    public static partial class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }
}
