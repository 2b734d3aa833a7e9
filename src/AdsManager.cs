/*
 * Game-facing front for ads that forwards banner, interstitial and rewarded video calls to the
 * AdsIronSource singleton, often under two names for the same call. Init hands
 * OnRewardVideoAvailable to AdsIronSource, which stores it and calls it on each availability
 * change. That forwarder then passes the change to the OnAdsVideoAvaiable subscribers added
 * through the register methods. Remove-ads ownership is decided here from two purchase records and
 * is read by AdsIronSource before it loads or shows ads.
 */
using System;
using UnityEngine;
using AFramework;

public class AdsManager : SingletonMono<AdsManager>
{
    public event Action<bool> OnOfferRewardAvaiable;
    /// <summary>
    /// Private event; subscribers are added and removed only through the Register/Add and
    /// UnRegister/Remove callback methods.
    /// </summary>
    event Action<bool> OnAdsVideoAvaiable;

    public void RemoveOfferRewardHandler(Action<bool> handler)
    {
        OnOfferRewardAvaiable -= handler;
    }

    public void AddOfferRewardHandler(Action<bool> handler)
    {
        OnOfferRewardAvaiable += handler;
    }

    public bool AutoRequestVideo = true;

    /// <summary>
    /// Called from AdsIronSource on each SDK availability change; with no subscribers, the change
    /// is dropped and not stored.
    /// </summary>
    private void OnRewardVideoAvailable(bool available)
    {
        if (OnAdsVideoAvaiable != null)
        {
            OnAdsVideoAvaiable(available);
        }
    }

    private void OnOfferWallAvailable(bool available)
    {
        if (OnOfferRewardAvaiable != null)
        {
            OnOfferRewardAvaiable(available);
        }
    }

    /// <summary>
    /// Starts the SDK through AdsIronSource. Calling this and InitializeAds both, or either one
    /// twice, subscribes the SDK handlers there again each time.
    /// </summary>
    public void Init()
    {
        AFramework.Singleton<AdsIronSource>.I.Init(OnRewardVideoAvailable, OnOfferWallAvailable);
    }

    /// <summary>
    /// Same as Init.
    /// </summary>
    public void InitializeAds()
    {
        AFramework.Singleton<AdsIronSource>.I.Init(OnRewardVideoAvailable, OnOfferWallAvailable);
    }

    public bool AddAdsVideoAvailableHandler(Action<int> callback)
    {
        return false;
    }

    public bool IsOfferWallAvaiable()
    {
        return false;
    }

    public bool ShowOfferWall(Action<int> callback)
    {
        return false;
    }

