// Stand-in for UnityEngine.U2D's SpriteAtlasManager: late-bound atlas requests (never raised: every atlas here loads directly).
using System;

namespace UnityEngine.U2D
{
    public static partial class SpriteAtlasManager
    {
        public static event Action<string, Action<SpriteAtlas>> atlasRequested;

        // Would ask the subscribers for an atlas by tag; nothing in this stand-in binds atlases late.
        internal static void Request(string tag, Action<SpriteAtlas> callback)
        {
            Action<string, Action<SpriteAtlas>> h = atlasRequested;
            if (h != null) h(tag, callback);
        }
    }
}
