using UnityEngine.StandIn;
using Xunit;

// The engine's state is one per process: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void TheStartQuitsAtTheLicenceCheck()
    {
        GameRun.NewProcess();
        FirstScene.Boot();
        int frames = Engine.Run(100);

        Assert.True(Engine.QuitRequested);
        Assert.Equal(1, frames);
        Assert.False(SteamNetworkPlatform.Initialized);
    }
}
