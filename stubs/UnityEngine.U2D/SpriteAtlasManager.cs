// Stand-in for UnityEngine.U2D's SpriteAtlasManager: late-bound atlas requests (never raised: every atlas here loads directly).
using System;

namespace UnityEngine.U2D
{
    public static partial class SpriteAtlasManager
    {
        public static event Action<string, Action<SpriteAtlas>> atlasRequested;
    }
}
