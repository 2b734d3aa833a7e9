/*
 * Runs a one-reward-per-day streak. The saved ClaimedDay is a zero-based index into Config.Record,
 * and LastClaimDay holds the UTC day of year of the last claim. SetData restores or creates the
 * save state, Init loads the config and schedules a reminder, CheckReward opens the reward dialog
 * when the day differs from the last claim, and ClaimReward grants the indexed reward, advances
 * the index and saves. The DailyPopupOpen flag keeps the dialog from being shown again until a
 * claim clears it. SetData must run before Init, and Init before CheckReward, GetReward or
 * ClaimReward, since they read saveData and Config.
 */
using AFramework;
using System;
using UnityEngine;

public class DailyRewardManager : Singleton<DailyRewardManager>, ISaveData
{
    public enum DailyRewardType
    {
        Diamond,
        Gold,
        Xeno,
        Girl_Saiyan,
        BlackGoku3
    }

    public class DailyRewardSaveData
    {
        public int ClaimedDay;
        public int SAVE_VERSION = 1;
        /// <summary>
        /// -1 marks an unset value; SetData replaces it with today's day of year.
        /// </summary>
        public int LastClaimDay = -1;
    }

    public const int DailyRewardMultiplier = 1;
    private DailyRewardSaveData saveData;
    public DailyRewardConfig Config;
    private bool DailyPopupOpen;
    public void OpenDailyRewardPopup()
    {
        if (!DailyPopupOpen)
        {
            DailyPopupOpen = true;
            DialogManager.Show(DialogIndex.DailyRewardDialog);
        }
    }
    public void RegisterSaveData()
    {
        SaveGameManager.I.RegisterMandatoryData("dailyreward", this);

    }

    public void SetData(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            saveData = new DailyRewardSaveData();
        }
        else
        {
            saveData = JsonUtility.FromJson<DailyRewardSaveData>(data);
        }

        // A fresh save is stamped with today, so CheckReward opens nothing until the UTC day of
        // year changes.
        if (saveData.LastClaimDay == -1)
        {
            saveData.LastClaimDay = DateTime.UtcNow.DayOfYear;
        }
    }
    public bool IsFirstTime()
    {
        return saveData.ClaimedDay == 0;
    }
    public int GetClaimedDay()
    {
        return saveData.ClaimedDay;
    }
    public void CheckReward()
    {
        // After every record is claimed, ClaimedDay equals Record.Count and no dialog opens.
        if (saveData.ClaimedDay >= Config.Record.Count)
        {
            return;
        }
        // This is an inequality test, not a greater-than test, so a year wrap also counts as a new
        // day; for example, a last claim on day 365 and a visit on day 1 open the dialog.
        if (DateTime.UtcNow.DayOfYear != saveData.LastClaimDay && !DailyPopupOpen)
        {
            DailyPopupOpen = true;
            DialogManager.Show(DialogIndex.DailyRewardDialog);
        }
    }
    public object GetData()
    {
        return saveData;
    }

    public bool IsDailyRewardPopupOpen()
    {
        return DailyPopupOpen;
    }

    public DailyRewardConfigData GetReward()
    {
        // Returns the next reward to claim; after two claims, ClaimedDay is 2 and this returns
        // Record[2].
        return Config.Record[saveData.ClaimedDay];
    }

    public void ClaimReward()
    {
        DailyRewardConfigData reward = Config.Record[saveData.ClaimedDay];
        MessageDialogParams messageParams = new MessageDialogParams();
        switch (reward.Reward)
        {
            case DailyRewardType.Diamond:
                DataManager.I.AddDiamond(reward.Amount);
                messageParams.msg = string.Format("Your daily reward: {0} Diamond!!", reward.Amount);
                break;
            case DailyRewardType.Gold:
                DataManager.I.AddZeni(reward.Amount);
                messageParams.msg = string.Format("Your daily reward: {0} Zenni!!", reward.Amount);
                break;
            case DailyRewardType.Xeno:
                DataManager.I.UnlockNewCharacter(CurrencyType.COMMING_SOON, 0, "Boss4");
                messageParams.msg = "Your daily reward: Xeno Fighter!!";
                break;
            case DailyRewardType.Girl_Saiyan:
                DataManager.I.UnlockNewCharacter(CurrencyType.COMMING_SOON, 0, "Boss8");
                messageParams.msg = "Your daily reward: Saiyan Fighter!!";
                break;
            case DailyRewardType.BlackGoku3:
                DataManager.I.UnlockNewCharacter(CurrencyType.COMMING_SOON, 0, "GOD BLACK GOKU");
                messageParams.msg = "Your daily reward: God Black Goku Fighter!!";
                break;
        }
        DialogManager.Show(DialogIndex.MessageDialog, messageParams);
        // Stamping the day, advancing the index and clearing the flag let CheckReward open the
        // dialog again on the next day; both DataManager and the save game are then written.
        saveData.LastClaimDay = DateTime.UtcNow.DayOfYear;
        saveData.ClaimedDay++;
        DailyPopupOpen = false;
        DataManager.I.SaveGameData();
        SaveGameManager.I.Save(true, true);
    }

    public void Init()
    {
        Config = Resources.Load<DailyRewardConfig>("Config/DailyRewardConfig");
        // Each record gets its list position as its DayIndex.
        for (int i = 0; i < Config.Record.Count; i++)
        {
            Config.Record[i].DayIndex = i;
        }
        // A reminder is scheduled only while ClaimedDay is below Count - 1; with 7 records,
        // ClaimedDay 5 schedules one and ClaimedDay 6 does not.
        if (saveData.ClaimedDay < Config.Record.Count - 1)
        {
            // This uses local time, not UTC, so the reminder lands at a local hour.
            DateTime notifyTime = DateTime.Now.AddDays(1);
            // A time of 23:30 moves 7 hours to 06:30 on the following day, which the next check
            // leaves as it is.
            if (notifyTime.Hour >= 23)
            {
                notifyTime = notifyTime.AddHours(7);
            }
            // Early hours are pushed to 6; for example, 02:15 gets 4 hours added and becomes
            // 06:15.
            if (notifyTime.Hour < 6)
            {
                notifyTime = notifyTime.AddHours(6 - notifyTime.Hour);
            }
            LocalNotificationManager.I.CreateScheduledNotification(
                "Stick Shadow",
                "Great Reward!",
                "Come back and get great reward!",
                notifyTime);
        }
    }

    public bool CanClaimReward()
    {
        return true;
    }
}
