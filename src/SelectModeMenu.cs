/*
 * Drives the game-mode selection screen. Mode buttons and the difficulty button change the menu's
 * current mode and difficulty, and each change ends in UpdateModeUI. UpdateModeUI redraws the
 * name, rule, rewards and button tints from the config record for that mode and difficulty. Versus
 * and Arcade each remember their last difficulty, while a tournament in progress forces its own.
 * Continue hands the choice to GameManager and, behind a loading view, opens fighter selection,
 * the tournament menu, or a dialog if a running tournament's difficulty was changed.
 */
using AFramework;
using AFramework.UI;
using UnityEngine;
using UnityEngine.UI;

public class SelectModeMenu : BaseUIMenu
{
    public Text ZenieText;
    public Text DiamondText;

    public Text ModeNameText;
    public Text RuleText;
    public Text ZenniRewardText;
    public Text DiamondRewardText;
    public GameObject FighterReward;

    public Button DifficultyButton;
    public Text DifficultyText;

    public Button VersusButton;
    public Button ArcadeButton;
    public Button TournamentButton;
    public Button SurvivalButton;
    public Button TrainingButton;

    private GameMode mCurrentGameMode = GameMode.VERSUS;
    /// <summary>
    /// Difficulty that is shown and cycled by the difficulty button; together with the mode it
    /// selects the config record.
    /// </summary>
    private GameDifficult mCurrentDifficult;

    /// <summary>
    /// Last difficulty used in Versus (and Arcade below). UpdateModeUI writes it while that mode is
    /// current, and ChangeGameMode restores it. Example: set Arcade to HARD, switch to Versus, then
    /// back, and Arcade shows HARD again.
    /// </summary>
    private GameDifficult mVersusDifficult;
    private GameDifficult mArcadeDifficult;

    public Button ContinueButton;
    public Button BackButton;

    /// <summary>
    /// Tint for the current mode's button: red 241/255, full green, no blue, opaque. Every other
    /// mode button is set to white.
    /// </summary>
    private static Color sSelectedColor = new Color(241f / 255f, 1f, 0f, 1f);

