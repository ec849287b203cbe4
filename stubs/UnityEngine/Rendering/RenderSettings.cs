// Stand-in for UnityEngine's RenderSettings (the Unity engine cannot run here): scene lighting values, data only.
namespace UnityEngine
{
    public static partial class RenderSettings
    {
        public static Color ambientSkyColor = new Color(0.212f, 0.227f, 0.259f, 1f);
    }
}
