/// <summary>
/// Kinds of views; each has its folder under Resources/Prefabs (see PoolManager).
/// </summary>
public enum PrefabType
{
    Item,
    Effect,
    UI,
    UIAnimation,
    Scene,
    Sound,
    Stage,
}
