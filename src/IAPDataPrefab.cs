/// <summary>
/// A bought product, as the shop grants it.
/// </summary>
public class IAPDataPrefab
{
    public ShopType shopType;
    public string ID;
    public float Cost;
    public int InCome;
    public int IconID;
}
