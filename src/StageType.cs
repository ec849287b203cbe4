/// <summary>
/// Stage modes. The numbers are the ones stage lines store ("StageType_1" .. "StageType_6").
/// </summary>
public enum StageType
{
    普通模式_1 = 1,
    丧尸模式_2 = 2,
    计时模式_3 = 3,
    动物模式_4 = 4,
    人质模式_5 = 5,
    蜂巢模式_6 = 6,
}
