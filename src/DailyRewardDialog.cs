using UnityEngine;
using UnityEngine.UI;
using AFramework;

public class DailyRewardDialog : BaseDialog
{
    public Button ClaimButton;
    public Text[] DayText;
    public GameObject[] ClaimedObj;
    public Text[] RewardAmountText;

    /// <summary>
    /// The banner is hidden while this dialog is open and shown again on WalkOut.
    /// </summary>
    public override void WalkIn()
    {
        SingletonMono<AdsManager>.I.HideBanner();
    }

    public override void WalkOut()
    {
        SingletonMono<AdsManager>.I.ShowBanner();
    }

    /// <summary>
    /// Days before the claimed day get a claimed marker, and that day turns green. All arrays and
    /// Config.Record need at least DayText.Length entries.
    /// </summary>
    void RefreshView()
    {
        ClaimButton.interactable = Singleton<DailyRewardManager>.I.CanClaimReward();

        var currentDay = Singleton<DailyRewardManager>.I.GetClaimedDay();

        for (int i = 0; i < DayText.Length; i++)
        {
            DayText[i].color = (i == currentDay ? Color.green : Color.white);
            ClaimedObj[i].SetActive(i < currentDay);
            if (RewardAmountText[i] != null)
            {
                RewardAmountText[i].text = Singleton<DailyRewardManager>.I.Config.Record[i].Amount + "x";
            }
        }
    }

    public override void Setup(DialogParams dialogParams)
    {
        // Hide runs before ClaimReward, then the view is redrawn with the new claimed day. The pooled
        // dialog is set up on every show, so the listener of the last show is removed first.
        ClaimButton.onClick.RemoveAllListeners();
        ClaimButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
            DialogManager.Hide();
            Singleton<DailyRewardManager>.I.ClaimReward();
            RefreshView();
            SingletonMono<AdsManager>.I.ShowBanner();
        });
        RefreshView();

    }
}
