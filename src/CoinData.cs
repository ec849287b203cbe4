/// <summary>
/// Coins won on a stage for one, two and three stars.
/// </summary>
public class CoinData
{
    public int bronze;
    public int sliver;
    public int gold;
}
