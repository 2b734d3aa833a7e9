/*
 * Records player actions as analytics events and keeps the counters behind them (trials, ad views,
 * in-app spending, tutorial step) in one saved record. The tracking methods read that record to
 * attach the play day, a spending tier from GetPayType and the unlocked-character count to each
 * event sent through TrackingManager. RegisterSaveData hands this object to SaveGameManager, and
 * SetData and GetData move the record in and out as JSON.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AFramework;
using System.Security.Cryptography;
using LitJson;
using AFramework.UI;

public class PlayerTracking : ISaveData
{
    /// <summary>
    /// Every method reads or writes this record, which SetData fills from saved JSON or creates
    /// fresh.
    /// </summary>
    GameDataManager.SaveData _data;
    #region Tracking
    public void TrackingWhenStartInGame(string mode)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["User_Playing_Time"] = _data.PlayDay;
        data["User_Pay_Type"] = GetPayType();
        data["User_Collection"] = DataManager.I.GetNumUnlockedCharacter();
        data["Mode"] = mode;
        TrackingManager.I.TrackEvent("START_GAME", data);
    }
    public void UseTrial(string name)
    {
        // The lowered count is saved through SaveGameManager before the USE_TRIAL event is sent.
        _data.TrialTimeRemain--;
        SaveGameManager.I.Save(true, true);
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["Hero"] = name;
        TrackingManager.I.TrackEvent("USE_TRIAL", data);
    }
    public void GainTrial()
    {
        // Negative counts are lifted to zero before adding one, so -2 becomes 1 and 3 becomes 4.
        _data.TrialTimeRemain = Mathf.Max(_data.TrialTimeRemain, 0) + 1;
    }
    public void BuyIAPPack(string packID, int price)
    {
        // The name of the top Menu-layer canvas is sent as where the purchase happened.
        string where = CanvasManager.GetTopMenu(eUILayer.Menu).name;
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["User_Playing_Time"] = DataManager.I.saveData.playedDay;
        data["User_Pay_Type"] = GetPayType();
        data["User_Collection"] = DataManager.I.GetNumUnlockedCharacter();
        data["Where"] = where;
        data["package"] = packID;
        // Totals are read before the updates below, so the event reports spending before this
        // purchase: with 10 spent and a price of 5, it sends 10 and then stores 15.
        data["Total_Spent"] = _data.TotalIAPSpent;
        data["IAP_Count"] = _data.IAPCount;
        TrackingManager.I.TrackEvent("BUY_IAP", data);
        _data.TotalIAPSpent += price;
        _data.IAPCount++;
    }
    public void WatchAds(string adsType)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["User_Playing_Time"] = _data.PlayDay;
        data["User_Pay_Type"] = GetPayType();
        data["User_Collection"] = DataManager.I.GetNumUnlockedCharacter();
        data["Ads_Type"] = adsType;
        TrackingManager.I.TrackEvent("WATCH_ADS", data);
        _data.AdsCount++;
        SaveGameManager.I.Save(true, true);
    }
    public void TrackingStep(int step)
    {
        // Steps only move forward, so a repeated or lower step sends no event and causes no save.
        if (_data.TrackingStep >= step)
        {
            return;
        }
        _data.TrackingStep = step;
        TrackingManager.I.TrackEvent("TRACKING_STEP", "Step", _data.TrackingStep.ToString());
        SaveGameManager.I.Save(true, true);
    }
    public void TrackingUseBooster(string booster, string mode)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["User_Playing_Time"] = _data.PlayDay;
        data["User_Pay_Type"] = GetPayType();
        data["User_Collection"] = DataManager.I.GetNumUnlockedCharacter();
        data["Booster"] = booster;
        data["Mode"] = mode;
        TrackingManager.I.TrackEvent("USE_BOOSTER", data);
    }

    public string GetPayType()
    {
        // Tiers are checked from the top down: 50 spent fails 104, 84 and 64, then passes 44 and
        // returns "Fish", while anything under 4 falls through to "Lucky minnow".
        if (_data.TotalIAPSpent >= 104)
        {
            return "Super Whale";
        }
        else if (_data.TotalIAPSpent >= 84)
        {
            return "Whale";
        }
        else if (_data.TotalIAPSpent >= 64)
        {
            return "Big Fish";
        }
        else if (_data.TotalIAPSpent >= 44)
        {
            return "Fish";
        }
        else if (_data.TotalIAPSpent >= 24)
        {
            return "Leap Frog";
        }
        else if (_data.TotalIAPSpent >= 4)
        {
            return "Minnow";
        }
        return "Lucky minnow";
    }
    #endregion
    #region public methods
    public bool ShowControlTutorial { get { return _data.ShowControlTutorial; } set { _data.ShowControlTutorial = value; } }
    public bool ShowControlPopup { get { return _data.ShowControlPopup; } set { _data.ShowControlPopup = value; } }
    public bool IsTrialAvailable()
    {
        return _data.TrialTimeRemain > 0;
    }
    public bool IsBoughtIAPPack(string packID)
    {
        return _data.BoughtIAPPacks != null;
    }
    #endregion

    #region save data
    public void RegisterSaveData()
    {
        // This object is registered as mandatory data under the key "game_data".
        SaveGameManager.I.RegisterMandatoryData("game_data", this);
    }
    public object GetData()
    {
        return _data;
    }
    public void SetData(string data)
    {
        // A null or empty string gives a new default record, and anything else is parsed by
        // JsonUtility.
        _data = string.IsNullOrEmpty(data) ? new GameDataManager.SaveData() : JsonUtility.FromJson<GameDataManager.SaveData>(data);
    }
    #endregion
}