    /// <summary>
    /// True when GameDataManager reports the remove-ads pack as bought, or when the saved data's
    /// iapPurchased map has that product id as a key; same test as IsBoughtRemoveAds.
    /// </summary>
    public bool HasRemoveAdsPurchase()
    {
        return AFramework.Singleton<GameDataManager>.I.IsBoughtIAPPack("com.dragon.removeads") || AFramework.SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey("com.dragon.removeads");
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Unity calls this on pause and resume; the state goes through AdsIronSource to the SDK.
    /// </summary>
    void OnApplicationPause(bool isPaused)
    {
        AFramework.Singleton<AdsIronSource>.I.OnApplicationPause(isPaused);
    }

    /// <summary>
    /// Adding the same delegate twice makes it run twice per change until it is removed twice.
    /// </summary>
    public void RegisterAdsAvailableCallback(Action<bool> callback)
    {
        OnAdsVideoAvaiable += callback;
        RequestVideo();
    }

    public void AddAdsAvailableCallback(Action<bool> callback)
    {
        OnAdsVideoAvaiable += callback;
        RequestVideo();
    }

    /// <summary>
    /// Removes one matching subscription; removing one that was never added has no effect.
    /// </summary>
    public void RemoveAdsAvailableCallback(Action<bool> callback)
    {
        OnAdsVideoAvaiable -= callback;
    }

    public void UnRegisterAdsAvailableCallback(Action<bool> callback)
    {
        OnAdsVideoAvaiable -= callback;
    }

    public void RequestVideo()
    {
    }

    /// <summary>
    /// Returns false and reports UserCancel at once when no video is ready; see
    /// AdsIronSource.PlayRewardVideo.
    /// </summary>
    public bool ShowVideo(Action<AdsVideoEndError> callback){		
        return AFramework.Singleton<AdsIronSource>.I.PlayRewardVideo(callback);        
    }

    public bool PlayRewardedVideo(Action<AdsVideoEndError> callback)
    {
        return AFramework.Singleton<AdsIronSource>.I.PlayRewardVideo(callback);
    }

    public bool IsRewardedVideoReady()
    {
        return AFramework.Singleton<AdsIronSource>.I.IsVideoAvaiable();
    }

    public bool IsRewardedAdDisabled()
    {
        return false;
    }

    public void ShowBanner()
    {
        AFramework.Singleton<AdsIronSource>.I.ShowBanner();
    }

    public void ShowBannerAd()
    {
        AFramework.Singleton<AdsIronSource>.I.ShowBanner();
    }

    public void LoadBanner()
    {
        AFramework.Singleton<AdsIronSource>.I.LoadBanner();
    }

    public void LoadBannerAd()
    {
        AFramework.Singleton<AdsIronSource>.I.LoadBanner();
    }

    public void HideBanner()
    {
        AFramework.Singleton<AdsIronSource>.I.HideBanner();
    }

    public void HideBannerAd()
    {
        AFramework.Singleton<AdsIronSource>.I.HideBanner();
    }

    public void ResetAds()
    {
    }

    /// <summary>
    /// Reads the flag set by the banner screen presented and dismissed events, not whether
    /// displayBanner was called.
    /// </summary>
    public bool IsBannerShowing()
    {
       return AFramework.Singleton<AdsIronSource>.I.IsBannerShowing();
    }

    public bool IsBannerVisible()
    {
        return AFramework.Singleton<AdsIronSource>.I.IsBannerShowing();
    }

    /// <summary>
    /// False means no interstitial was shown: either remove-ads is bought, or none was ready and a
    /// new one was requested.
    /// </summary>
    public bool ShowInterstitial()
    {
        return AFramework.Singleton<AdsIronSource>.I.ShowInterstitial();
    }

    public bool ShowInterstitialAd()
    {
        return AFramework.Singleton<AdsIronSource>.I.ShowInterstitial();
    }

    public bool IsShowInterstitial()
    {
        return AFramework.Singleton<AdsIronSource>.I.IsShowInterstitial();
    }

    public bool IsInterstitialShowing()
    {
        return AFramework.Singleton<AdsIronSource>.I.IsShowInterstitial();
    }

    public bool IsInterstitialAvaiable()
    {
        return AFramework.Singleton<AdsIronSource>.I.IsInterstitialAvaiable();
    }

    public bool CanShowInterstitial()
    {
        return AFramework.Singleton<AdsIronSource>.I.IsInterstitialAvaiable();
    }

    public bool IsVideoAvaiable()
    {
        return AFramework.Singleton<AdsIronSource>.I.IsVideoAvaiable();
    }

    /// <summary>
    /// Read by AdsIronSource before each interstitial request and show, each banner display, and in
    /// both init methods.
    /// </summary>
    public bool IsBoughtRemoveAds()
    {        
        return AFramework.Singleton<GameDataManager>.I.IsBoughtIAPPack("com.dragon.removeads") || AFramework.SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey("com.dragon.removeads");
    }

    /// <summary>
    /// UserCancel comes first, so default(AdsVideoEndError) is UserCancel; None means a reward
    /// arrived before the close.
    /// </summary>
    public enum AdsVideoEndError
    {
        UserCancel,
        None
    }
}
