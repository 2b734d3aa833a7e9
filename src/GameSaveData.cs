/*
 * Holds one player's saved progress, currencies, ad-watch counters, purchases and daily tasks as
 * an object Newtonsoft can serialize. The constructor fills defaults. InitData resets progress and
 * builds the starting roster from the fighter config. Until InitData runs or saved data supplies
 * it, unlockCharacter stays null. Several properties are written under short JSON keys.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class GameSaveData {
	public GameSaveData()
	{
		dayLogin = 0;
		zeni = 0;
		diamond = 0;
		rewardVideoView = 0;
		// Set a year back so that for a new save the last free casino time lies well in the past.
		lastFreeCasino = DateTime.Now.AddYears(-1);
		gameDifficult = GameDifficult.EASY;
		dailyTask = new Dictionary<int, DailyTaskData>();
		iapPurchased = new Dictionary<string, int>();
		
		// An unset DateTime has year 1, so a fresh object gets the current time here.
		if (starterPackTime.Year < 2000) {
			starterPackTime = DateTime.Now;
		}
	}
	[JsonProperty(PropertyName = "cv")]
    public int codeVersion { get; set; }

	/// <summary>
	/// Raw stored index; lastHeroChoose reads it through a range check.
	/// </summary>
	private int lastHeroIndex;
    public int lastHeroChoose {
		get {
			// Any index outside the fighter config falls back to 0. For example, with five records
			// a stored 7 reads as 0.
			if (lastHeroIndex >= ConfigDataManager.configFighter.records.Count || lastHeroIndex < 0)
			{
				return 0;
			}
			return lastHeroIndex;
        }
        set
        {
			lastHeroIndex = value;
        }
    }

    public int dayLogin { get; set; }

    public int zeni { get; set; }
	public int boostPower { get; set; }
	public int boostKi { get; set; }
	public int boostHp { get; set; }
	public List<string> unlockCharacter { get; set; }
	public int friezaAdsWatched { get; set; }
	public int frieza3AdsWatched { get; set; }
	public int playedDay_;
	public int futureAdsWatched { get; set; }
	public int totalAdsWatched { get; set; }
	public DateTime lastFreeCasino { get; set; }
	public bool buffgold { get; set; }

	[JsonProperty(PropertyName = "dt")]
	public Dictionary<int, DailyTaskData> dailyTask { get; set; }

	[JsonProperty(PropertyName = "iap")]
	public Dictionary<string, int> iapPurchased { get; set; }
	public int ratingCounter { get; set; }

    /// <summary>
    /// Assumes unlockCharacter was created by InitData or by loaded data.
    /// </summary>
    public int GetNumUnlockedCharacter()
    {
        return unlockCharacter.Count;
    }

    public void UnlockNewCharacter(string name)
    {
        unlockCharacter.Add(name);
    }

	public GameDifficult gameDifficult { get; set; }
	public int diamond { get; set; }
	public int dailyDiamondRemain { get; set; }
	public int rewardVideoView { get; set; }
	public bool doubleDailyTaskReward { get; set; }
	public DateTime lastLogin { get; set; }
	
	public bool refreshDailyTaskReward { get; set; }
	public int blueVegetaAdsWatched { get; set; }
	public bool isUnlockAds { get; set; }
	public int blueGokuAdsWatched { get; set; }
	public int blackGokuAdsWatched { get; set; }

	public DateTime starterPackTime { get; set; }

    public void InitData()
    {
        dayLogin = 0;
        zeni = 0;
		diamond = 0;
		rewardVideoView = 0;
		lastHeroChoose = 0;
		lastFreeCasino = DateTime.Now.AddYears(-1);
		starterPackTime = DateTime.Now;
		playedDay = 0;
		unlockCharacter = new List<string>();

        // Every fighter priced in zeni with an unlock price of 0 starts unlocked.
        for (int i = 0; i < ConfigDataManager.configFighter.records.Count; i++) {
			if (ConfigDataManager.configFighter.records[i].price_type == CurrencyType.ZENIE && ConfigDataManager.configFighter.records[i].unlock_price==0) {
				unlockCharacter.Add(ConfigDataManager.configFighter.records[i].name);
			}
		}
    }

	public int playedDay {
		get {
			return playedDay_;
		}
		set {
			playedDay_ = value;
		}
	}
}
