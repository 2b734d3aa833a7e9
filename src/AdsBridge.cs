/// <summary>
/// Passes the game's ad calls to IronSource's agent for rewarded videos, interstitials and a bottom
/// banner. Every initialize method and interstitial show first asks AdsManager whether ads were
/// removed by purchase. The banner display methods also hold back during a running battle or while
/// the daily-reward popup is open. Several methods share one body under different names, so
/// changing one rule means changing each copy.
/// </summary>
public class AdsBridge {
    /// <summary>
    /// The callback of the rewarded video started last; each new show replaces it.
    /// </summary>
    private System.Action<AdsManager.AdsVideoEndError> rewardVideoCallback;
    /// <summary>
    /// Cleared each time a rewarded video starts.
    /// </summary>
    private bool rewardEarned;
    public bool mIsShowingInterstitial;
    private bool isBannerLoaded;
    public void HideBanner() {
        IronSource.Agent.hideBanner();
    }
    public void OnApplicationPause(bool isPaused) {
        IronSource.Agent.onApplicationPause(isPaused);
    }
    public void SetPauseState(bool isPaused) {
        IronSource.Agent.onApplicationPause(isPaused);
    }
    /// <summary>
    /// The key passed to IronSource.Agent.init by each of the three init methods.
    /// </summary>
    private static string appKey = "YOUR_IRONSOURCE_APP_KEY";
    /// <summary>
    /// With no rewarded video ready, the callback gets UserCancel at once and false is returned.
    /// Otherwise the callback is kept and the video is started, returning true before it has
    /// played. ShowRewardVideoWhenAvailable and PlayRewardVideo do the same.
    /// </summary>
    public bool ShowRewardVideoWhenReady(System.Action<AdsManager.AdsVideoEndError> callback) {
        if (!IsVideoAvaiable()) {
            // A null callback is allowed here and is skipped.
            callback?.Invoke(AdsManager.AdsVideoEndError.UserCancel);
            return false;
        }
        rewardEarned = false;
        rewardVideoCallback = callback;
        IronSource.Agent.showRewardedVideo();
        return true;
    }
    public bool IsInterstitialShowing() {
        return mIsShowingInterstitial;
    }
    public bool IsInterstitialAvaiable() {
        return IronSource.Agent.isInterstitialReady();
    }
    public bool IsShowInterstitial() {
        return mIsShowingInterstitial;
    }
    public bool IsRewardedAvailable() {
        return IronSource.Agent.isRewardedVideoAvailable();
    }
    public void WaitForBannerScene() {
        // The banner is held back in three cases: after a remove-ads purchase, in the Battle scene
        // while timeScale is above 0.5, or while the daily-reward popup is open. For example, a
        // battle at timeScale 1 gets no banner, but one paused at timeScale 0 does. ShowBanner and
        // WaitForBannerReady apply the same test.
        if (AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds() || (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == SceneIndex.Battle && UnityEngine.Time.timeScale > 0.5f) || AFramework.Singleton<DailyRewardManager>.I.IsDailyRewardPopupOpen()) {
            return;
        }
        IronSource.Agent.displayBanner();
    }
    public void LoadBanner() {
        // This only loads a standard banner at the bottom; a display call shows it.
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
    }
    public void InitializeAds(System.Action<bool> rewardVideoAvailableCallback, System.Action<bool> offerWallAvailableCallback) {
        // For remove-ads buyers the agent is never initialized. Init and RestartAdsInit repeat
        // this.
        if (!AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds()) {
            IronSource.Agent.init(appKey, new string[]{IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.BANNER});
        }
    }
    public bool ShowInterstitial() {
        // Returns whether a show was started, which requires no remove-ads purchase and a ready
        // interstitial. WaitForInterstitialReady is the same.
        if (!AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds() && IsInterstitialAvaiable()) {
            IronSource.Agent.showInterstitial();
            return true;
        }
        return false;
    }
    public void Init(System.Action<bool> rewardVideoAvailableCallback, System.Action<bool> offerWallAvailableCallback) {
        if (!AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds()) {
            IronSource.Agent.init(appKey, new string[]{IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.BANNER});
        }
    }
    public bool IsBannerLoaded() {
        return isBannerLoaded;
    }
    public void WaitForBannerReady() {
        if (AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds() || (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == SceneIndex.Battle && UnityEngine.Time.timeScale > 0.5f) || AFramework.Singleton<DailyRewardManager>.I.IsDailyRewardPopupOpen()) {
            return;
        }
        IronSource.Agent.displayBanner();
    }
    public bool WaitForInterstitialReady() {
        if (!AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds() && IsInterstitialAvaiable()) {
            IronSource.Agent.showInterstitial();
            return true;
        }
        return false;
    }
    public void ShowBanner() {
        if (AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds() || (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == SceneIndex.Battle && UnityEngine.Time.timeScale > 0.5f) || AFramework.Singleton<DailyRewardManager>.I.IsDailyRewardPopupOpen()) {
            return;
        }
        IronSource.Agent.displayBanner();
    }
    public bool ShowRewardVideoWhenAvailable(System.Action<AdsManager.AdsVideoEndError> callback) {
        if (!IsVideoAvaiable()) {
            callback?.Invoke(AdsManager.AdsVideoEndError.UserCancel);
            return false;
        }
        rewardEarned = false;
        rewardVideoCallback = callback;
        IronSource.Agent.showRewardedVideo();
        return true;
    }
    public bool IsBannerShowing() {
        return isBannerLoaded;
    }
    public void LoadBottomBanner() {
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
    }
    public bool IsBannerActive() {
        return isBannerLoaded;
    }
    public void HideBannerNow() {
        IronSource.Agent.hideBanner();
    }
    /// <summary>
    /// IsRewardedAvailable makes the same agent query, and the three rewarded-show methods gate on
    /// this one.
    /// </summary>
    public bool IsVideoAvaiable() {
        return IronSource.Agent.isRewardedVideoAvailable();
    }
    public void RestartAdsInit(System.Action<bool> rewardVideoAvailableCallback, System.Action<bool> offerWallAvailableCallback) {
        if (!AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds()) {
            IronSource.Agent.init(appKey, new string[]{IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.BANNER});
        }
    }
    public bool IsInterstitialReady() {
        return IronSource.Agent.isInterstitialReady();
    }
    public bool PlayRewardVideo(System.Action<AdsManager.AdsVideoEndError> callback) {
        if (!IsVideoAvaiable()) {
            callback?.Invoke(AdsManager.AdsVideoEndError.UserCancel);
            return false;
        }
        rewardEarned = false;
        rewardVideoCallback = callback;
        IronSource.Agent.showRewardedVideo();
        return true;
    }
}
