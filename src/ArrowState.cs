/// <summary>
/// State of an arrow. The first value is the idle one, so a fresh arrow does not fly.
/// </summary>
public enum ArrowState
{
    Idle,
    Shoot,
    Finish,
}
