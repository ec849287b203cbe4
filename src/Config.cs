using System;

/// <summary>
/// Settings of the game.
/// </summary>
public class Config : Singleton<Config>
{
    // Shows the GM button of the main menu (off as shipped; GAME_GM=1 switches it on).
    public bool mGM;

    public override void Awake()
    {
        base.Awake();
        if (Environment.GetEnvironmentVariable("GAME_GM") == "1")
        {
            mGM = true;
        }
    }
}
