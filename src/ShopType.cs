/// <summary>
/// Kinds of goods shown by the shop and the income panels.
/// </summary>
public enum ShopType
{
    无,
    金币,
    钻石,
    体力,
    箭,
    时间,
    去广告,
}
