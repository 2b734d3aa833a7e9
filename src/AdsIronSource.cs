/*
 * Wraps the IronSource SDK for rewarded videos, interstitials and a bottom banner behind one
 * singleton. Init or InitializeWithCallbacks starts the SDK and subscribes this class's handlers
 * to IronSourceEvents. The interstitial and banner units and their handlers are set up only when
 * remove-ads hasn't been bought. A rewarded show stores the caller's callback, the rewarded event
 * sets adsFinish, and the closed event turns that flag into None or UserCancel and then drops the
 * callback. Interstitial and banner handlers re-request after a load failure or close, and keep
 * the mIsShowingInterstitial and mIsBanerAvaiable flags that the query methods return.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdsIronSource : AFramework.Singleton<AdsIronSource>
{
	/// <summary>
	/// App key passed to every IronSource.Agent.init call in both init methods.
	/// </summary>
	private static string sdkKey = "YOUR_IRONSOURCE_APP_KEY";
	/// <summary>
	/// Set by Init or InitializeWithCallbacks and called on each SDK availability change for
	/// rewarded video.
	/// </summary>
	private Action<bool> onRewardedVideoAvailableCallback;
	/// <summary>
	/// Callback of the rewarded show in progress; a new show replaces it, and the closed handler
	/// clears it after one call.
	/// </summary>
	private Action<AdsManager.AdsVideoEndError> onRewardedVideoClosedCallback;
	/// <summary>
	/// True once the SDK reports a reward for the current show. It is reset when a show starts and
	/// after each close, so its value at close decides between None and UserCancel.
	/// </summary>
	private bool adsFinish;
	/// <summary>
	/// True between the interstitial opened and closed events.
	/// </summary>
	public bool mIsShowingInterstitial;
	/// <summary>
	/// Set by the banner screen presented event and cleared by the dismissed event; IsBannerShowing
	/// and IsBannerVisible return it.
	/// </summary>
	private bool mIsBanerAvaiable;

	/// <summary>
	/// Passes the app's pause state to the SDK; AdsManager's OnApplicationPause calls this.
	/// </summary>
	public void OnApplicationPause(bool isPaused)
	{
		IronSource.Agent.onApplicationPause(isPaused);
	}

	private void onRewardedVideoAvailabilityChangedEvent(bool available)
	{
		if (onRewardedVideoAvailableCallback != null)
		{
			onRewardedVideoAvailableCallback(available);
		}
	}

	/// <summary>
	/// Example: a rewarded event followed by a close gives None, and a close with no reward gives
	/// UserCancel. Clearing the callback makes it run at most once per show, and adsFinish is reset
	/// even when no callback is pending.
	/// </summary>
	private void onRewardedVideoAdClosedEvent()
	{
		if (onRewardedVideoClosedCallback != null)
		{
			onRewardedVideoClosedCallback(adsFinish ? AdsManager.AdsVideoEndError.None : AdsManager.AdsVideoEndError.UserCancel);
			onRewardedVideoClosedCallback = null;
		}
		adsFinish = false;
	}

	private void onRewardedVideoAdOpenedEvent()
	{
	}

	private void onRewardedVideoAdStartedEvent()
	{
	}

	private void onRewardedVideoAdEndedEvent()
	{
	}

	private void onRewardedVideoAdRewardedEvent(IronSourcePlacement placement)
	{
		adsFinish = true;
	}

	private void onRewardedVideoAdShowFailedEvent(IronSourceError error)
	{
		// A video that fails to show ends as one closed before its reward, so the caller gets
		// UserCancel for this attempt.
		onRewardedVideoAdClosedEvent();
	}

	/// <summary>
	/// Same SDK check as IsVideoAvaiable.
	/// </summary>
	public bool HasRewardedVideo()
	{
		return IronSource.Agent.isRewardedVideoAvailable();
	}

	public bool IsVideoAvaiable()
	{
		return IronSource.Agent.isRewardedVideoAvailable();
	}

	//Checks if an interstitial Ad is available
	public bool IsInterstitialAvaiable()
	{
		return IronSource.Agent.isInterstitialReady();
	}

	//check if showing interstital
	public bool IsShowInterstitial()
	{
		return mIsShowingInterstitial;
	}

	//this is called for each Interstitial ad when it failed to load
	private void onInterstitialAdLoadFailedEvent(IronSourceError error)
	{		
		// Requests again at once; LoadInterstital itself does nothing once remove-ads is bought,
		// which ends the repeat.
		LoadInterstital();
	}

	//this is called for each Interstitial ad when it is opened
	private void onInterstitialAdOpenedEvent()
	{
		mIsShowingInterstitial = true;
	}

	//this is called for each Interstitial ad when it is closed
	private void onInterstitialAdClosedEvent()
	{
		mIsShowingInterstitial = false;
		// Requests the next interstitial right after one closes, so one may be ready for the
		// following ShowInterstitial.
		LoadInterstital();
	}

	//this is called for each Interstitial ad when it is shown
	private void onInterstitialAdShowSucceededEvent()
	{		
	}

	private void onInterstitialAdShowFailedEvent(IronSourceError error)
	{
		
	}

	private void onInterstitialAdClickedEvent()
	{
		
	}

	private void LoadInterstital()
	{
		// Guard shared by every interstitial request made here: the load-failed and closed
		// handlers, both init methods, and both show methods.
		if (AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds())
		{
			return;
		}
		IronSource.Agent.loadInterstitial();
	}

	/// <summary>
	/// Unlike LoadInterstital, this has no remove-ads check; only the init methods gate the banner
	/// on it, so callers such as AdsManager.LoadBanner still request one.
	/// </summary>
	public void LoadBanner()
	{
		IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
	}

	public void HideBanner()
	{
		IronSource.Agent.hideBanner();
	}

	/// <summary>
	/// Subscribes with +=, so each further call to this or InitializeWithCallbacks adds every
	/// handler again, and each SDK event then reaches it more than once. Remove-ads is read at call
	/// time; buying it later does not undo the interstitial and banner units or handlers set up
	/// here.
	/// </summary>
	public void Init(Action<bool> rewardVideoAvailableCallback, Action<bool> offerWallAvailableCallback)
	{
		onRewardedVideoAvailableCallback = rewardVideoAvailableCallback;
		// With remove-ads bought, only the rewarded video unit is started, so rewarded videos stay
		// available.
		if (!AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds())
		{
			IronSource.Agent.init(sdkKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.BANNER);
		}
		else
		{
			IronSource.Agent.init(sdkKey, IronSourceAdUnits.REWARDED_VIDEO);
		}
		
		IronSourceEvents.onRewardedVideoAdOpenedEvent += onRewardedVideoAdOpenedEvent;
		IronSourceEvents.onRewardedVideoAdClosedEvent += onRewardedVideoAdClosedEvent;
		//video avaiable
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += onRewardedVideoAvailabilityChangedEvent;
		IronSourceEvents.onRewardedVideoAdStartedEvent += onRewardedVideoAdStartedEvent;
		IronSourceEvents.onRewardedVideoAdEndedEvent += onRewardedVideoAdEndedEvent;
		IronSourceEvents.onRewardedVideoAdRewardedEvent += onRewardedVideoAdRewardedEvent;		
		IronSourceEvents.onRewardedVideoAdShowFailedEvent += onRewardedVideoAdShowFailedEvent;

		if (!AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds())
		{
			//interstitial
			IronSourceEvents.onInterstitialAdLoadFailedEvent += onInterstitialAdLoadFailedEvent;
			IronSourceEvents.onInterstitialAdShowSucceededEvent += onInterstitialAdShowSucceededEvent;
			IronSourceEvents.onInterstitialAdShowFailedEvent += onInterstitialAdShowFailedEvent;
			IronSourceEvents.onInterstitialAdClickedEvent += onInterstitialAdClickedEvent;
			IronSourceEvents.onInterstitialAdOpenedEvent += onInterstitialAdOpenedEvent;
			IronSourceEvents.onInterstitialAdClosedEvent += onInterstitialAdClosedEvent;

			// The first requests are made after their handlers are attached, so their results
			// reach onInterstitialAdLoadFailedEvent and onBannerAdLoadedEvent.
			LoadInterstital();

			//banner
			IronSourceEvents.onBannerAdLoadedEvent += onBannerAdLoadedEvent;
			IronSourceEvents.onBannerAdLoadFailedEvent += onBannerAdLoadFailedEvent;
			IronSourceEvents.onBannerAdClickedEvent += onBannerAdClickedEvent;
			IronSourceEvents.onBannerAdScreenPresentedEvent += onBannerAdScreenPresentedEvent;
			IronSourceEvents.onBannerAdScreenDismissedEvent += onBannerAdScreenDismissedEvent;
			IronSourceEvents.onBannerAdLeftApplicationEvent += onBannerAdLeftApplicationEvent;

			LoadBanner();
		}
		// Runs whatever the remove-ads state is.
		IronSource.Agent.validateIntegration();
	}

	/// <summary>
	/// Returns true only when an interstitial was ready and shown. It returns false when remove-ads
	/// is bought, or when none is ready, in which case a new request is made first.
	/// </summary>
	public bool ShowInterstitial()
	{
		if (AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds())
		{
			return false;
		}
		if (IsInterstitialAvaiable())
		{
			IronSource.Agent.showInterstitial();
			return true;
		}
		else
		{
			LoadInterstital();
			return false;
		}
	}

	void onBannerAdLoadedEvent()
	{
		// Each loaded banner goes through ShowBanner's checks, so a banner that loads while
		// display is blocked is not displayed then.
		ShowBanner();
	}

	void onBannerAdLoadFailedEvent(IronSourceError error)
	{		
		// Requests again at once after any failure.
		LoadBanner();
	}

	void onBannerAdClickedEvent()
	{
		
	}

	void onBannerAdScreenPresentedEvent()
	{
		mIsBanerAvaiable = true;
	}

	void onBannerAdScreenDismissedEvent()
	{
		mIsBanerAvaiable = false;
	}

	void onBannerAdLeftApplicationEvent()
	{

	}

	public void ShowBanner()
	{
		// Blocks display when remove-ads is bought, when the daily reward popup is open, or in the
		// Battle scene while Time.timeScale is above 0.5. For example, a battle at timeScale 1
		// blocks it, while at timeScale 0 a banner may show.
		if (AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds() || (SceneManager.GetActiveScene().buildIndex == SceneIndex.Battle && Time.timeScale > 0.5f) || AFramework.Singleton<DailyRewardManager>.I.IsDailyRewardPopupOpen())
		{
			return;
		}

		IronSource.Agent.displayBanner();
	}

	/// <summary>
	/// Same checks and display call as ShowBanner.
	/// </summary>
	public void TryShowBanner()
	{
		if (AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds() || (SceneManager.GetActiveScene().buildIndex == SceneIndex.Battle && Time.timeScale > 0.5f) || AFramework.Singleton<DailyRewardManager>.I.IsDailyRewardPopupOpen())
		{
			return;
		}

		IronSource.Agent.displayBanner();
	}

	/// <summary>
	/// Same steps as Init, in the same order; the += subscription rules there hold here too.
	/// </summary>
	public void InitializeWithCallbacks(Action<bool> rewardVideoAvailableCallback, Action<bool> offerWallAvailableCallback)
	{
		onRewardedVideoAvailableCallback = rewardVideoAvailableCallback;
		if (!AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds())
		{
			IronSource.Agent.init(sdkKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.BANNER);
		}
		else
		{
			IronSource.Agent.init(sdkKey, IronSourceAdUnits.REWARDED_VIDEO);
		}
		
		IronSourceEvents.onRewardedVideoAdOpenedEvent += onRewardedVideoAdOpenedEvent;
		IronSourceEvents.onRewardedVideoAdClosedEvent += onRewardedVideoAdClosedEvent;
		//video avaiable
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += onRewardedVideoAvailabilityChangedEvent;
		IronSourceEvents.onRewardedVideoAdStartedEvent += onRewardedVideoAdStartedEvent;
		IronSourceEvents.onRewardedVideoAdEndedEvent += onRewardedVideoAdEndedEvent;
		IronSourceEvents.onRewardedVideoAdRewardedEvent += onRewardedVideoAdRewardedEvent;		
		IronSourceEvents.onRewardedVideoAdShowFailedEvent += onRewardedVideoAdShowFailedEvent;

		if (!AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds())
		{
			//interstitial
			IronSourceEvents.onInterstitialAdLoadFailedEvent += onInterstitialAdLoadFailedEvent;
			IronSourceEvents.onInterstitialAdShowSucceededEvent += onInterstitialAdShowSucceededEvent;
			IronSourceEvents.onInterstitialAdShowFailedEvent += onInterstitialAdShowFailedEvent;
			IronSourceEvents.onInterstitialAdClickedEvent += onInterstitialAdClickedEvent;
			IronSourceEvents.onInterstitialAdOpenedEvent += onInterstitialAdOpenedEvent;
			IronSourceEvents.onInterstitialAdClosedEvent += onInterstitialAdClosedEvent;

			LoadInterstital();

			//banner
			IronSourceEvents.onBannerAdLoadedEvent += onBannerAdLoadedEvent;
			IronSourceEvents.onBannerAdLoadFailedEvent += onBannerAdLoadFailedEvent;
			IronSourceEvents.onBannerAdClickedEvent += onBannerAdClickedEvent;
			IronSourceEvents.onBannerAdScreenPresentedEvent += onBannerAdScreenPresentedEvent;
			IronSourceEvents.onBannerAdScreenDismissedEvent += onBannerAdScreenDismissedEvent;
			IronSourceEvents.onBannerAdLeftApplicationEvent += onBannerAdLeftApplicationEvent;
		
			LoadBanner();
		}

		IronSource.Agent.validateIntegration();
	}

	/// <summary>
	/// Same request as LoadBanner, also without a remove-ads check.
	/// </summary>
	public void LoadBannerAd()
	{
		IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
	}

	public bool IsBannerShowing()
	{
		return mIsBanerAvaiable;
	}

	public bool IsBannerVisible()
	{
		return mIsBanerAvaiable;
	}

	/// <summary>
	/// Same as OnApplicationPause.
	/// </summary>
	public void HandleAppPause(bool isPaused)
	{
		IronSource.Agent.onApplicationPause(isPaused);
	}

	public void HideBannerAd()
	{
		IronSource.Agent.hideBanner();
	}

	public bool HasInterstitial()
	{
		return IronSource.Agent.isInterstitialReady();
	}

	//check if showing interstital	
	public bool IsInterstitialShowing()
	{
		return mIsShowingInterstitial;
	}

	/* 
	 * REWARDED AD VIDEO API
	 */
	public bool TryPlayRewardVideo(Action<AdsManager.AdsVideoEndError> callback)
	{
		// When a video is ready, true is returned and the result arrives later through the closed
		// handler. Otherwise the callback runs at once with UserCancel and false is returned, so
		// callers get a report in both cases.
		if (IsVideoAvaiable())
		{			
			// Cleared before the show so a reward left from an earlier show can't turn this one
			// into None.
			adsFinish = false;	
			// Replaces any callback still pending from a show that never closed.
			onRewardedVideoClosedCallback = callback;					
			IronSource.Agent.showRewardedVideo();
			return true;
		}
		else
		{
			if (callback != null)
			{
				callback(AdsManager.AdsVideoEndError.UserCancel);
			}
			return false;
		}
	}


	/// <summary>
	/// Same steps as TryPlayRewardVideo; AdsManager's ShowVideo and PlayRewardedVideo call this
	/// one.
	/// </summary>
	public bool PlayRewardVideo(Action<AdsManager.AdsVideoEndError> callback)
	{
		if (IsVideoAvaiable())
		{			
			adsFinish = false;	
			onRewardedVideoClosedCallback = callback;					
			IronSource.Agent.showRewardedVideo();
			return true;
		}
		else
		{
			if (callback != null)
			{
				callback(AdsManager.AdsVideoEndError.UserCancel);
			}
			return false;
		}
	}

	/// <summary>
	/// Same checks, request and result as ShowInterstitial.
	/// </summary>
	public bool TryShowInterstitial()
	{
		if (AFramework.SingletonMono<AdsManager>.I.IsBoughtRemoveAds())
		{
			return false;
		}
		if (IsInterstitialAvaiable())
		{
			IronSource.Agent.showInterstitial();
			return true;
		}
		else
		{
			LoadInterstital();
			return false;
		}
	}
}
