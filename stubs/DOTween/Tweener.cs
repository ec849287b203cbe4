// Stand-in for DOTween's Tweener (DG.Tweening.Tweener): a tween that moves a value from its start to an end value.
namespace DG.Tweening
{
    public partial class Tweener : Tween
    {
        internal Tweener() { }
    }
}
