/// <summary>
/// One side of a PVP match: arrows left, the last shot's score and the running total.
/// </summary>
public class FighterData
{
    public int Arrow;
    public int NowScore;
    public int AllScore;

    public void Reset(int arrows)
    {
        Arrow = arrows;
        NowScore = 0;
        AllScore = 0;
    }
}
