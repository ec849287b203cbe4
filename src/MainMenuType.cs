/// <summary>
/// Tabs of the main menu. The first value is none, so the first tab tap opens its panel.
/// </summary>
public enum MainMenuType
{
    nothing,
    Game,
    Equipment,
    Shop,
}
