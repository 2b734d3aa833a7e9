/*
 * Runs the in-game pause screen. Init freezes game time, tells InGameManager the game is paused
 * and shows an ad banner. Preload wires the buttons: Resume and Close share one path that
 * unfreezes the game and pops this menu, Exit leaves the match, and Help opens a dialog. Every way
 * out of the menu sets the time scale back to 1.
 */
using AFramework;
using AFramework.UI;

public class PauseMenu : BaseUIMenu
{
    public UnityEngine.UI.Button HelpButton;
    public UnityEngine.UI.Button ExitButton;
    public UnityEngine.UI.Button ResumeButton;
    public UnityEngine.UI.Button HomeButton;
    public UnityEngine.UI.Button CloseButton;
    /// <summary>
    /// Setting timeScale to 0 stops all time-scaled updates until Resume or Exit restores it. The
    /// Exit label depends on whether the current mode is TOURNAMENT.
    /// </summary>
    public override void Init(object[] initParams)
    {
        base.Init(initParams);
        SingletonMono<InGameManager>.I.OnPause();
        UnityEngine.Time.timeScale = 0;
        ExitButton.GetComponentInChildren<UnityEngine.UI.Text>().text = SingletonMono<GameManager>.I.gameMode == GameMode.TOURNAMENT ? "QUIT TOURNAMENT" : "EXIT";
        // The Home button is hidden each time the menu opens.
        HomeButton.gameObject.SetActive(false);
        // MONETIZATION: show banner when pause game
        SingletonMono<AdsManager>.I.ShowBanner();
    }

    public override void Preload()
    {
        base.Preload();
        ResumeButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
            Resume();
        });

        CloseButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
            Resume();
        });

        ExitButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
            Exit();
        });

        HelpButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
            DialogManager.Show(DialogIndex.HelpDialog);
        });
    }

    /// <summary>
    /// The time scale is global, so it goes back to 1 first; otherwise whatever loads next would
    /// start frozen.
    /// </summary>
    private void Exit()
    {
        UnityEngine.Time.timeScale = 1;

        // In a tournament, PlayerEndGame is called with false before clearing back to the
        // tournament. Other modes clear straight to the menu.
        if (SingletonMono<GameManager>.I.gameMode == GameMode.TOURNAMENT)
        {
            Singleton<TournamentManager>.I.PlayerEndGame(false);
            SingletonMono<GameManager>.I.ClearToTournament();
        }
        else
        {
            SingletonMono<GameManager>.I.ClearToMenu();
        }

        // The interstitial is tracked and shown only when the named IAP pack has not been bought.
        if (!Singleton<GameDataManager>.I.IsBoughtIAPPack("com.dragon.removeads"))
        {
            SingletonMono<TrackingManager>.I.TrackEvent("INTERSTITIAL", "Inter_Where", "Exit_Game");
            SingletonMono<AdsManager>.I.ShowInterstitial();
        }

        CanvasManager.PopAllLayer(eUILayer.Menu);
        SingletonMono<GlobalGUI>.I.loadMainMenu.ShowBackground(SceneIndex.MainScene);
    }

    /// <summary>
    /// This undoes Init in reverse: it restores time, notifies InGameManager, then pops this menu.
    /// </summary>
    private void Resume()
    {
        UnityEngine.Time.timeScale = 1;
        SingletonMono<InGameManager>.I.OnResume();
        Pop();
        // MONETIZATION: hide banner when resuming game
        SingletonMono<AdsManager>.I.HideBanner();
    }
}
