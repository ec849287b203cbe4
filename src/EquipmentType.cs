/// <summary>
/// Kinds of equipment.
/// </summary>
public enum EquipmentType
{
    Bow,
    Arrow,
    OpticalSight,
}
