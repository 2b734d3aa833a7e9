/*
 * Holds the match setup (player and opponent fighter indexes, map, mode, difficulty, AI level)
 * across scene loads and moves the game into and between fights. Init registers and loads save
 * data, starts the other managers, schedules two local notifications and registers the menus.
 * OnPlay fills in any unset fighter, picks the opponent and AI level for the current mode, saves,
 * and opens the prepare-fight menu after a loading view. listPlayedNpc collects the opponents met
 * in a run: NextEnemy adds to it, the reset methods clear it, and survival rewards scale with its
 * count. The menu each reset stores in defaultMenu is pushed whenever the main scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using AFramework;
using AFramework.UI;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Linq;
using UnityEngine.Events;

public class GameManager : SingletonMono<GameManager>
{
    /// <summary>
    /// For player and npc, OnPlay treats -1 or a value equal to the fighter record count as "not
    /// chosen" and picks an unlocked fighter at random.
    /// </summary>
    [HideInInspector]
    public int
		player,
		npc,
		map,
		currentHP;
    [HideInInspector]
    public bool
		isWin,
		isPrefectWin;
    [HideInInspector]
    public int totalBonus;
    [HideInInspector]
    public GameMode gameMode;
    [HideInInspector]
    public GameDifficult gameDifficult;
    [HideInInspector]
    public string defaultMenu;
    [HideInInspector]
    public bool BoostPower;
    public bool
        BoostHp,
        BoostKi;

    public bool
        HavePlayGame,
        IsTutorialMatch,
        NeedShowRating,
    HaveViewAdsTrial;
    /// <summary>
    /// Id of the chosen AI record; GetEnemyAILevel and GetEnemyAiRecordId both return it.
    /// </summary>
    private int aiLevel;
    /// <summary>
    /// Opponents already fought in the current run; arcade picks skip them, and a count of 4 ends
    /// survival.
    /// </summary>
    private List<int> listPlayedNpc;

    private void Awake()
    {
        listPlayedNpc = new List<int>();
        // Every later load of the main scene then shows the menu held in defaultMenu.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public void Init(System.Action _callback)
    {
        defaultMenu = "MainMenu";
        // The callback runs before any save data is registered or loaded.
        if (_callback != null)
			_callback ();
        // Each manager registers its save data before the SaveGameManager Load call below.
        Singleton<GameDataManager>.I.RegisterSaveData();
        SingletonMono<GiftCodeManager>.I.RegisterSaveData();
        Singleton<NoelGiftManager>.I.RegisterSaveData();
        Singleton<DailyRewardManager>.I.RegisterSaveData();
        Singleton<TournamentManager>.I.RegisterSaveData();
        Singleton<SaveGameManager>.I.Load(saveData: true, saveMission: true);
        Singleton<NoelGiftManager>.I.Init();
        SingletonMono<AdsManager>.I.Init();
        Singleton<TournamentManager>.I.Init();
        Singleton<LocalNotificationManager>.I.Init();
        // Random.Range with ints excludes the upper bound, so this is 2 or 3 days ahead.
        DateTime timeRoundTournament = DateTime.Now.AddDays(UnityEngine.Random.Range(2, 4));
        // Hours 23 to 5 are pushed to 6 o'clock, keeping minutes: at 23:10 it adds 31 - 24 = 7
        // hours, giving 06:10; at 02:40 the next check adds 4 hours, giving 06:40.
        if (timeRoundTournament.Hour >= 23)
        {
            timeRoundTournament = timeRoundTournament.AddHours(31 - (timeRoundTournament.Hour + 1));
        }
        if (timeRoundTournament.Hour < 6)
        {
            timeRoundTournament = timeRoundTournament.AddHours(6 - timeRoundTournament.Hour);
        }

        // Four hours ahead, moved out of the 23:00 to 06:00 window the same way.
        DateTime timeLuckySpin = DateTime.Now.AddHours(4);
        if (timeLuckySpin.Hour >= 23)
        {
            timeLuckySpin = timeLuckySpin.AddHours(31 - (timeLuckySpin.Hour + 1));
        }
        if (timeLuckySpin.Hour < 6)
        {
            timeLuckySpin = timeLuckySpin.AddHours(6 - timeLuckySpin.Hour);
        }

        Singleton<LocalNotificationManager>.I.CreateScheduledNotification("Stick Shadow", "Free Lucky Spin!", "Come back and try your luck!", timeLuckySpin);
        Singleton<LocalNotificationManager>.I.CreateScheduledNotification("Stick Shadow", "Tournament", "Defeat all fighter to become great fighter!", timeRoundTournament);

        Singleton<DailyRewardManager>.I.Init();

        // Menu prefabs are found under Prefabs/UI/ by their type names.
        CanvasManager.Init("Prefabs/UI/", "",
            nameof(MainMenu),
            nameof(CasinoMenu),
            nameof(CollectionMenu),
            nameof(IAPStoreMenu),
            nameof(SelectModeMenu),
            nameof(SelectFighterMenu),
            nameof(TournamentMainMenu),
            nameof(SettingMenu),
            nameof(PrepareFightMenu),

            nameof(EmptyMenu),
            nameof(PauseMenu),
            nameof(TournamentRewardMenu),
            nameof(RewardMenu)
        );
    }

    void RandomNextNpcForTournamentMode()
    {
        // The opponent index comes from TournamentManager, and the AI record is picked uniformly
        // from the tournament's AI level group.
        npc = Singleton<TournamentManager>.I.GetEnemyIndex();
        var aiList = ConfigDataManager.configAI.GetAiLevel(Singleton<TournamentManager>.I.GetAILevel());
        var index = UnityEngine.Random.Range(0, aiList.Count);
        aiLevel = aiList[index].id;
    }

    public void OnPlay()
    {
        HaveViewAdsTrial = false;
        // A random unlocked fighter other than npc is used; if npc is still unset, the Remove call
        // leaves the list unchanged.
        if (player == -1 || player == ConfigDataManager.configFighter.records.Count)
        {
            List<int> listAvailablePl = GetUnlockedFighter();
            listAvailablePl.Remove(npc);

            player = listAvailablePl[UnityEngine.Random.Range(0, listAvailablePl.Count)];
        }
        SingletonMono<DataManager>.I.saveData.lastHeroChoose = player;

        if (npc == -1 || npc == ConfigDataManager.configFighter.records.Count)
        {
            List<int> listAvailableNpc = GetUnlockedFighter();
            listAvailableNpc.Remove(player);

            npc = listAvailableNpc[UnityEngine.Random.Range(0, listAvailableNpc.Count)];
        }

        // An out-of-range player index falls back to record 0, and a locked fighter uses up one
        // trial.
        if (!SingletonMono<DataManager>.I.IsUnlockCharacter(ConfigDataManager.configFighter.records[player < ConfigDataManager.configFighter.records.Count ? player : 0].name))
            Singleton<GameDataManager>.I.UseTrial(ConfigDataManager.configFighter.records[player < ConfigDataManager.configFighter.records.Count ? player : 0].name);

        if (gameMode == GameMode.VERSUS || gameMode == GameMode.TRANING)
        {
            if (npc == -1 || npc == ConfigDataManager.configFighter.records.Count)
            {
                List<int> listAvailableNpc = GetUnlockedFighter();
                listAvailableNpc.Remove(player);

                npc = listAvailableNpc[UnityEngine.Random.Range(0, listAvailableNpc.Count)];
            }
        }


        // Arcade and survival pick a fresh opponent, versus keeps the chosen one but rolls an AI
        // level, training keeps the previous aiLevel, and tournament asks TournamentManager.
        if (gameMode == GameMode.ARCADE)
        {
            RandomNextNpcForArcadeMode();
        }
        else if (gameMode == GameMode.VERSUS)
        {
            RandomAILevel();
        }
        else if (gameMode == GameMode.SURVIVAL)
        {
            RandomNextNpcForArcadeMode();
        }
        else if (gameMode == GameMode.TRANING)
        {

        }
        else if (gameMode == GameMode.TOURNAMENT)
        {
            RandomNextNpcForTournamentMode();
        }

        SingletonMono<DataManager>.I.SaveGameData();
        // The prepare-fight menu is pushed only once the loading view calls back.
        SingletonMono<GlobalGUI>.I.loadUIView.StartLoadView(() => CanvasManager.Push(nameof(PrepareFightMenu)));
    }
    /// <summary>
    /// Returns the record indexes, in ascending order, of fighters the save data marks as unlocked.
    /// </summary>
    public List<int> GetUnlockedFighter()
    {
        var listFighter = new List<int>();

        for (int i = 0; i < ConfigDataManager.configFighter.records.Count; i++)
        {
            if (SingletonMono<DataManager>.I.IsUnlockCharacter(ConfigDataManager.configFighter.records[i].name))
                listFighter.Add(i);
        }

        return listFighter;
    }

    public int GetEnemyAILevel()
    {
        return aiLevel;
    }

    void RandomAILevel()
    {
        // The difficulty enum value is the group key for AI records, and one record is chosen
        // uniformly.
        var aiList = ConfigDataManager.configAI.GetAiLevel((int)gameDifficult);
        var index = UnityEngine.Random.Range(0, aiList.Count);
        aiLevel = aiList[index].id;
    }

    void OnSceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        if (arg0.buildIndex == SceneIndex.MainScene)
        {
            // The menu layer is emptied first, so only defaultMenu is left on it.
            CanvasManager.PopAllLayer(eUILayer.Menu);
            CanvasManager.Push(defaultMenu);
            SingletonMono<GlobalGUI>.I.loadMainMenu.HideBackground();
        }
    }

    public int GetModeID(int difficult, int modeIndex)
    {
        // For example, difficulty 2 and mode 3 give 2 * 6 + 3 = 15.
        return (difficult * 6) + modeIndex; //6 is number gamemode current.
    }

    public bool CheckEndSurvivalMode()
    {
        // A survival run ends once four opponents have been recorded.
        if (listPlayedNpc.Count == 4) return true;

        return false;
    }

    public void RandomMap()
    {
        map = UnityEngine.Random.Range(0, ConfigDataManager.configBattleMap.records.Count);
    }

    public void PlayerWin()
    {
    }

    public int GetEnemyAiRecordId()
    {
        return aiLevel;
    }

    public void NextEnemy()
    {
        // The current opponent is recorded before the new pick, so it is excluded from that pick.
        listPlayedNpc.Add(npc);
        RandomNextNpcForArcadeMode();
        RandomMap();
        defaultMenu = nameof(PrepareFightMenu);
    }

    /// <summary>
    /// Same as ClearToMainMenu: HP, bonus and the played list are reset.
    /// </summary>
    public void ResetRunToMainMenu()
    {
        currentHP = 0;
        totalBonus = 0;
        listPlayedNpc.Clear();
        defaultMenu = nameof(MainMenu);
    }

    public void ResetNewMatch()
    {
        currentHP = 0;
        listPlayedNpc.Clear();
        RandomNextNpcForArcadeMode();
        RandomMap();
        defaultMenu = nameof(PrepareFightMenu);
    }

    /// <summary>
    /// Keeps totalBonus and leaves npc and the map unchanged, unlike ResetNewMatch.
    /// </summary>
    public void ResetVernusMatch()
    {
        currentHP = 0;
        listPlayedNpc.Clear();
        defaultMenu = nameof(PrepareFightMenu);
    }

    public void ClearToMenu()
    {
        currentHP = 0;
        totalBonus = 0;
        listPlayedNpc.Clear();
        defaultMenu = nameof(SelectModeMenu);
    }

    public void ClearToMainMenu()
    {
        currentHP = 0;
        totalBonus = 0;
        listPlayedNpc.Clear();
        defaultMenu = nameof(MainMenu);
    }

    /// <summary>
    /// Keeps totalBonus and the played list, and only resets HP.
    /// </summary>
    public void ClearToTournament()
    {
        currentHP = 0;
        defaultMenu = nameof(TournamentMainMenu);
    }

    /// <summary>
    /// Candidates are every record that is not coming soon, not the player, and not already fought.
    /// </summary>
    void RandomNextNpcForArcadeMode()
    {
        int totalFighter = ConfigDataManager.configFighter.records.Count;
        List<int> listFighter = new List<int>();
        for (int i = 0; i < totalFighter; i++)
        {
            //Prevent select character comming soon in campaign
            if (ConfigDataManager.configFighter.records[i].price_type == CurrencyType.COMMING_SOON)
                continue;

            //If characture is selected as player, continue
            if (i == player)
                continue;

            //if character is played, continue
            if (listPlayedNpc.Contains(i))
                continue;

            listFighter.Add(i);
        }

        int indexNext = UnityEngine.Random.Range(0, listFighter.Count);
        if (indexNext >= listFighter.Count)
            indexNext = listFighter.Count - 1;

        if (indexNext < 0)
            indexNext = 0;

        // A uniform pick from the candidates, then the AI level is rolled again from
        // gameDifficult.
        npc = listFighter[indexNext];

        RandomAILevel();
    }

    public int GetZenieReward()
    {
        // Mode and difficulty select one ConfigGameMode record through GetModeID.
        int modeID = GetModeID((int)gameDifficult, (int)gameMode);
        ConfigGameModeRecord record = ConfigDataManager.configGameMode.GetRecord(modeID);

        if (gameMode != GameMode.SURVIVAL)
            return record.reward;

        int reward = 0;
        int matchWin = listPlayedNpc.Count;
        // With base reward r: 4 wins give (8 - 2) * r = 6r, 3 wins give 4r, 2 give 2r, 1 gives r /
        // 2 with integer division (r = 5 gives 2), and 0 gives 0.
        if (matchWin > 2)
        {
            reward = ((2 * matchWin) - 2) * record.reward;
        }
        else if (matchWin == 2)
        {
            reward = record.reward * 2;
        }
        else if (matchWin == 1)
        {
            reward = record.reward / 2;
        }
        return reward;
    }
    public void PlayerLose()
    {
    }
}
