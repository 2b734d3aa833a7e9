/*
 * Holds one player's progress: currencies, ad-watch counters, boosts, daily-task and purchase
 * maps, unlocked characters and several timestamps. Each value sits behind a get/set property over
 * a backing field, and most accessors do no checking. InitData gives a starting state to only some
 * fields. The rest keep their C# defaults (0, false, null, DateTime.MinValue) until something
 * assigns them. The one accessor with logic is the lastHeroChoose getter.
 */
using System.Collections.Generic;

public class PlayerProgress
{
  /// <summary>
  /// This public field and the playedDay property read and write the same value. InitData resets it
  /// through the field directly.
  /// </summary>
  public int playedDay_;

  public int playedDay {
    get {
      return this.playedDay_;
    }
    set {
      this.playedDay_ = value;
    }
  }

  private bool _refreshDailyTaskReward;

  public bool refreshDailyTaskReward {
    get { return this._refreshDailyTaskReward; }
    set { this._refreshDailyTaskReward = value; }
  }

  private int _rewardVideoView;

  public int rewardVideoView {
    get { return this._rewardVideoView; }
    set { this._rewardVideoView = value; }
  }

  private int _blackGokuAdsWatched;

  public int blackGokuAdsWatched {
    get { return this._blackGokuAdsWatched; }
    set { this._blackGokuAdsWatched = value; }
  }

  private int _blueGokuAdsWatched;

  public int blueGokuAdsWatched {
    get { return this._blueGokuAdsWatched; }
    set { this._blueGokuAdsWatched = value; }
  }

  private int _friezaAdsWatched;

  public int friezaAdsWatched {
    get { return this._friezaAdsWatched; }
    set { this._friezaAdsWatched = value; }
  }

  private int _frieza3AdsWatched;

  public int frieza3AdsWatched {
    get { return this._frieza3AdsWatched; }
    set { this._frieza3AdsWatched = value; }
  }

  private int _blueVegetaAdsWatched;

  public int blueVegetaAdsWatched {
    get { return this._blueVegetaAdsWatched; }
    set { this._blueVegetaAdsWatched = value; }
  }

  private GameDifficult _gameDifficult;

  public GameDifficult gameDifficult {
    get { return this._gameDifficult; }
    set { this._gameDifficult = value; }
  }

  private int _diamond;

  public int diamond {
    get { return this._diamond; }
    set { this._diamond = value; }
  }

  private int _zeni;

  public int zeni {
    get { return this._zeni; }
    set { this._zeni = value; }
  }

  private int _dayLogin;

  public int dayLogin {
    get { return this._dayLogin; }
    set { this._dayLogin = value; }
  }

  private bool _buffgold;

  public bool buffgold {
    get { return this._buffgold; }
    set { this._buffgold = value; }
  }

  private int _totalAdsWatched;

  public int totalAdsWatched {
    get { return this._totalAdsWatched; }
    set { this._totalAdsWatched = value; }
  }

  private int _boostKi;

  public int boostKi {
    get { return this._boostKi; }
    set { this._boostKi = value; }
  }

  private int _boostPower;

  public int boostPower {
    get { return this._boostPower; }
    set { this._boostPower = value; }
  }

  private int _boostHp;

  public int boostHp {
    get { return this._boostHp; }
    set { this._boostHp = value; }
  }

  /// <summary>
  /// Stays null until InitData runs or the property is assigned. Both methods below dereference it
  /// directly and throw a NullReferenceException before then.
  /// </summary>
  private List<string> _unlockCharacter;

  public List<string> unlockCharacter {
    get { return this._unlockCharacter; }
    set { this._unlockCharacter = value; }
  }

  public int GetNumUnlockedCharacter()
  {
    return _unlockCharacter.Count;
  }

  public void UnlockNewCharacter(string name)
  {
    // There is no duplicate check, so unlocking the same name twice raises GetNumUnlockedCharacter
    // by two.
    _unlockCharacter.Add(name);
  }

  /// <summary>
  /// InitData does not create this map or iapPurchased, so each stays null until it is assigned
  /// from outside.
  /// </summary>
  private Dictionary<int, DailyTaskData> _dailyTask;

  public Dictionary<int, DailyTaskData> dailyTask {
    get { return this._dailyTask; }
    set { this._dailyTask = value; }
  }

  private Dictionary<string, int> _iapPurchased;

  public Dictionary<string, int> iapPurchased {
    get { return this._iapPurchased; }
    set { this._iapPurchased = value; }
  }

  private int _dailyDiamondRemain;

  public int dailyDiamondRemain {
    get { return this._dailyDiamondRemain; }
    set { this._dailyDiamondRemain = value; }
  }

  private int _futureAdsWatched;

  public int futureAdsWatched {
    get { return this._futureAdsWatched; }
    set { this._futureAdsWatched = value; }
  }

  private bool _doubleDailyTaskReward;

  public bool doubleDailyTaskReward {
    get { return this._doubleDailyTaskReward; }
    set { this._doubleDailyTaskReward = value; }
  }

  private bool _isUnlockAds;

  public bool isUnlockAds {
    get { return this._isUnlockAds; }
    set { this._isUnlockAds = value; }
  }

  private System.DateTime _lastLogin;

  public System.DateTime lastLogin {
    get { return this._lastLogin; }
    set { this._lastLogin = value; }
  }

  private System.DateTime _lastFreeCasino;

  public System.DateTime lastFreeCasino {
    get { return this._lastFreeCasino; }
    set { this._lastFreeCasino = value; }
  }

  private System.DateTime _starterPackTime;

  public System.DateTime starterPackTime {
    get { return this._starterPackTime; }
    set { this._starterPackTime = value; }
  }

  private int _codeVersion;

  public int codeVersion {
    get { return this._codeVersion; }
    set { this._codeVersion = value; }
  }

  private int _ratingCounter;

  public int ratingCounter {
    get { return this._ratingCounter; }
    set { this._ratingCounter = value; }
  }

  private int _lastHeroChoose;

  public int lastHeroChoose {
    get {
      // Any out-of-range stored index reads as 0 instead of throwing. With 5 fighter records, a
      // stored 5 or -1 returns 0 and a stored 4 returns 4. The configFighter records must be
      // loaded before any read. The raw value is kept, so the result can change when the record
      // count changes.
      if (this._lastHeroChoose >= ConfigDataManager.configFighter.records.Count || this._lastHeroChoose < 0)
        return 0;
      return this._lastHeroChoose;
    }
    // The setter stores any value unchecked; range handling happens only on read.
    set { this._lastHeroChoose = value; }
  }

  public void InitData()
  {
    this._dayLogin = 0;
    this._zeni = 0;
    this._diamond = 0;
    this._rewardVideoView = 0;
    this._lastHeroChoose = 0;
    // Setting this one year before now means the time since the last free casino starts at about a
    // year on a new profile, not zero.
    this._lastFreeCasino = System.DateTime.Now.AddYears(-1);
    // Both timestamps use local time from DateTime.Now.
    this._starterPackTime = System.DateTime.Now;
    this.playedDay_ = 0;
    // A fresh empty list replaces any existing one, so calling InitData again discards every
    // unlocked character.
    this._unlockCharacter = new List<string>();
  }
}
