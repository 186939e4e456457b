using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashScreenLoads()
    {
        Game.Boot(TestGame.Fresh());
        EngineHost.Run(2);
        Assert.Equal("SplashScreen", SceneManager.GetActiveScene().name);
    }
}