    /// <summary>
    /// Each listener plays a menu sound before acting. Mode buttons go through ChangeGameMode, so
    /// the difficulty is swapped before the redraw.
    /// </summary>
    public override void Preload()
    {
        base.Preload();

        ContinueButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
            SelectMode();
        });

        BackButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
            // The loading view runs this callback. Popping every Menu layer before pushing
            // MainMenu leaves MainMenu as the only menu.
            SingletonMono<GlobalGUI>.I.loadUIView.StartLoadView(() =>
            {
                CanvasManager.PopAllLayer(eUILayer.Menu);
                CanvasManager.Push("MainMenu");
            });
        });

        VersusButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
            ChangeGameMode(GameMode.VERSUS);
        });

        ArcadeButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
            ChangeGameMode(GameMode.ARCADE);
        });

        TournamentButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
            ChangeGameMode(GameMode.TOURNAMENT);
        });

        SurvivalButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
            ChangeGameMode(GameMode.SURVIVAL);
        });

        TrainingButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
            ChangeGameMode(GameMode.TRANING);
        });

        DifficultyButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
            SetDifficulty();
        });
    }

    public override void Init(object[] initParams)
    {
        base.Init(initParams);

        // Balances are read on each Init, so amounts changed elsewhere show when the menu returns.
        ZenieText.text = SingletonMono<DataManager>.I.zeni.ToString();
        DiamondText.text = SingletonMono<DataManager>.I.diamond.ToString();

        // Re-running ChangeGameMode for Tournament syncs the difficulty with a tournament that may
        // have started or changed since this menu last ran.
        if (mCurrentGameMode == GameMode.TOURNAMENT)
        {
            ChangeGameMode(GameMode.TOURNAMENT);
        }

        UpdateModeUI();
    }

    public override void UpdateUI()
    {
        base.UpdateUI();

        UpdateModeUI();
    }

    private void UpdateModeUI()
    {
        // The record is looked up from difficulty and mode together, so each combination needs its
        // own game mode config entry.
        int modeID = SingletonMono<GameManager>.I.GetModeID((int)mCurrentDifficult, (int)mCurrentGameMode);
        ConfigGameModeRecord modeRecord = ConfigDataManager.configGameMode.GetRecord(modeID);
        ModeNameText.text = string.Format("{0} MODE", modeRecord.name);
        RuleText.text = modeRecord.rule;
        DifficultyText.text = string.Format("DIFFICULTY: {0}", mCurrentDifficult.ToString());

        // Training has no difficulty choice, so its button is hidden.
        DifficultyButton.gameObject.SetActive(mCurrentGameMode != GameMode.TRANING);

        // Hides the whole zeni panel, the text's parent, for Tournament and Training. The
        // tournament branch below may show it again, so this line must stay before that branch.
        ZenniRewardText.transform.parent.gameObject.SetActive(mCurrentGameMode != GameMode.TOURNAMENT && mCurrentGameMode != GameMode.TRANING);
        if (mCurrentGameMode == GameMode.SURVIVAL)
        {
            // Survival shows no fixed amount, so "x???" replaces the record's reward.
            ZenniRewardText.text = "x???";
        }
        else
        {
            ZenniRewardText.text = string.Format("x {0}", modeRecord.reward);
        }

        bool isUnlockFighterReward = SingletonMono<DataManager>.I.IsUnlockCharacter(TournamentManager.sFighterRewardName);
        // Both tournament-only panels start hidden, so no other mode shows them. The fighter
        // reward takes the place of an amount only in a HELL tournament whose reward fighter is
        // still locked.
        DiamondRewardText.transform.parent.gameObject.SetActive(false);
        FighterReward.SetActive(false);
        if (mCurrentGameMode == GameMode.TOURNAMENT && !isUnlockFighterReward && mCurrentDifficult == GameDifficult.HELL)
        {
            DiamondRewardText.transform.parent.gameObject.SetActive(false);
            FighterReward.SetActive(true);
        }
        else if (mCurrentGameMode == GameMode.TOURNAMENT)
        {
            // Above EASY the tournament pays diamonds, and at EASY it pays zeni, as the bracket's
            // claim does; only one reward panel is shown.
            DiamondRewardText.transform.parent.gameObject.SetActive(mCurrentDifficult > GameDifficult.EASY);
            ZenniRewardText.transform.parent.gameObject.SetActive(mCurrentDifficult <= GameDifficult.EASY);

            FighterReward.SetActive(false);
            DiamondRewardText.text = string.Format("x {0}", Singleton<TournamentManager>.I.GetDiamondReward(mCurrentDifficult));
            ZenniRewardText.text = string.Format("x {0}", Singleton<TournamentManager>.I.GetDiamondReward(mCurrentDifficult));
        }

        // Storing the difficulty after each redraw is how the per-mode memory updates;
        // SetDifficulty and ChangeGameMode both end here.
        if (mCurrentGameMode == GameMode.ARCADE)
        {
            mArcadeDifficult = mCurrentDifficult;
        }
        else if (mCurrentGameMode == GameMode.VERSUS)
        {
            mVersusDifficult = mCurrentDifficult;
        }

        // Only the button whose mode matches the current one gets the tint.
        VersusButton.image.color = mCurrentGameMode == GameMode.VERSUS ? sSelectedColor : Color.white;
        ArcadeButton.image.color = mCurrentGameMode == GameMode.ARCADE ? sSelectedColor : Color.white;
        TournamentButton.image.color = mCurrentGameMode == GameMode.TOURNAMENT ? sSelectedColor : Color.white;
        SurvivalButton.image.color = mCurrentGameMode == GameMode.SURVIVAL ? sSelectedColor : Color.white;
        TrainingButton.image.color = mCurrentGameMode == GameMode.TRANING ? sSelectedColor : Color.white;
    }

    /// <summary>
    /// Cycles EASY, MEDIUM, HARD, HELL and back to EASY; HELL, or any unmatched value, becomes
    /// EASY.
    /// </summary>
    private void SetDifficulty()
    {
        if (mCurrentDifficult== GameDifficult.EASY)
        {
            mCurrentDifficult = GameDifficult.MEDIUM;
        }
        else if (mCurrentDifficult == GameDifficult.MEDIUM)
        {
            mCurrentDifficult = GameDifficult.HARD;
        }
        else if (mCurrentDifficult == GameDifficult.HARD)
        {
            mCurrentDifficult = GameDifficult.HELL;
        }
        else
        {
            mCurrentDifficult = GameDifficult.EASY;
        }

        // Writes the new difficulty to save data and saves at once; the redraw then stores it for
        // this mode. In a tournament in progress this can differ from the tournament's own
        // difficulty, which SelectMode checks.
        SingletonMono<DataManager>.I.saveData.gameDifficult = mCurrentDifficult;
        SingletonMono<DataManager>.I.SaveGameData();
        UpdateModeUI();
    }

    /// <summary>
    /// A tournament in progress sets the difficulty from TournamentManager. Arcade and Versus
    /// restore their remembered values. Survival, Training and Tournament with none in progress
    /// keep the current difficulty.
    /// </summary>
    private void ChangeGameMode(GameMode gameMode)
    {
        mCurrentGameMode = gameMode;

        if(mCurrentGameMode == GameMode.TOURNAMENT && Singleton<TournamentManager>.I.IsOnTournament())
        {
            mCurrentDifficult = Singleton<TournamentManager>.I.CurrentDifficult;
        }
        else if(mCurrentGameMode == GameMode.ARCADE)
        {
            mCurrentDifficult = mArcadeDifficult;
        }
        else if(mCurrentGameMode == GameMode.VERSUS)
        {
            mCurrentDifficult = mVersusDifficult;
        }

        UpdateModeUI();
    }

    private void SelectMode()
    {
        SingletonMono<GameManager>.I.gameMode = mCurrentGameMode;
        // Training always runs on MEDIUM, whatever difficulty is displayed. The fighters read the
        // save's copy, so both hold the difficulty fought.
        SingletonMono<GameManager>.I.gameDifficult = mCurrentGameMode == GameMode.TRANING ? GameDifficult.MEDIUM : mCurrentDifficult;
        // Assigned in memory only; SaveGameData is not called here.
        SingletonMono<DataManager>.I.saveData.gameDifficult = SingletonMono<GameManager>.I.gameDifficult;
        // Only a booster dialog sets boosts, so Training and Tournament start without those of an
        // earlier match.
        SingletonMono<GameManager>.I.BoostPower = false;
        SingletonMono<GameManager>.I.BoostHp = false;
        SingletonMono<GameManager>.I.BoostKi = false;
        // Tournament has three outcomes: a changed difficulty asks first, an unchanged one
        // resumes, and none in progress starts from fighter selection.
        if(mCurrentGameMode == GameMode.TOURNAMENT)
        {
            // The comparison uses GameManager's difficulty, which for Tournament equals the
            // displayed one. Confirming surrenders the running tournament and opens fighter
            // selection to start a new one.
            if(Singleton<TournamentManager>.I.IsOnTournament() && SingletonMono<GameManager>.I.gameDifficult != Singleton<TournamentManager>.I.CurrentDifficult)
            {
                MessageWithOptionDialogParams options = new MessageWithOptionDialogParams();
                options.option = "Yes";
                options.defaultOption = "No";
                options.isWatchAds = false;
                options.OnBackButton = () =>
                              {
                                  // This callback only refreshes the menu, so the tournament and
                                  // the mode stay as they were.
                                  CanvasManager.RefreshMenu();
                              };
                options.OnOptionButton = () =>
                {
                    SingletonMono<GlobalGUI>.I.loadUIView.StartLoadView(() =>
                    {
                        Singleton<TournamentManager>.I.Surrender();
                        CanvasManager.Push("SelectFighterMenu", mCurrentGameMode);
                    });
                };
                options.msg = "You have change Tournament difficult!!. Do you want to reset Tournament!!";
                DialogManager.Show(DialogIndex.MessageWithOptionDialog, options);
            }
            else if (Singleton<TournamentManager>.I.IsOnTournament())
            {
                // An unchanged difficulty resumes the running tournament in its own menu.
                SingletonMono<GlobalGUI>.I.loadUIView.StartLoadView(() =>
                {
                    CanvasManager.Push("TournamentMainMenu");
                });
            }
            else
            {
                SingletonMono<GlobalGUI>.I.loadUIView.StartLoadView(() =>
                {
                    CanvasManager.Push("SelectFighterMenu", mCurrentGameMode);
                });
            }
        }
        else
        {
            // Every other mode passes itself to fighter selection as the push parameter.
            SingletonMono<GlobalGUI>.I.loadUIView.StartLoadView(() =>
            {
                CanvasManager.Push("SelectFighterMenu", mCurrentGameMode);
            });
        }
    }
}
