// The stats endpoint as the game posts to it.
using Mobile;
using UnityEngine;
using Xunit;

public class ServicesTests
{
    [Fact]
    public void StatsEventArrivesAsItsLogLineAndALaterFailedPostIsReported()
    {
        GameRun.Start(GameRun.PassedSave());
        Assert.Null(StatsEndpoint.TrustProblem);
        // The first event registers the device (GameServer.Reg) and is dropped.
        StatServer.Instance.BeginGame(3);
        Assert.False(string.IsNullOrEmpty(SaveManager._inst.uid));
        StatServer.Instance.BeginGame(3);
        string expected = "BeginGame," + Application.version + ",1,1,0,0," + SaveManager._inst.uid + ",0,1,0,2000,3,,,,,,,,";
        Assert.Equal(expected, StatsEndpoint.WaitForLine(l => l == expected, 10000));
        EngineHost.Run(1f);

        // The network goes down (nothing listens on the proxy's port): the next post fails, after
        // one that succeeded.
        SaveManager._inst.debugProxyAddress = "127.0.0.1:1";
        var logs = GameRun.Logs(() => {
            StatServer.Instance.BeginGame(4);
            // The post runs on its own thread: give it wall-clock time.
            for (int i = 0; i < 20; i++) {
                System.Threading.Thread.Sleep(100);
                EngineHost.Run(0.1f);
            }
        });
        Assert.Contains("Log StatServer download fail!", logs);
    }

    [Fact]
    public void ARegistrationIsPostedAndTheNextRunLogsIn()
    {
        string save = GameRun.PassedSave();
        GameRun.Start(save);
        StatServer.Instance.BeginGame(1);
        string uid = SaveManager._inst.uid;
        Assert.NotNull(StatsEndpoint.WaitForLine(l => l.StartsWith("Reg,") && l.Contains("," + uid + ","), 10000));

        GameRun.Start(save);
        EngineHost.Run(2f);
        Assert.Equal(uid, SaveManager._inst.uid);
        Assert.NotNull(StatsEndpoint.WaitForLine(l => l.StartsWith("Login,") && l.Contains("," + uid + ","), 10000));
    }
}
