using UnityEngine.SceneManagement;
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
        // It quits in the game's first scene, before the trampoline has loaded the splash screen.
        Assert.Equal(FirstScene.BootScene, SceneManager.GetActiveScene().name);
        Assert.False(SteamNetworkPlatform.Initialized);
    }
}
