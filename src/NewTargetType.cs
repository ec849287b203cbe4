/// <summary>
/// Special kinds of targets.
/// </summary>
public enum NewTargetType
{
    默认,
    蜂巢,
    人质和匪徒,
    匪徒,
}
