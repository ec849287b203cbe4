// Stand-in for DOTween's Sequence (DG.Tweening.Sequence): here only the eased path that DOLocalJump builds.
namespace DG.Tweening
{
    public sealed partial class Sequence : Tween
    {
        internal Sequence() { }
    }
}
