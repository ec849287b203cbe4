// The stats endpoint as the game posts to it.
using Mobile;
using UnityEngine;
using Xunit;

public class ServicesTests
{
    [Fact]
    public void StatsEventArrivesAsItsLogLine()
    {
        GameRun.Start(GameRun.PassedSave());
        Assert.Null(StatsEndpoint.TrustProblem);
        // The first event registers the device (GameServer.Reg) and is dropped.
        StatServer.Instance.BeginGame(3);
        Assert.False(string.IsNullOrEmpty(SaveManager._inst.uid));
        StatServer.Instance.BeginGame(3);
        string expected = "BeginGame," + Application.version + ",1,1,0,0," + SaveManager._inst.uid + ",0,1,0,2000,3,,,,,,,,";
        Assert.Equal(expected, StatsEndpoint.WaitForLine(l => l == expected, 10000));
    }
}
