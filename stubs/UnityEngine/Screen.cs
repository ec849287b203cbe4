// Stand-in for UnityEngine's Screen (the Unity engine cannot run here): a 1080x1920 portrait phone unless SetResolution says otherwise.
namespace UnityEngine
{
    public static partial class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static float dpi { get { return 420f; } }
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            width = 1080;
            height = 1920;
        }
    }
}
