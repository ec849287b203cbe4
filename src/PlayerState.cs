/// <summary>
/// State of the player's bow.
/// </summary>
public enum PlayerState
{
    Stay,
    DrawBow,
    Aim,
    WaitForEnd,
    // The state the player is back in after a shot (UITutorialPanel waits for it): Stay.
    进入 = Stay,
}
