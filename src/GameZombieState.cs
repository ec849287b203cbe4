/// <summary>
/// Whether the player is still alive in a zombie or beehive stage.
/// </summary>
public enum GameZombieState
{
    Normal,
    Dead,
}
