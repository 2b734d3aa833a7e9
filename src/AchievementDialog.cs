/*
 * Shows progress toward a 30-ad goal: the saved count of ads watched is capped at 30, printed as
 * "n/30" and used as the bar's fill fraction, so 12 gives 0.4.
 */
using UnityEngine;
using UnityEngine.UI;
using AFramework;

public class AchievementDialog : BaseDialog {
    public Text CurrentAdsWatched;
    public Image ProgressBar;

    public override void Setup (DialogParams dialogParams)
    {
        var totalAds = SingletonMono<DataManager>.I.saveData.totalAdsWatched;
        if (totalAds > 30) {
            totalAds = 30;
        }
        CurrentAdsWatched.text = string.Format ("{0}/30", totalAds);

        ProgressBar.fillAmount = totalAds / 30f;
    }
}
