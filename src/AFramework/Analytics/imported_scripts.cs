public class SoundPlayer {
    public SoundData soundData;
    private UnityEngine.AudioSource audioSource;
    /// <summary>
    /// audioSource must already be bound, or this dereferences null. Only clip and loop are copied
    /// here; volume and pitch are applied on each Play.
    /// </summary>
    public void SetSoundData(SoundData _data) {
        soundData = _data;
        audioSource.clip = soundData.clip;
        audioSource.loop = soundData.isLoop;
    }
    /// <summary>
    /// Runs only as the OnComplete of a fade tween. Play and PlayFromStart kill that tween, so a
    /// fade that is interrupted never stops the source.
    /// </summary>
    private void StopAfterFade() {
        audioSource.Stop();
    }
    public void Play() {
        // DOKill with complete=false cancels a running fade without firing its OnComplete. Without
        // it, a fade started by StopSmooth or FadeOut would keep lowering the volume set below,
        // and StopAfterFade would then stop this new playback.
        DG.Tweening.ShortcutExtensions.DOKill(audioSource, false);
        audioSource.volume = soundData.volume;
        audioSource.pitch = soundData.pitch;
        audioSource.Play();
    }
    public void ApplySoundData(SoundData _data) {
        soundData = _data;
        audioSource.clip = soundData.clip;
        audioSource.loop = soundData.isLoop;
    }
    public void StopSmooth() {
        DG.Tweening.TweenSettingsExtensions.OnComplete<DG.Tweening.Core.TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions>>(DG.Tweening.DOTweenModuleAudio.DOFade(audioSource, 0f, 0.4f), new DG.Tweening.TweenCallback(StopAfterFade));
    }
    /// <summary>
    /// Pause keeps the playback position, so Resume continues from where it stopped. Stop rewinds
    /// to the start.
    /// </summary>
    public void Pause() {
        audioSource.Pause();
    }
    public void Resume() {
        audioSource.UnPause();
    }
    public void PauseSource() {
        audioSource.Pause();
    }
    public void Stop() {
        audioSource.Stop();
    }
    /// <summary>
    /// soundData must be set before this call (the field is public), because clip and loop are
    /// copied from it at once. SetSoundData needs the reverse order, since it writes to
    /// audioSource.
    /// </summary>
    public void AssignAudioSource(UnityEngine.AudioSource _source) {
        audioSource = _source;
        audioSource.clip = soundData.clip;
        audioSource.loop = soundData.isLoop;
    }
    public void PlayFromStart() {
        // Kills any pending fade first, for the same reason as Play: otherwise its OnComplete
        // would stop the sound that is starting now.
        DG.Tweening.ShortcutExtensions.DOKill(audioSource, false);
        audioSource.volume = soundData.volume;
        audioSource.pitch = soundData.pitch;
        audioSource.Play();
    }
    public void StopSource() {
        audioSource.Stop();
    }
    public void FadeOut() {
        DG.Tweening.TweenSettingsExtensions.OnComplete<DG.Tweening.Core.TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions>>(DG.Tweening.DOTweenModuleAudio.DOFade(audioSource, 0f, 0.4f), new DG.Tweening.TweenCallback(StopAfterFade));
    }
    public void SetSource(UnityEngine.AudioSource _source) {
        audioSource = _source;
        audioSource.clip = soundData.clip;
        audioSource.loop = soundData.isLoop;
    }
    public void ResumeSource() {
        audioSource.UnPause();
    }
    public void BindAudioSource(UnityEngine.AudioSource _source) {
        audioSource = _source;
        audioSource.clip = soundData.clip;
        audioSource.loop = soundData.isLoop;
    }
    public void PauseAudio() {
        audioSource.Pause();
    }
}
[System.Serializable]
public class SoundEntry2 {
    public MenuSoundIndex soundIndex;
    public UnityEngine.AudioClip clip;
    public float volume;
    public float pitch;
    private UnityEngine.AudioSource source;
    /// <summary>
    /// SetSource must run before Play. The clip is copied only at bind time, so changing the clip
    /// field later has no effect until the source is bound again.
    /// </summary>
    public void SetSource(UnityEngine.AudioSource _source) {
        source = _source;
        source.clip = clip;
    }
    /// <summary>
    /// Volume and pitch are reapplied on every play, so edits to these fields take effect the next
    /// time the sound plays.
    /// </summary>
    public void Play() {
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
    }
    public void AttachSource(UnityEngine.AudioSource _source) {
        source = _source;
        source.clip = clip;
    }
    public void PlayEntry() {
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
    }
}
[System.Serializable]
public class MusicEntry {
    public MusicIndex musicIndex;
    public UnityEngine.AudioClip clip;
    public float volume;
    public float pitch;
    private UnityEngine.AudioSource source;
    /// <summary>
    /// Music sources are always forced to loop, whatever their previous setting.
    /// </summary>
    public void SetSource(UnityEngine.AudioSource _source) {
        source = _source;
        source.clip = clip;
        _source.loop = true;
    }
    public void AttachSourceLooped(UnityEngine.AudioSource _source) {
        source = _source;
        source.clip = clip;
        _source.loop = true;
    }
    public void Stop() {
        source.Stop();
    }
    public void Play() {
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
    }
    public void PlayLooped() {
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
    }
    public void StopEntry() {
        source.Stop();
    }
    public void StopLooped() {
        source.Stop();
    }
}
public class AdsBridge {
    private System.Action<AdsManager.AdsVideoEndError> rewardVideoCallback;
    private bool rewardEarned;
    public bool mIsShowingInterstitial;
    private bool isBannerLoaded;
    public void HideBanner() {
        IronSource.Agent.hideBanner();
    }
    /// <summary>
    /// IronSource is told about every pause and resume of the app.
    /// </summary>
    public void OnApplicationPause(bool isPaused) {
        IronSource.Agent.onApplicationPause(isPaused);
    }
    public void SetPauseState(bool isPaused) {
        IronSource.Agent.onApplicationPause(isPaused);
    }
    private static string appKey = "YOUR_IRONSOURCE_APP_KEY";
    public bool ShowRewardVideoWhenReady(System.Action<AdsManager.AdsVideoEndError> callback) {
        if (!IsVideoAvaiable()) {
            callback?.Invoke(AdsManager.AdsVideoEndError.UserCancel);
            return false;
        }
        // Clears any earlier result and replaces the stored callback before showing, so the
        // outcome of a previous video cannot reach the new caller.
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
        UnityEngine.SceneManagement.Scene activeScene;
        activeScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        if (AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds() || (activeScene.buildIndex == 3 && UnityEngine.Time.timeScale > 0.5f) || AFramework.Singleton<DailyRewardManager>.I.IsDailyRewardPopupOpen()) {
            return;
        }
        IronSource.Agent.displayBanner();
    }
    /// <summary>
    /// The banner is requested at the standard size and anchored to the bottom of the screen.
    /// </summary>
    public void LoadBanner() {
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
    }
    public void InitializeAds(System.Action<bool> rewardVideoAvailableCallback, System.Action<bool> offerWallAvailableCallback) {
        if (!AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds()) {
            // Only these three ad units are initialized, so the SDK does not serve offerwall ads.
            IronSource.Agent.init(appKey, new string[]{IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.BANNER});
        }
    }
    public bool ShowInterstitial() {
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
    public bool IsBannerFlag() {
        return isBannerLoaded;
    }
    public void WaitForBannerReady() {
        UnityEngine.SceneManagement.Scene activeScene;
        activeScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        if (AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds() || (activeScene.buildIndex == 3 && UnityEngine.Time.timeScale > 0.5f) || AFramework.Singleton<DailyRewardManager>.I.IsDailyRewardPopupOpen()) {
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
        UnityEngine.SceneManagement.Scene activeScene;
        activeScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        if (AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds() || (activeScene.buildIndex == 3 && UnityEngine.Time.timeScale > 0.5f) || AFramework.Singleton<DailyRewardManager>.I.IsDailyRewardPopupOpen()) {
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
namespace AFramework.Analytics {
    public class FacebookAnalytics : IAnalytic {
        public void Init() {
            if (Facebook.Unity.FB.IsInitialized) {
                Facebook.Unity.FB.ActivateApp();
            }
        }
        public void TrackEvent(string eventName) {
            if (Facebook.Unity.FB.IsInitialized) {
                Facebook.Unity.FB.LogAppEvent(eventName);
            }
        }
        public void TrackEvent(string eventName, System.Collections.Generic.Dictionary<string, object> parameters) {
            if (Facebook.Unity.FB.IsInitialized) {
                Facebook.Unity.FB.LogAppEvent(eventName, null, parameters);
            }
        }
        public void ApplicationOnPause(bool Paused) {
            if (!Paused && Facebook.Unity.FB.IsInitialized) {
                Facebook.Unity.FB.ActivateApp();
            }
        }
    }
    public class FirebaseAnalytics : IAnalytic {
        private Firebase.FirebaseApp firebaseApp;
        public void ApplicationOnPause(bool Paused) {
            if (firebaseApp == null) {
                return;
            }
        }
        public void Init() {
            // Without a scheduler, ContinueWith runs on a thread-pool thread, not Unity's main
            // thread, so Unity objects should not be touched in this callback.
            Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(new System.Action<System.Threading.Tasks.Task<Firebase.DependencyStatus>>((System.Threading.Tasks.Task<Firebase.DependencyStatus> task) => {
                Firebase.DependencyStatus status = task.Result;
                if (status == Firebase.DependencyStatus.Available) {
                    // DefaultInstance and FirebaseAnalytics are read only after the dependency
                    // check reports Available.
                    firebaseApp = Firebase.FirebaseApp.DefaultInstance;
                    Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventLogin);
                }
            } ));
        }
        public void TrackEvent(string eventName) {
            if (firebaseApp != null) {
                Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName);
            }
        }
        public void TrackEvent(string eventName, System.Collections.Generic.Dictionary<string, object> parameters) {
            if (firebaseApp != null) {
                Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName);
            }
        }
    }
}
internal sealed class TutorialBattleStarter {
    internal object current;
    internal bool disposed;
    internal int state;
    private static System.Action onBattleEntered;
    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Dispose() {
        disposed = true;
        state = -1;
    }
    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Reset() {
        throw new System.NotSupportedException();
    }
    private static void ShowEmptyMenu() {
        AFramework.UI.CanvasManager.Push("EmptyMenu", null);
    }
}
internal sealed class ConfigDataLoader {
    internal System.Action callBack;
    internal object current;
    internal bool disposed;
    internal int state;
    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Dispose() {
        disposed = true;
        state = -1;
    }
    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Reset() {
        throw new System.NotSupportedException();
    }
}
internal sealed class PackageIdFilter {
    internal string packageID;
    /// <summary>
    /// string == is ordinal and case-sensitive. A null id matches only when packageID is also null.
    /// </summary>
    internal bool MatchesPackageId(string id) {
        return id == packageID;
    }
}
internal sealed class CasinoIntroRoutine {
    internal double elapsedSeconds;
    internal CasinoMenu casinoMenu;
    internal object current;
    internal bool disposed;
    internal int state;
    private static System.Func<bool> saveDataLoadedCheck;
    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Dispose() {
        disposed = true;
        state = -1;
    }
    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Reset() {
        throw new System.NotSupportedException();
    }
    private static bool IsSaveDataLoaded() {
        return !(AFramework.SingletonMono<DataManager>.I.saveData == null);
    }
}
internal sealed class CasinoRewardRoutine {
    internal CasinoRewardType type;
    internal int amount;
    internal CasinoMenu casinoMenu;
    internal object current;
    internal bool disposed;
    internal int state;
    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Dispose() {
        disposed = true;
        state = -1;
    }
    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Reset() {
        throw new System.NotSupportedException();
    }
}
internal sealed class CasinoRewardCallback {
    internal CasinoRewardType type;
    internal int amount;
    internal CasinoRewardRoutine routine;
    internal void GiveReward() {
        routine.casinoMenu.GetCasinoReward(type, amount);
    }
    /// <summary>
    /// The reward is granted only through OnAdWatched, after the video ends. GiveReward is the path
    /// without an ad, and it pays the base amount.
    /// </summary>
    internal void ShowAdForReward() {
        AFramework.SingletonMono<AdsManager>.I.ShowVideo(new System.Action<AdsManager.AdsVideoEndError>(OnAdWatched));
    }
    internal void OnAdWatched(AdsManager.AdsVideoEndError error) {
        int multiplier = 1;
        if (error == AdsManager.AdsVideoEndError.None) {
            // The ad view is recorded under this tag before the reward is granted.
            AFramework.Singleton<GameDataManager>.I.WatchAds("CASINO_REWARD");
            // A watched ad doubles the payout. For amount 50, GiveReward grants 50 and this path
            // grants 100.
            multiplier = 2;
        }
        AFramework.SingletonMono<DataManager>.I.ViewRewaredAds();
        routine.casinoMenu.GetCasinoReward(type, amount * multiplier);
    }
}
internal sealed class FighterPriceFilter {
    internal ConfigFighterRecord leftFighter;
    internal ConfigFighterRecord rightFighter;
    /// <summary>
    /// leftFighter must be set before this filter is used. Only the price type is compared, not the
    /// amount.
    /// </summary>
    internal bool MatchesLeftPriceType(CurrencyType priceType) {
        return priceType == leftFighter.price_type;
    }
    internal bool MatchesRightPriceType(CurrencyType priceType) {
        return priceType == rightFighter.price_type;
    }
}
internal sealed class CharacterUnlockRoutine {
    internal string fighterName;
    internal int amount;
    internal FighterCollectionElement collectionElement;
    internal void UnlockFighterWithAd() {
        if (AFramework.SingletonMono<AdsManager>.I.IsVideoAvaiable()) {
            AFramework.SingletonMono<AdsManager>.I.ShowVideo(new System.Action<AdsManager.AdsVideoEndError>((AdsManager.AdsVideoEndError error) => {
                if (error == AdsManager.AdsVideoEndError.None) {
                    AFramework.Singleton<GameDataManager>.I.WatchAds("UNLOCK_CHARACTER");
                }
            } ));
        }
    }
}
internal sealed class FreeSpinTimerRoutine {
    internal double remainingSeconds;
    internal MainMenu mainMenu;
    internal object current;
    internal bool disposed;
    internal int state;
    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Dispose() {
        disposed = true;
        state = -1;
    }
    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Reset() {
        throw new System.NotSupportedException();
    }
}
