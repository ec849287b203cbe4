/*
 * Keeps the shop's products as one list per ShopType. The static constructor fills them through
 * AddArcheryData, which appends each entry to the list that GetArcheriesByType finds or creates,
 * so the order of calls sets each kind's display order. In every row, number equals saleNumber ×
 * (100 + discount) / 100, for example 3000 × 1.2 = 3600 or 8 × 1.25 = 10; nothing computes or
 * checks this.
 */
using System.Collections.Generic;

/// <summary>
/// The shop's products by kind, in display order. Names are distinct across the kinds.
/// </summary>
public static class ArcheryData_IAPC
{
    public enum ShopType
    {
        Dimond,
        Gold,
        Life,
        ADS,
    }

    private static Dictionary<ShopType, List<ArcheryData_IAPData>> mArcheries = new Dictionary<ShopType, List<ArcheryData_IAPData>>();

    static ArcheryData_IAPC()
    {
        AddArcheryData(ShopType.Gold, "Pile of Coins", 0.99f, 1000, 1000, 0, 1);
        AddArcheryData(ShopType.Gold, "Stack of Coins", 2.99f, 3600, 3000, 20, 2);
        AddArcheryData(ShopType.Gold, "Bag of Coins", 9.99f, 14000, 10000, 40, 3);
        AddArcheryData(ShopType.Gold, "Chest of Coins", 19.99f, 32000, 20000, 60, 4);

        AddArcheryData(ShopType.Dimond, "Handful of Diamonds", 0.99f, 10, 10, 0, 1);
        AddArcheryData(ShopType.Dimond, "Pouch of Diamonds", 2.99f, 36, 30, 20, 2);
        AddArcheryData(ShopType.Dimond, "Box of Diamonds", 9.99f, 140, 100, 40, 3);
        AddArcheryData(ShopType.Dimond, "Chest of Diamonds", 19.99f, 320, 200, 60, 4);

        AddArcheryData(ShopType.Life, "3 Lives", 0.99f, 3, 3, 0, 1);
        AddArcheryData(ShopType.Life, "5 Lives", 1.99f, 5, 5, 0, 2);
        AddArcheryData(ShopType.Life, "10 Lives", 2.99f, 10, 8, 25, 3);

        AddArcheryData(ShopType.ADS, "Remove Ads", 2.99f, 1, 1, 0, 1);
    }

    static void AddArcheryData(ShopType type, string name, float price, int number, int saleNumber, int discount, int icon)
    {
        ArcheryData_IAPData d = new ArcheryData_IAPData();
        d.name = name;
        d.price = price;
        d.number = number;
        d.saleNumber = saleNumber;
        d.discount = discount;
        d.icon = icon;
        // Going through GetArcheriesByType lets the first product of a kind create that kind's
        // list, so no kind needs to be set up beforehand.
        GetArcheriesByType(type).Add(d);
    }

    /// <summary>
    /// The products of one kind; an empty list for a kind with none.
    /// </summary>
    public static List<ArcheryData_IAPData> GetArcheriesByType(ShopType type)
    {
        List<ArcheryData_IAPData> list;
        // The method returns the stored list, not a copy, so a caller that adds or removes items
        // changes what the shop holds. Asking for a kind with no products stores a new empty list.
        if (!mArcheries.TryGetValue(type, out list))
        {
            list = new List<ArcheryData_IAPData>();
            mArcheries.Add(type, list);
        }
        return list;
    }
}
