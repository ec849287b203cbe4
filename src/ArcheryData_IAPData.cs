/// <summary>
/// A product of the shop; name is its store id, billingPoint a store SKU other than the name.
/// </summary>
public class ArcheryData_IAPData
{
    public string name;
    public string billingPoint;
    public float price;
    public int number;
    public int saleNumber;
    public int discount;
    public int icon;
}
