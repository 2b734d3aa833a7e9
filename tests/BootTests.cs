using AFramework;
using AFramework.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests
{
    [Fact]
    public void FirstRunLoadsTheTablesAndPlaysTheTutorialMatch()
    {
        GameRun.Boot(GameRun.NewDataFolder());
        GameRun.Wait(4);

        Assert.NotNull(ConfigDataManager.configFighter);
        Assert.NotNull(ConfigDataManager.configDailyMission);
        Assert.True(SingletonMono<GameManager>.I.IsTutorialMatch);
        Assert.Equal(0, SingletonMono<GameManager>.I.player);
        Assert.Equal(1, SingletonMono<GameManager>.I.npc);
        Assert.Equal(SceneIndex.Battle, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("EmptyMenu", CanvasManager.GetTopMenu(eUILayer.Menu).name);
    }
}
