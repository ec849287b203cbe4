/// <summary>
/// Steps of the tutorial, in order.
/// </summary>
public enum TutorialState
{
    初始,
    准备点击,
    瞄准,
    显示风量1,
    第一箭,
    显示风量2,
    第二箭,
    通过,
}
