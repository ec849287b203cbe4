/// <summary>
/// A sight. distance is its zoom: the aim view narrows by 12 x distance / 100 when fully drawn.
/// </summary>
public class AimData
{
    public string prefabName;
    public string name;
    public int goldPrice;
    public int diamondPrice;
    public int distance;
}
