using System.Collections.Generic;

/// <summary>
/// Bows by id (1 up). Ids are distinct from arrows (1001 up) and sights (2001 up).
/// </summary>
public static class BowC
{
    public static Dictionary<int, BowData> mBows = new Dictionary<int, BowData>();

    static BowC()
    {
        // The default bow is free; the others cost gold or diamonds.
        AddBowData(1, "G1", "Wooden Bow", 0, 0, 20, 100);
        AddBowData(2, "G2", "Hunter Bow", 1500, 0, 50, 120);
        AddBowData(3, "G3", "Recurve Bow", 4000, 0, 80, 140);
        AddBowData(4, "G4", "Longbow", 9000, 0, 120, 160);
        AddBowData(5, "G5", "Composite Bow", 0, 50, 160, 180);
        AddBowData(6, "G6", "Dragon Bow", 0, 120, 200, 210);
        AddBowData(7, "G7", "Phoenix Bow", 0, 250, 250, 250);
    }

    static void AddBowData(int id, string prefabName, string name, int goldPrice, int diamondPrice, int power, int speed)
    {
        BowData d = new BowData();
        d.prefabName = prefabName;
        d.name = name;
        d.goldPrice = goldPrice;
        d.diamondPrice = diamondPrice;
        d.power = power;
        d.speed = speed;
        mBows.Add(id, d);
    }
}
