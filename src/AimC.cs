/*
 * Fills a public table of seven sights, ids 2001 to 2007, once in the static constructor before
 * the class is first used. Each sight has a prefab name, display name, gold price, diamond price
 * and distance; at most one price is nonzero, and 2001 costs nothing.
 */
using System.Collections.Generic;

/// <summary>
/// Sights by id (2001 up).
/// </summary>
public static class AimC
{
    public static Dictionary<int, AimData> mAimc = new Dictionary<int, AimData>();

    static AimC()
    {
        AddAimData(2001, "M1", "Iron Sight", 0, 0, 20);
        AddAimData(2002, "M2", "Red Dot Sight", 1200, 0, 50);
        AddAimData(2003, "M3", "Scope 2x", 3500, 0, 80);
        AddAimData(2004, "M4", "Scope 4x", 8000, 0, 120);
        AddAimData(2005, "M5", "Hunter Scope", 0, 40, 160);
        AddAimData(2006, "M6", "Sniper Scope", 0, 100, 200);
        AddAimData(2007, "M7", "Eagle Eye Scope", 0, 200, 250);
    }

    static void AddAimData(int id, string prefabName, string name, int goldPrice, int diamondPrice, int distance)
    {
        AimData d = new AimData();
        d.prefabName = prefabName;
        d.name = name;
        d.goldPrice = goldPrice;
        d.diamondPrice = diamondPrice;
        d.distance = distance;
        // A repeated id makes Add throw, which fails the static constructor, so every later use of
        // AimC throws TypeInitializationException.
        mAimc.Add(id, d);
    }
}
