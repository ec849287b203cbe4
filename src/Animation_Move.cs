/// <summary>
/// Move step of a target animation. Stage lines store these numbers, so keep them.
/// </summary>
public enum Animation_Move
{
    不移动 = 0,
    水平移动 = 1,
    垂直移动 = 2,
    跳跃 = 3,
    圆形移动 = 4,
    待机 = 5,
    不规则移动 = 6,
    丧尸 = 7,
}
