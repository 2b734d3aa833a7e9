using System;
using System.Collections.Generic;
using AFramework;
using UnityEngine;

/// <summary>
/// Knockout tournament: sixteen fighters, paired two by two, halve each round until round 4 holds
/// the champion. The player fights its pair; the other pairs are decided when the player's match
/// ends.
/// </summary>
public class TournamentManager : Singleton<TournamentManager>, ISaveData
{
    [Serializable]
    public class RoundData
    {
        public List<string> Fighters = new List<string>();
    }

    [Serializable]
    public class SaveData
    {
        public string PlayerFighter;
        public GameDifficult Difficult;
        // Round r holds 16 >> r names; fighters 2k and 2k+1 meet, and the winner is entry k of
        // round r + 1. The last list is the round being played.
        public List<RoundData> Rounds = new List<RoundData>();
        public bool IsPlaying;
    }

    public const int MaxRound = 4;

    // Unlocked by winning the tournament on HELL; the same fighter the SSJ4 pack sells.
    public static string sFighterRewardName = "Boss2";

    // Champion prize by difficulty: zeni at EASY, diamonds above.
    private static int[] sDiamondReward = new int[] { 300, 10, 20, 30 };

    private SaveData mSaveData;

    public GameDifficult CurrentDifficult
    {
        get { return mSaveData.Difficult; }
    }

    public void RegisterSaveData()
    {
        Singleton<SaveGameManager>.I.RegisterMandatoryData("tournament", this);
    }

    public object GetData()
    {
        return mSaveData;
    }

    public void SetData(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            mSaveData = new SaveData();
        }
        else
        {
            mSaveData = JsonUtility.FromJson<SaveData>(data);
        }
    }

    /// <summary>
    /// A match left unfinished when the game closed counts as lost, as leaving it from the pause
    /// menu does.
    /// </summary>
    public void Init()
    {
        if (mSaveData.IsPlaying)
        {
            PlayerEndGame(false);
        }
    }

    public bool IsOnTournament()
    {
        return mSaveData.Rounds.Count > 0;
    }

    /// <summary>
    /// Starts a new bracket at the chosen difficulty: the player and fifteen other fighters, coming
    /// soon ones left out, in random order.
    /// </summary>
    public void JoinTournament(string fighterName)
    {
        mSaveData = new SaveData();
        mSaveData.PlayerFighter = fighterName;
        mSaveData.Difficult = SingletonMono<GameManager>.I.gameDifficult;

        List<string> pool = new List<string>();
        List<string> fighters = new List<string>();
        fighters.Add(fighterName);
        while (fighters.Count < 1 << MaxRound)
        {
            // The pool is filled again only when the roster has fewer fighters than the bracket.
            if (pool.Count == 0)
            {
                foreach (var record in ConfigDataManager.configFighter.records)
                {
                    if (record.price_type != CurrencyType.COMMING_SOON && record.name != fighterName)
                        pool.Add(record.name);
                }
            }
            int index = UnityEngine.Random.Range(0, pool.Count);
            fighters.Add(pool[index]);
            pool.RemoveAt(index);
        }

        for (int i = fighters.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            string temp = fighters[i];
            fighters[i] = fighters[j];
            fighters[j] = temp;
        }

        RoundData round = new RoundData();
        round.Fighters = fighters;
        mSaveData.Rounds.Add(round);
        Singleton<SaveGameManager>.I.Save(true, true);
    }

    /// <summary>
    /// The round being played, 0 to 4; it still counts up once the player has lost.
    /// </summary>
    public int GetRound()
    {
        return mSaveData.Rounds.Count - 1;
    }

    /// <summary>
    /// Null for a round not reached yet.
    /// </summary>
    public List<string> GetFighterListAtRound(int round)
    {
        if (round < 0 || round >= mSaveData.Rounds.Count)
            return null;

        return mSaveData.Rounds[round].Fighters;
    }

    public bool IsPlayerAlive()
    {
        return IsOnTournament() && mSaveData.Rounds[GetRound()].Fighters.Contains(mSaveData.PlayerFighter);
    }

    public string GetPlayerFighterName()
    {
        return mSaveData.PlayerFighter;
    }

    public int GetPlayerFighterIndex()
    {
        return ConfigDataManager.configFighter.records.FindIndex(x => x.name == mSaveData.PlayerFighter);
    }

    /// <summary>
    /// The fighter paired with the player in the current round.
    /// </summary>
    public int GetEnemyIndex()
    {
        List<string> fighters = mSaveData.Rounds[GetRound()].Fighters;
        string enemy = fighters[fighters.IndexOf(mSaveData.PlayerFighter) ^ 1];
        return ConfigDataManager.configFighter.records.FindIndex(x => x.name == enemy);
    }

    public int GetAILevel()
    {
        return (int)mSaveData.Difficult;
    }

    public int GetDiamondReward(GameDifficult difficult)
    {
        return sDiamondReward[(int)difficult];
    }

    public void PlayerStartNewGame()
    {
        mSaveData.IsPlaying = true;
        Singleton<SaveGameManager>.I.Save(true, true);
    }

    /// <summary>
    /// Ends the player's match and decides the round: the player or its opponent goes on, and every
    /// other pair has a random winner. Without a match started it does nothing, so a result is
    /// counted once.
    /// </summary>
    public void PlayerEndGame(bool isWin)
    {
        if (!mSaveData.IsPlaying)
            return;

        mSaveData.IsPlaying = false;

        List<string> fighters = mSaveData.Rounds[GetRound()].Fighters;
        int playerIndex = fighters.IndexOf(mSaveData.PlayerFighter);
        RoundData next = new RoundData();
        for (int i = 0; i < fighters.Count; i += 2)
        {
            int winner;
            if (i == (playerIndex & ~1))
                winner = isWin ? playerIndex : playerIndex ^ 1;
            else
                winner = i + UnityEngine.Random.Range(0, 2);

            next.Fighters.Add(fighters[winner]);
        }
        mSaveData.Rounds.Add(next);
        Singleton<SaveGameManager>.I.Save(true, true);
    }

    /// <summary>
    /// Ends the tournament, whether given up, lost or won.
    /// </summary>
    public void Surrender()
    {
        mSaveData = new SaveData();
        Singleton<SaveGameManager>.I.Save(true, true);
    }
}
