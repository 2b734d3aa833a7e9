/*
 * Keeps player-level state for analytics: IAP spend and count, ad count, bought pack ids, tutorial
 * flags, a daily trial allowance and the furthest tracking step. SetData restores that state,
 * merges pack ids already held in DataManager's save data, and refills the trial allowance when
 * the UTC day changes. The purchase, ad, trial and step methods update the state and send tracking
 * events, most with shared user fields such as the pay tier from GetPayType, and several save at
 * once. Most members read mSaveData without a null check, so SetData must run first.
 */
using AFramework;
using AFramework.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameDataManager : Singleton<GameDataManager>, ISaveData
{
    [Serializable]
    public class SaveData
    {
        public int TotalIAPSpent = 0;
        public int PlayDay = 0;
        public int LastPlayDay = -1;
        public int IAPCount = 0;
        public int AdsCount = 0;
        public List<string> BoughtIAPPacks = new List<string>();
        public bool ShowControlTutorial = false;
        public bool ShowControlPopup = false;

        /// <summary>
        /// SetData resets this to 1 on each new day, so one trial is available per day unless
        /// GainTrial adds more.
        /// </summary>
        public int TrialTimeRemain = 1;

        /// <summary>
        /// -1 means no step is recorded, so TrackingStep(0) is the first call that records.
        /// </summary>
        public int TrackingStep = -1;
    }


    private SaveData mSaveData;
    public void WatchAds(string adsType)
    {
        Dictionary<string, object> trackingDic = new Dictionary<string, object>();
        // BuyIAPPack sends DataManager's playedDay under this key instead of this PlayDay.
        trackingDic.Add("User_Playing_Time", mSaveData.PlayDay); //User_Playing_Time
        trackingDic.Add("User_Pay_Type", GetPayType()); //User_Pay_Type
        trackingDic.Add("User_Collection", DataManager.I.GetNumUnlockedCharacter()); //User_Collection
        trackingDic.Add("Ads_Type", adsType);
        TrackingManager.I.TrackEvent("WATCH_ADS", trackingDic);
        mSaveData.AdsCount++;
        SaveGameManager.I.Save(true, true);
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
        // Merges the purchases DataManager already recorded; keys already present are skipped.
        var oldIAPData = DataManager.I.saveData.iapPurchased;
        foreach (var iap in oldIAPData)
        {
            if (!mSaveData.BoughtIAPPacks.Contains(iap.Key))
            {
                mSaveData.BoughtIAPPacks.Add(iap.Key);
            }
        }

        // A new day refills the trial to exactly one, which drops any extra trials from GainTrial;
        // stamping LastPlayDay keeps later loads on the same day from refilling again.
        if (mSaveData.LastPlayDay != DateTime.UtcNow.DayOfYear)
        {
            mSaveData.LastPlayDay = DateTime.UtcNow.DayOfYear;
            mSaveData.TrialTimeRemain = 1;
        }
    }

    public bool IsBoughtIAPPack(string packID)
    {
        // With no save loaded, every pack counts as bought, so HasFirstPurchaseBonus returns false
        // and BuyIAPPack returns before adding the pack.
        if (mSaveData == null)
        {
            return true;
        }
        return mSaveData.BoughtIAPPacks.Contains(packID);
    }

    public bool ShowControlPopup
    {
        get => mSaveData.ShowControlPopup;
        set => mSaveData.ShowControlPopup = value;
    }

    public bool ShowControlTutorial
    {
        get => mSaveData.ShowControlTutorial;
        set => mSaveData.ShowControlTutorial = value;
    }

    public void RegisterSaveData()
    {
        SaveGameManager.I.RegisterMandatoryData("game_data", this);

    }
    public void BuyIAPPack(string packID, int price)
    {
        // The purchase location is the name of the top menu on the Menu layer.
        var where = CanvasManager.GetTopMenu(eUILayer.Menu).name;
        Dictionary<string, object> trackingDic = new Dictionary<string, object>();
        trackingDic.Add("User_Playing_Time", DataManager.I.saveData.playedDay); //User_Playing_Time
        trackingDic.Add("User_Pay_Type", GetPayType()); //User_Pay_Type
        trackingDic.Add("User_Collection", DataManager.I.GetNumUnlockedCharacter()); //User_Collection
        trackingDic.Add("Where", where);
        trackingDic.Add("package", packID);
        // The event carries the totals from before this purchase, because they are raised only
        // below.
        trackingDic.Add("Total_Spent", mSaveData.TotalIAPSpent);
        trackingDic.Add("IAP_Count", mSaveData.IAPCount);
        TrackingManager.I.TrackEvent("BUY_IAP", trackingDic);

        mSaveData.TotalIAPSpent += price;
        mSaveData.IAPCount++;
        // On a repeat purchase of a pack, the totals are raised but the method returns without
        // saving, so they persist only when a later save happens.
        if (IsBoughtIAPPack(packID))
        {
            return;
        }
        mSaveData.BoughtIAPPacks.Add(packID);
        SaveGameManager.I.Save(true, true);
    }

    public string GetPayType()
    {
        // Tiers use the same units as price; a total of 20 gives Dolphin and 21 gives Whale.
        if (mSaveData.TotalIAPSpent >= 51)
        {
            return "Super Whale";
        }
        if (mSaveData.TotalIAPSpent >= 21)
        {
            return "Whale";
        }
        if (mSaveData.TotalIAPSpent >= 6)
        {
            return "Dolphin";
        }
        if (mSaveData.TotalIAPSpent >= 1)
        {
            return "Minnow";
        }
        return "Free";
    }

    public bool IsTrialAvailable()
    {
        return mSaveData.TrialTimeRemain > 0;
    }

    public void UseTrial(string name)
    {
        // One trial is spent and saved before the event is sent.
        mSaveData.TrialTimeRemain--;
        SaveGameManager.I.Save(true, true);
        Dictionary<string, object> trackingDic = new Dictionary<string, object>();
        trackingDic.Add("Hero", name);
        TrackingManager.I.TrackEvent("USE_TRIAL", trackingDic);
    }

    #region TRACKING
    public object GetData()
    {
        return this.mSaveData;
    }

    public void TrackingStep(int step)
    {
        // The step only moves forward; calling with 3 and then 2 ignores the 2, and repeating a
        // step sends nothing.
        if (this.mSaveData.TrackingStep < step)
        {
            this.mSaveData.TrackingStep = step;
            TrackingManager.I.TrackEvent("TRACKING_STEP", "Step", this.mSaveData.TrackingStep.ToString());
            SaveGameManager.I.Save(true, true);
        }
    }

    public void GainTrial()
    {
        // A negative count is clamped to 0 before adding one, so -1 becomes 1 and 2 becomes 3;
        // nothing is saved here.
        this.mSaveData.TrialTimeRemain = Mathf.Max(this.mSaveData.TrialTimeRemain, 0) + 1;
    }

    public bool HasFirstPurchaseBonus()
    {
        // The bonus is offered only if no pack in AGamePack has been bought; an empty array gives
        // true.
        for (int i = 0; i < ShopManager.AGamePack.Length; i++)
        {
            if (this.IsBoughtIAPPack(ShopManager.AGamePack[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Sends a tracking event only; nothing here changes state or saves.
    /// </summary>
    public void TrackingWhenStartInGame(string mode)
    {
        Dictionary<string, object> trackingDic = new Dictionary<string, object>();
        trackingDic.Add("User_Playing_Time", mSaveData.PlayDay); //User_Playing_Time
        trackingDic.Add("User_Pay_Type", GetPayType()); //User_Pay_Type
        trackingDic.Add("User_Collection", DataManager.I.GetNumUnlockedCharacter()); //User_Collection
        trackingDic.Add("Mode", mode);
        TrackingManager.I.TrackEvent("START_GAME", trackingDic);
    }

    public void TrackingUseBooster(string booster, string mode)
    {
        Dictionary<string, object> trackingDic = new Dictionary<string, object>();
        trackingDic.Add("User_Playing_Time", mSaveData.PlayDay); //User_Playing_Time
        trackingDic.Add("User_Pay_Type", GetPayType()); //User_Pay_Type
        trackingDic.Add("User_Collection", DataManager.I.GetNumUnlockedCharacter()); //User_Collection
        trackingDic.Add("Booster", booster);
        trackingDic.Add("Mode", mode);
        TrackingManager.I.TrackEvent("USE_BOOSTER", trackingDic);
    }


    #endregion
}
