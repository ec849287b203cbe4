/// <summary>
/// Rotate step of a target animation. Stage lines store these numbers, so keep them.
/// </summary>
public enum Animation_Rotate
{
    不旋转 = 0,
    垂直旋转_单次 = 1,
    垂直旋转_循环 = 2,
    水平旋转_单次 = 3,
    水平旋转_循环 = 4,
    滚动 = 5,
    卧倒 = 6,
    晃动 = 7,
    待机 = 8,
    左右摇摆 = 9,
    前后摇摆 = 10,
    站立 = 11,
    移动完成后旋转180 = 12,
}
