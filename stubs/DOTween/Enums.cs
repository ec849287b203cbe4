// Stand-in for DOTween's (DG.Tweening) enums and the TweenCallback delegate (DOTween itself is not available here).
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InSine, OutSine, InOutSine, OutQuad, OutBack }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360 }
}
