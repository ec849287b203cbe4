/// <summary>
/// A bow. power raises the arrow speed (x 1 + power / 1000); speed is the draw speed, 100 being
/// the base.
/// </summary>
public class BowData
{
    public string prefabName;
    public string name;
    public int goldPrice;
    public int diamondPrice;
    public int power;
    public int speed;
}
