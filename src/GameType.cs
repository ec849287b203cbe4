/// <summary>
/// Kind of the match being played.
/// </summary>
public enum GameType
{
    PVE,
    PVP,
}
