/// <summary>
/// Stage events sent to the stats.
/// </summary>
public enum Mission_State
{
    开始,
    胜利,
    失败,
}
