/*
 * Fills a public table of seven arrows, ids 1001 to 1007, once in the static constructor before
 * the class is first used. Each arrow has a prefab name, display name, gold price, diamond price
 * and windResist; at most one price is nonzero, and 1001 costs nothing.
 */
using System.Collections.Generic;

/// <summary>
/// Arrows by id (1001 up).
/// </summary>
public static class ArrowC
{
    public static Dictionary<int, ArrowData> mArrows = new Dictionary<int, ArrowData>();

    static ArrowC()
    {
        AddArrowData(1001, "J1", "Wooden Arrow", 0, 0, 10);
        AddArrowData(1002, "J2", "Feather Arrow", 1000, 0, 20);
        AddArrowData(1003, "J3", "Steel Arrow", 3000, 0, 30);
        AddArrowData(1004, "J4", "Carbon Arrow", 7000, 0, 40);
        AddArrowData(1005, "J5", "Silver Arrow", 0, 40, 55);
        AddArrowData(1006, "J6", "Golden Arrow", 0, 100, 70);
        AddArrowData(1007, "J7", "Diamond Arrow", 0, 200, 85);
    }

    static void AddArrowData(int id, string prefabName, string name, int goldPrice, int diamondPrice, int windResist)
    {
        ArrowData d = new ArrowData();
        d.prefabName = prefabName;
        d.name = name;
        d.goldPrice = goldPrice;
        d.diamondPrice = diamondPrice;
        d.windResist = windResist;
        // A repeated id makes Add throw, which fails the static constructor, so every later use of
        // ArrowC throws TypeInitializationException.
        mArrows.Add(id, d);
    }
}
