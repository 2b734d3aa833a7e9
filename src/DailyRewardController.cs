/*
 * Tracks daily reward progress as a save-data entry and pays out the reward for the current day.
 * Init loads the reward table from Resources, and SetData fills the save data from JSON, or with a
 * new object when the string is empty. ClaimedDay then indexes Config.Record to pick the reward,
 * so Init and SetData must both run before GetReward or ClaimReward.
 */
using UnityEngine;
using AFramework;

public class DailyRewardController : ISaveData
{
    public DailyRewardConfig Config;
    /// <summary>
    /// Set by OpenDailyRewardPopup and reset nowhere in this class, so after the first call the
    /// dialog is not shown again.
    /// </summary>
    private bool dailyRewardPopupOpen;
    private DailyRewardManager.DailyRewardSaveData data;
    public void Init()
    {
        Config = Resources.Load<DailyRewardConfig>("Config/DailyRewardConfig");
    }

    public bool IsFirstTime()
    {
        return data.ClaimedDay == 0;
    }

    public int GetClaimedDay()
    {
        return data.ClaimedDay;
    }

    public void CheckReward()
    {
        if (data.ClaimedDay >= Config.Record.Count) return;
    }

    public void OpenDailyRewardPopup()
    {
        if (dailyRewardPopupOpen)
            return; 
        dailyRewardPopupOpen = true;
        DialogManager.Show(DialogIndex.DailyRewardDialog);
    }

    public void RegisterSaveData()
    {
        Singleton<SaveGameManager>.I.RegisterMandatoryData("dailyreward", this);
    }

    public void SetData(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            // A null or empty string gives a new save object instead of being parsed.
            this.data = new DailyRewardManager.DailyRewardSaveData();
        }
        else
        {
            this.data = JsonUtility.FromJson<DailyRewardManager.DailyRewardSaveData>(data);
        }
    }

    public object GetData()
    {
        return data;
    }
    public bool IsDailyRewardPopupOpen()
    {
        return dailyRewardPopupOpen;
    }

    public DailyRewardConfigData GetReward()
    {
        // ClaimedDay is a zero-based index: with ClaimedDay 2 this returns Record[2], the third
        // entry, and a ClaimedDay at or past Record.Count throws.
        return Config.Record[data.ClaimedDay];
    }

    public bool CanClaimReward()
    {
        return true;
    }

    public void ClaimReward()
    {
        DailyRewardConfigData reward = Config.Record[data.ClaimedDay];
        MessageDialogParams p = new MessageDialogParams();

        // Diamond and Gold add reward.Amount to a currency, while the character rewards ignore
        // Amount and unlock a fixed name; any other reward type matches no case and grants
        // nothing.
        switch (reward.Reward)
        {
            case DailyRewardManager.DailyRewardType.Diamond:
                SingletonMono<DataManager>.I.AddDiamond(reward.Amount);
                p.msg = string.Format("Your daily reward: {0} Diamond!!", reward.Amount);
                break;
            case DailyRewardManager.DailyRewardType.Gold:
                SingletonMono<DataManager>.I.AddZeni(reward.Amount);
                p.msg = string.Format("Your daily reward: {0} Zenni!!", reward.Amount);
                break;
            case DailyRewardManager.DailyRewardType.Xeno:
                SingletonMono<DataManager>.I.UnlockNewCharacter(CurrencyType.COMMING_SOON, 0, "Boss0");
                p.msg = "Your daily reward: Xeno Fighter!!";
                break;
            case DailyRewardManager.DailyRewardType.Girl_Saiyan:
                SingletonMono<DataManager>.I.UnlockNewCharacter(CurrencyType.COMMING_SOON, 0, "Boss1");
                p.msg = "Your daily reward: Saiyan Fighter!!";
                break;
            case DailyRewardManager.DailyRewardType.BlackGoku3:
                SingletonMono<DataManager>.I.UnlockNewCharacter(CurrencyType.COMMING_SOON, 0, "GOD BLACK GOKU");
                p.msg = "Your daily reward: God Black Goku Fighter!!";
                break;
        }
    }
}
