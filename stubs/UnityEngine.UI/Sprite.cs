// Stand-in for UnityEngine's Sprite: a blank placeholder asset known by its name (no pixels).
namespace UnityEngine
{
    public partial class Sprite : Object
    {
    }
}
