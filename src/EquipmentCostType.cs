/// <summary>
/// Tabs of the equipment list.
/// </summary>
public enum EquipmentCostType
{
    Coin,
    Diamond,
    Owned,
}
