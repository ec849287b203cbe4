/// <summary>
/// An arrow. windResist is the percent of the wind it ignores.
/// </summary>
public class ArrowData
{
    public string prefabName;
    public string name;
    public int goldPrice;
    public int diamondPrice;
    public int windResist;
}
