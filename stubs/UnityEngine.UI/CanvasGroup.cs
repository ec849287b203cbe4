// Stand-in for UnityEngine's CanvasGroup: the alpha of everything below it.
namespace UnityEngine
{
    public partial class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
