/// <summary>
/// Row type of DataManager.Dic_EquipmentData, which nothing fills or reads.
/// </summary>
public class EquipmentDataPrefab
{
}
