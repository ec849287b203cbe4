/// <summary>
/// A product of the shop. name is the store product id and the text key of its title;
/// billingPoint the store SKU (empty: the name). number is what it grants, saleNumber the amount
/// before the bonus of discount percent; icon the 1-based sprite of its kind in UIManager.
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
