/*
 * Runs a lucky-spin wheel menu where the player spins for Zeni, Diamond or a fighter unlock,
 * paying Zeni, using a free spin every 900 seconds, or watching a video ad. Each spin handler sets
 * mIsSpinning, calls DOSpin to pick a weighted reward and tween RotateGroup, then the tween's
 * completion starts GetCasinoRewardRoutine. That routine may offer an ad to double the reward
 * before GetCasinoReward grants it, clears mIsSpinning and refreshes the UI. The static reward
 * table sConfigReward must be built by InitConfigCasinoReward before InitConfigCasinoRewardImage
 * or DOSpin read it.
 */
using System.Collections;
using System.Collections.Generic;
using AFramework;
using AFramework.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class CasinoMenu : BaseUIMenu {
  public Button ZenieButton;
  public Text ZenieText;
  public Button DiamondButton;
  public Text DiamondText;
  public Button FreeButton;
  public Button AdsButton;
  public Text CooldownText;
  public Text PriceText;
  public Text FreeText;
  public Button BackButton;
  public Transform RotateGroup;
  /// <summary>
  /// Wheel slots, indexed the same as sConfigReward; it needs at least as many entries as the
  /// reward table.
  /// </summary>
  public RectTransform[] Reward;

  /// <summary>
  /// Indexed by the integer value of CasinoRewardType for non-fighter slots.
  /// </summary>
  public Sprite[] RewardImageSprites;
  /// <summary>
  /// Set when a spin starts and cleared only in GetCasinoReward; every button handler returns early
  /// while it is true.
  /// </summary>
  private bool mIsSpinning = false;
  /// <summary>
  /// Index into ConfigDataManager.configFighter.records for the fighter slot; -1 is the value set
  /// after that fighter is granted.
  /// </summary>
  private int mHeroReward = -1;

  private static string[] sCharacterList = new string[] {
      "BLACK GOKU", "Ultra Instinct Goku", "Boss9", "FU"};

  private class RewardEntry {
    public CasinoRewardType Type;

    public int Amount;
    /// <summary>
    /// Weight out of sTotalChance used by DOSpin's cumulative pick.
    /// </summary>
    public int Chance;
    public RewardEntry(CasinoRewardType _type, int _amount, int _chance) {
      Type = _type;
      Amount = _amount;
      Chance = _chance;
    }
  }
  private static RewardEntry[] sConfigReward = null;

  /// <summary>
  /// Cost of a paid spin, also shown in PriceText.
  /// </summary>
  private static int sZenniSpinPrice = 30;

  /// <summary>
  /// Upper bound (exclusive) of the random roll in DOSpin, so weights are parts of 100000.
  /// </summary>
  private static int sTotalChance = 100000;

  public override void Preload() {
    base.Preload();
    BackButton.onClick.AddListener(() => {
      // Blocks leaving the menu while the wheel is turning or a reward is pending.
      if (mIsSpinning) {
        return;
      }
      SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
      SingletonMono<GlobalGUI>.I.loadUIView.StartLoadView(() => {
        Pop();
      });
    });
    ZenieButton.onClick.AddListener(() => {
      if (mIsSpinning) {
        return;
      }
      SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
      SingletonMono<GlobalGUI>.I.loadUIView.StartLoadView(() => {
        CanvasManager.Push("IAPStoreMenu");
      });
    });
    DiamondButton.onClick.AddListener(() => {
      if (mIsSpinning) {
        return;
      }
      SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
      SingletonMono<GlobalGUI>.I.loadUIView.StartLoadView(() => {
        CanvasManager.Push("IAPStoreMenu");
      });
    });
    // One button serves both the free spin and the paid Zeni spin, chosen by the cooldown.
    FreeButton.onClick.AddListener(() => {
      if (mIsSpinning) {
        return;
      }
      // Positive remaining cooldown means fewer than 900 seconds since the last free spin, so the
      // spin costs Zeni instead.
      if (900 - (TimeUtility.GetTimeNow() -
                 SingletonMono<DataManager>.I.saveData.lastFreeCasino)
              .TotalSeconds >
          0) {
        if (SingletonMono<DataManager>.I.zeni >= sZenniSpinPrice) {
          SingletonMono<DataManager>.I.SpendZeni(sZenniSpinPrice);

          mIsSpinning = true;
          DOSpin(SpinType.ZenniSpin);

          UpdateUI();

          SingletonMono<DataManager>.I.SaveGameData();
        } else {
          DialogManager.Show(DialogIndex.BuyZenniPackDialog);
        }
        return;
      }
      mIsSpinning = true;
      DOSpin(SpinType.FreeSpin);

      UpdateUI();

      // The cooldown restarts at this spin's time, and UpdateFreeTime switches the labels back to
      // the countdown.
      SingletonMono<DataManager>.I.saveData.lastFreeCasino =
          TimeUtility.GetTimeNow();
      StartCoroutine(UpdateFreeTime());
      SingletonMono<DataManager>.I.SaveGameData();
    });

    AdsButton.onClick.AddListener(() => {
      if (mIsSpinning) {
        return;
      }
      // Ads are refused when no video is loaded or when 20 rewarded views have been counted.
      if (!SingletonMono<AdsManager>.I.IsVideoAvaiable() ||
          SingletonMono<DataManager>.I.saveData.rewardVideoView >= 20) {
        MessageDialogParams param = new MessageDialogParams();
        param.msg = "Ads not available! Please come back later!";
        DialogManager.Show(DialogIndex.MessageDialog, param);
        return;
      }
      MessageWithOptionDialogParams messageParams = new MessageWithOptionDialogParams();
      messageParams.isWatchAds = true;
      messageParams.option = "Watch";
      messageParams.defaultOption = "Back";
      messageParams.OnBackButton = () => {};
      messageParams.OnOptionButton = () => {
        // Set before the video plays so the other buttons stay locked during the ad.
        mIsSpinning = true;
        SingletonMono<AdsManager>.I.ShowVideo((error) => {
          Singleton<GameDataManager>.I.WatchAds("CASINO");
          SingletonMono<DataManager>.I.ViewRewaredAds();
          DOSpin(SpinType.VideoSpin);
          UpdateUI();
        });
      };
      messageParams.msg =
          "Watch ads video to spin casion for free!!";
      DialogManager.Show(DialogIndex.MessageWithOptionDialog, messageParams);
    });
  }

  public override void Init(object[] initParams) {
    base.Init(initParams);

    // The reward table must exist before the images are filled in from it.
    InitConfigCasinoReward();

    InitConfigCasinoRewardImage();

    // Paired with the removal in OnDisable; availability changes re-run UpdateUI to grey the ad
    // button.
    SingletonMono<AdsManager>.I.RegisterAdsAvailableCallback(AdsWatchListener);

    // With 900 or more seconds elapsed the free label shows at once; otherwise the countdown
    // coroutine runs.
    if (SingletonMono<DataManager>.I.saveData != null &&
        (TimeUtility.GetTimeNow() -
         SingletonMono<DataManager>.I.saveData.lastFreeCasino)
                .TotalSeconds >= 900) {
      FreeText.gameObject.SetActive(true);
      CooldownText.gameObject.SetActive(false);
      PriceText.gameObject.SetActive(false);
    } else {
      StartCoroutine(UpdateFreeTime());
    }
  }

  private void OnDisable() {
    SingletonMono<AdsManager>.I.UnRegisterAdsAvailableCallback(
        AdsWatchListener);
  }

  public override void UpdateUI() {
    ZenieText.text = SingletonMono<DataManager>.I.zeni.ToString();
    DiamondText.text = SingletonMono<DataManager>.I.diamond.ToString();

    AdsButton.interactable = !mIsSpinning;
    FreeButton.interactable = !mIsSpinning;

    // Grayscale material marks the ad button when no video is available; it stays clickable and
    // shows a message instead.
    AdsButton.image.material =
        SingletonMono<AdsManager>.I.IsVideoAvaiable()
            ? null
            : SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
  }

  void AdsWatchListener(bool avaiable) {
    UpdateUI();
  }

  IEnumerator UpdateFreeTime() {
    FreeText.gameObject.SetActive(false);
    CooldownText.gameObject.SetActive(true);
    PriceText.gameObject.SetActive(true);

    // saveData may still be null on open, so the countdown waits for it before reading
    // lastFreeCasino.
    yield return new WaitUntil(() => SingletonMono<DataManager>.I.saveData != null);

    double timeLeft = 0f;
    while (true) {
      timeLeft = 900 - (TimeUtility.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino)
                   .TotalSeconds;
      CooldownText.text = "Free on " + GetFormatTime((int)timeLeft);
      yield return new WaitForSeconds(1);
      // The check comes after the one-second wait, so the label is updated once more before the
      // loop ends.
      if (timeLeft < 0) {
        break;
      }
    }
    yield return null;
    FreeText.gameObject.SetActive(true);
    CooldownText.gameObject.SetActive(false);
    PriceText.gameObject.SetActive(false);

    UpdateUI();
  }

  /// <summary>
  /// Splits seconds into zero-padded hours, minutes and seconds, e.g. 3725 gives 01:02:05.
  /// </summary>
  string GetFormatTime(int totalSeconds) {
    int seconds = totalSeconds % 60;
    int minutes = totalSeconds / 60 % 60;
    int hours = totalSeconds / 3600;
    return string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
  }

  private enum SpinType { FreeSpin, DiamondSpin, VideoSpin, ZenniSpin }

  void DOSpin(SpinType type) {
    Dictionary<string, object> trackingData = new Dictionary<string, object>();
    trackingData["Type"] = type;
    SingletonMono<TrackingManager>.I.TrackEvent("USE_CASINO", trackingData);
    int rewardId = 0;
    // Cumulative weighted pick: with weights 50000, 30000, 20000 and a roll of 65000, entry 0
    // fails, the roll drops to 15000, and entry 1 is chosen. If the weights sum below the roll,
    // the last entry is kept.
    int random = Random.Range(0, sTotalChance);
    for (int i = 0; i < sConfigReward.Length; i++) {
      rewardId = i;
      if (random < sConfigReward[i].Chance) {
        break;
      }
      random -= sConfigReward[i].Chance;
    }

    // Each slot sits 45 degrees apart on the wheel.
    float rewardAngle = -rewardId * 45f;
    // Integer Random.Range excludes the maximum, so the offset is -10 to 9 degrees and full turns
    // are 12 to 17.
    float stopAngle = Random.Range(-10, 10);
    int spin = Random.Range(12, 18);
    // Example: slot 2, offset 5, 12 turns gives -(-90 + 5 + 4320) = -4235, which ends at 85
    // degrees, i.e. slot angle 90 minus the offset.
    float angleSpin = -(rewardAngle + stopAngle + 360 * spin);

    float time = 5.5f;
    Ease[] randomEase =
        new Ease[] {Ease.OutSine,   Ease.OutQuad,    Ease.OutCubic,      Ease.OutQuart,
                    Ease.OutQuint,  Ease.OutExpo,    Ease.OutCirc};

    // FastBeyond360 keeps the full turns instead of taking the shortest route to the final angle.
    RotateGroup.DORotate(new Vector3(0f, 0f, angleSpin), time, RotateMode.FastBeyond360)
        .SetEase(randomEase[Random.Range(0, randomEase.Length)])
        .OnComplete(() => {
          StartCoroutine(GetCasinoRewardRoutine(
              sConfigReward[rewardId].Type, sConfigReward[rewardId].Amount));
        });
    // Counted when the spin starts, not when the reward is granted.
    SingletonMono<DataManager>.I.UpdateDailyMission(DailyMissionType.USE_CASINO_ONCE,
                                                    1);
  }

  IEnumerator GetCasinoRewardRoutine(CasinoRewardType type, int amount) {
    // Short pause after the wheel stops before any dialog appears.
    yield return new WaitForSeconds(0.5f);

    // Doubling is offered only for currency rewards and only under the same ad limits as the ad
    // spin.
    if (type != CasinoRewardType.FIGHTER &&
        SingletonMono<DataManager>.I.saveData.rewardVideoView < 20 &&
        SingletonMono<AdsManager>.I.IsVideoAvaiable()) {
      MessageWithOptionDialogParams messageParams =
          new MessageWithOptionDialogParams();
      messageParams.isWatchAds = true;
      messageParams.option = "Watch";
      messageParams.defaultOption = "Claim";
      // Declining the ad grants the base amount.
      messageParams.OnBackButton = () => { GetCasinoReward(type, amount); };
      messageParams.OnOptionButton = () => {
        SingletonMono<AdsManager>.I.ShowVideo((error) => {
          int multiply = 1;
          // Only a video that ends without error doubles the reward; the view is counted and the
          // reward granted either way.
          if (error == AdsManager.AdsVideoEndError.None) {
            Singleton<GameDataManager>.I.WatchAds("CASINO_REWARD");
            multiply = 2;
          }
          SingletonMono<DataManager>.I.ViewRewaredAds();
          GetCasinoReward(type, amount * multiply);
        });
      };
      messageParams.msg = $"Watch ads to x2 your reward ({amount * 2} {(type == CasinoRewardType.ZENIE ? "Zeni" : "Diamond")})!!";
      DialogManager.Show(DialogIndex.MessageWithOptionDialog, messageParams);
    } else {
      this.GetCasinoReward(type, amount);
    }
  }

  public void GetCasinoReward(CasinoRewardType type, int amount) {
    MessageDialogParams param = new MessageDialogParams();
    if (type == CasinoRewardType.ZENIE) {
      SingletonMono<DataManager>.I.AddZeni(amount);
      param.msg = string.Format("Congratulations! You get {0} Zeni from Lucky Spin!!", amount);
    } else if (type == CasinoRewardType.DIAMOND) {
      SingletonMono<DataManager>.I.AddDiamond(amount);
      param.msg = string.Format("Congratulations! You get {0} Diamond from Lucky Spin!!", amount);
    } else if (type == CasinoRewardType.FIGHTER) {
      // Unlocks the fighter at mHeroReward at zero Zeni cost.
      SingletonMono<DataManager>.I.UnlockNewCharacter(
          CurrencyType.ZENIE, 0,
          ConfigDataManager.configFighter.records[mHeroReward].name);
      param.msg = string.Format(
          "Congratulations! You unlock {0}!!",
          ConfigDataManager.configFighter.records[mHeroReward].display_name);
      mHeroReward = -1;
      // Clearing the table before rebuilding it lets InitConfigCasinoReward produce a new reward
      // set now that this fighter is owned.
      sConfigReward = null;
      InitConfigCasinoReward();
      InitConfigCasinoRewardImage();
    }
    DialogManager.Show(DialogIndex.MessageDialog, param);
    // Final step of every spin path, re-enabling the buttons through UpdateUI.
    mIsSpinning = false;
    UpdateUI();
  }

  void InitConfigCasinoRewardImage() {
    Image image;
    Text text;
    for (int i = 0; i < sConfigReward.Length; i++) {
      image = Reward[i].GetComponentInChildren<Image>();
      text = Reward[i].GetComponentInChildren<Text>();
      // The fighter slot shows the avatar enlarged and no amount; it needs mHeroReward to be a
      // valid record index.
      if (sConfigReward[i].Type == CasinoRewardType.FIGHTER) {
        image.sprite = Resources.Load<Sprite>(
            string.Format("UI/MenuAvatar/{0}",
                          ConfigDataManager.configFighter.records[mHeroReward]
                              .image));
        image.transform.localScale = Vector3.one * 1.5f;
        text.text = string.Empty;
      } else {
        image.sprite = RewardImageSprites[(int)sConfigReward[i].Type];
        image.transform.localScale = Vector3.one;
        text.text = sConfigReward[i].Amount.ToString();
      }

      image.preserveAspect = true;
    }
    // Also refreshes currency labels and button states after the slots change.
    PriceText.text = $"x{sZenniSpinPrice}";
    UpdateUI();
  }
}
