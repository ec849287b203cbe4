/// <summary>
/// States of the game, switched by GameMain.ChangeState.
/// </summary>
public enum EGameStateType
{
    // Before the first ChangeState (the title).
    None,
    // The main menu.
    Game,
    // A stage being played.
    Bttale,
}
