/*
 * Sets up and runs one fight scene. Start loads the map chosen in GameManager, spawns the player
 * and AI fighters from config records and their CharacterInfo assets, and makes each the other's
 * opponent. It then points the camera at both and starts the intro coroutine, which calls
 * StartFight only at its end. Reborn and TeleportAINPC rerun parts of this path for a revive or a
 * replacement enemy. The player1 and player2 fields are shared by every method and stay unset
 * until Start has run.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using UnityEngine.UI;
using AFramework;
using AFramework.UI;

public class InGameManager : SingletonMono<InGameManager>
{
    public static int sMaxReborn = 3;
    private MapInfo mapInfo;
    private BaseCharacter player1;
    private BaseCharacter player2;
    [HideInInspector] public bool isMute;
    /// <summary>
    /// Incremented once per Reborn call and never reset in this class.
    /// </summary>
    [HideInInspector]public int RebornCounter = 0;

    private void Awake()
    {
        // Awake runs before Start, so this pooled effect root exists before any fighter is
        // spawned.
        GameObject effectRoot = new GameObject("InGameEffectPool");
        effectRoot.transform.localPosition = Vector3.zero;
        effectRoot.transform.localScale = Vector3.one;
        effectRoot.AddComponent<SpawnPool>();
        // Read once here, so a later change to the sound setting does not update isMute.
        isMute = !DataManager.I.isSoundOn;
    }


    /// <summary>
    /// Only player1 gets the new hp; the AI keeps its state. The full intro replays before both
    /// fighters call StartFight again.
    /// </summary>
    public void Reborn(float hp)
    {
        RebornCounter++;
        player1.Reborn(hp);
        SingletonMono<CameraFxHandle>.I.ResetShow();
        StartCoroutine(StartFightCoroutine());
    }


    void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            // Losing app focus stops any vibration that is still running on Android.
            MoreMountains.NiceVibrations.MMVibrationManager.AndroidCancelVibrations();
        }
    }


    private void SpawnPlayer()
    {
        // An out-of-range player index falls back to record 0; with 5 records and player 7, record
        // 0 is used.
        ConfigFighterRecord fighter = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.I.player < ConfigDataManager.configFighter.records.Count ? SingletonMono<GameManager>.I.player : 0];
        GameObject objPlayer = Instantiate((GameObject)Resources.Load("Characters/PLAYER"));
        player1 = objPlayer.GetComponent<BaseCharacter>();
        string[] levels = fighter.GetLevelData();
        int levelCount = levels.Length;
        CharacterInfo[] listLevel = new CharacterInfo[levelCount];
        // Each level name becomes a Resources path, so a level named X loads CharacterInfo/X.
        for (int i = 0; i < levelCount; i++)
        {
            var path = string.Format("CharacterInfo/{0}", levels[i]);
            listLevel[i] = (CharacterInfo)Resources.Load(path);
        }
        InGameGUI.I.p1Hub.SetAvatar(fighter.image);
        // The HP bar takes the first level's maxHP, so a fighter needs at least one level entry.
        InGameGUI.I.p1Hub.SetMaxHp(listLevel[0].maxHP);
        player1.InitFighter(listLevel);
        objPlayer.transform.position = mapInfo.p1SpawmPoint.position;
    }

    private void SpawnAI()
    {
        // SpawnAI overwrites player2, so callers that still need the old AI must keep their own
        // reference first.
        ConfigFighterRecord fighter = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.I.npc < ConfigDataManager.configFighter.records.Count ? SingletonMono<GameManager>.I.npc : 0];
        GameObject objAi = Instantiate((GameObject)Resources.Load("Characters/AI"));
        player2 = objAi.GetComponent<BaseCharacter>();

        string[] levels = fighter.GetLevelData();
        int levelCount = levels.Length;
        CharacterInfo[] listLevel = new CharacterInfo[levelCount];
        for (int i = 0; i < levelCount; i++)
        {
            var path = string.Format("CharacterInfo/{0}", levels[i]);
            listLevel[i] = (CharacterInfo)Resources.Load(path);
        }

        InGameGUI.I.p2Hub.SetAvatar(fighter.image);
        InGameGUI.I.p2Hub.SetMaxHp(listLevel[0].maxHP);

        player2.InitFighter(listLevel);

        objAi.transform.position = mapInfo.p2SpawmPoint.position;
    }

    // Use this for initialization
    void Start()
    {
        SingletonMono<AdsManager>.I.HideBanner();
        // The map must be loaded before spawning, because both Spawn methods read mapInfo's spawn
        // points.
        string mapName = ConfigDataManager.configBattleMap.records[SingletonMono<GameManager>.I.map].prefab;
        GameObject mapObj = Instantiate(Resources.Load(string.Format("Map/{0}", mapName))) as GameObject;
        mapObj.transform.position = Vector3.zero;
        mapInfo = mapObj.GetComponent<MapInfo>();

        SpawnPlayer();
        SpawnAI();

        // Opponents are linked only after both fighters exist.
        player1._oppenent = player2;
        player2._oppenent = player1;

        SingletonMono<CameraFxHandle>.I.SetP(player1.transform, player2.transform);

        // The tracking step is chosen before the flag below changes: 3 if the tutorial flag was
        // already set, else 1.
        Singleton<GameDataManager>.I.TrackingStep(Singleton<GameDataManager>.I.ShowControlTutorial ? 3 : 1);
        // On the first visit only the flag is saved. On the next visit HelpDialog is shown once.
        // On later visits neither happens.
        if (!Singleton<GameDataManager>.I.ShowControlTutorial)
        {
            Singleton<GameDataManager>.I.ShowControlTutorial = true;
            Singleton<SaveGameManager>.I.Save(true, true);
        }
        else if (!Singleton<GameDataManager>.I.ShowControlPopup)
        {
            Singleton<GameDataManager>.I.ShowControlPopup = true;
            DialogManager.Show(DialogIndex.HelpDialog);
            Singleton<SaveGameManager>.I.Save(true, true);
        }

        StartCoroutine(StartFightCoroutine());
        
        Singleton<GameDataManager>.I.TrackingWhenStartInGame(SingletonMono<GameManager>.I.gameMode.ToString());
        
        SingletonMono<TrackingManager>.I.TrackEvent("PLAY_FIGHTER", "index", SingletonMono<GameManager>.I.player.ToString());
    }

    public void CreateNewNpcEnemy()
    {
        // NextEnemy must run first, because SpawnAI reads GameManager's npc index.
        SingletonMono<GameManager>.I.NextEnemy();
        StartCoroutine(TeleportAINPC());
    }

    IEnumerator TeleportAINPC()
    {
        yield return null;
        // The old AI is held here because SpawnAI replaces player2.
        BaseCharacter previousCharacter = player2;
        SpawnAI();
        // The new AI appears 30 units above the old one; an old position of (4,0,0) gives
        // (4,30,0).
        player2.transform.position = new Vector3(previousCharacter.transform.position.x, previousCharacter.transform.position.y + 30f, previousCharacter.transform.position.z);
        player1._oppenent = player2;
        player2._oppenent = player1;
        yield return null;
        // The wait is one more frame plus one second, so the new AI is falling while the old one
        // is still present.
        yield return new WaitForSeconds(1f);
        // Camera targets are reset before the old player2 transform is destroyed.
        SingletonMono<CameraFxHandle>.I.SetP(player1.transform, player2.transform);
        // The old fighter is removed at once and must not be used after this line.
        DestroyImmediate(previousCharacter.gameObject);
        player2.PlaySound(SoundIndex.TELEPORT);
        player2.PlayAnimation(AnimationIndex.eAnimationIndex.SHOW_UP);
        yield return new WaitForSeconds(3f);
        // Only the new AI is started; player1 kept fighting throughout.
        player2.StartFight();
    }

    IEnumerator StartFightCoroutine()
    {
        // Timing below adds to about 4.4 seconds of intro plus any time spent waiting on dialogs
        // or menus.
        SingletonMono<GameManager>.I.HavePlayGame = true;
        yield return new WaitForSeconds(.8f);

        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.BATTLE);
        SingletonMono<GlobalGUI>.I.loadBattle.HideLoadBattle();
        // This waits while the HelpDialog opened in Start is still showing.
        yield return new WaitUntil(() => SingletonMono<DialogManager>.I.GetCurrentDialog() != DialogIndex.HelpDialog);
        player1.PlayAnimation(AnimationIndex.eAnimationIndex.PREPARE);
        player2.PlayAnimation(AnimationIndex.eAnimationIndex.PREPARE);
        yield return new WaitForSeconds(.5f);


        // If another menu stays on top of the Menu layer, the coroutine holds here and neither
        // fighter starts.
        yield return new WaitUntil(() => CanvasManager.GetTopMenu(eUILayer.Menu).name.StartsWith("EmptyMenu"));
        yield return new WaitForSeconds(.5f);
        InGameGUI.I.ExcuteReadyFX();
        yield return new WaitForSeconds(.3f);
        player1.PlayAnimation(AnimationIndex.eAnimationIndex.INTRO);
        player2.PlayAnimation(AnimationIndex.eAnimationIndex.INTRO);

        yield return new WaitForSeconds(0.2f);
        // The aura shows for 0.8 seconds in each fighter's current ki color, then hides.
        player1.effectSpam.ShowAura(true, false, player1.currentPowerData.kiColor);
        player2.effectSpam.ShowAura(true, false, player2.currentPowerData.kiColor);
        yield return new WaitForSeconds(.8f);

        player1.effectSpam.ShowAura (false, false, player1.currentPowerData.kiColor);
		player2.effectSpam.ShowAura (false, false, player2.currentPowerData.kiColor);
        yield return new WaitForSeconds(0.5f);

        InGameGUI.I.ExcuteFightFX();
        yield return new WaitForSeconds(.8f);

        // The menu button becomes usable only just before the fight starts.
        InGameGUI.I.menuBtn.SetActive(true);
        player1.StartFight();
        player2.StartFight();
    }

    public void BattleEnd(bool isWin)
    {
        // GameManager records the result first, then the matching GUI effect plays.
        if (isWin)
        {
            SingletonMono<GameManager>.I.PlayerWin();
            InGameGUI.I.ExcuteWinFX();
        }
        else
        {
            SingletonMono<GameManager>.I.PlayerLose();
            InGameGUI.I.ExcuteLoseFX();
        }
    }

    public void ChangeScene()
    {
        SingletonMono<GlobalGUI>.I.loadMainMenu.ShowBackground(SceneIndex.MainScene);
    }

    public void OnPause()
    {
        // Both fighters must exist, so this needs Start to have run.
        player1.OnPause();
        player2.OnPause();
    }

    public void OnResume()
    {
        player1.OnResume();
        player2.OnResume();
    }
}
