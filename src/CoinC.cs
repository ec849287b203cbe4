using System.Collections.Generic;

/// <summary>
/// Coin rewards by stage id. One row per stage, ids 1..N: its Count is the number of stages on
/// the challenge map.
/// </summary>
public static class CoinC
{
    public static Dictionary<int, CoinData> mCoins = new Dictionary<int, CoinData>();

    static CoinC()
    {
        // 50/100/150 on stage 1, ten more bronze every ten stages.
        for (int i = 1; i <= 240; i++)
        {
            int bronze = 50 + (i - 1) / 10 * 10;
            AddCoinData(i, bronze, bronze * 2, bronze * 3);
        }
    }

    static void AddCoinData(int stageId, int bronze, int sliver, int gold)
    {
        CoinData d = new CoinData();
        d.bronze = bronze;
        d.sliver = sliver;
        d.gold = gold;
        mCoins.Add(stageId, d);
    }
}
