using AFramework;
using AFramework.ExtensionMethods;
using AFramework.UI;
using UnityEngine;
using Xunit;

public class FrameworkTests : GameTest
{
    [Fact]
    public void MenusPushAndPopOnTheCanvas()
    {
        BootToMainMenu();
        var main = (MainMenu)CanvasManager.GetTopMenu(eUILayer.Menu);

        // A push behind the loading overlay, which closes once the menu is shown; Pop brings back the one below.
        main.SettingButton.onClick.Invoke();
        GameRun.Wait(1);
        var setting = (SettingMenu)CanvasManager.GetTopMenu(eUILayer.Menu);
        Assert.False(SingletonMono<GlobalGUI>.I.loadUIView.gameObject.activeSelf);
        setting.BackButton.onClick.Invoke();
        GameRun.Wait(1);
        Assert.Same(main, CanvasManager.GetTopMenu(eUILayer.Menu));
        Assert.False(setting.gameObject.activeSelf);

        // Preload ran once: one listener a button, on every push of the same instance; Init shows today's zeni.
        main.StartGameButton.onClick.Invoke();
        GameRun.Wait(1);
        var mode = (SelectModeMenu)CanvasManager.GetTopMenu(eUILayer.Menu);
        mode.DifficultyButton.onClick.Invoke();
        Assert.Equal("DIFFICULTY: MEDIUM", mode.DifficultyText.text);

        mode.BackButton.onClick.Invoke();
        GameRun.Wait(1);
        SingletonMono<DataManager>.I.AddZeni(300);
        main.StartGameButton.onClick.Invoke();
        GameRun.Wait(1);
        Assert.Same(mode, CanvasManager.GetTopMenu(eUILayer.Menu));
        Assert.Equal("300", mode.ZenieText.text);
        mode.DifficultyButton.onClick.Invoke();
        Assert.Equal("DIFFICULTY: HARD", mode.DifficultyText.text);

        // RefreshMenu redraws the top menu: the HELL tournament stops offering a fighter once it is owned.
        mode.TournamentButton.onClick.Invoke();
        mode.DifficultyButton.onClick.Invoke();
        Assert.True(mode.FighterReward.activeSelf);
        SingletonMono<DataManager>.I.UnlockNewCharacter(CurrencyType.ADS, 0, TournamentManager.sFighterRewardName);
        CanvasManager.RefreshMenu();
        Assert.False(mode.FighterReward.activeSelf);
    }

    [Fact]
    public void ALayersRaycastValueIsTheMaskOfThatLayer()
    {
        // An odd layer (the fighters') and one above 15.
        Assert.Equal(1 << 9, ((LayerMask)9).GetRaycastValue());
        Assert.Equal(1 << 20, ((LayerMask)20).GetRaycastValue());
    }
}
