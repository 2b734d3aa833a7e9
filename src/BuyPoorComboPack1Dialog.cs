/*
 * Shows a time-limited purchase offer. On each walk-in it compares the time since the saved
 * starterPackTime with a two-day window. Past the window it closes the dialog; otherwise it starts
 * a once-per-second countdown on LBL_LIMIT. Both buttons play the click sound and close the
 * dialog, and the buy button then asks ShopManager for pack 10.
 */
using UnityEngine;
using UnityEngine.UI;
using AFramework;
using System.Collections;

public partial class BuyPoorComboPack1Dialog : BaseDialog
{
    public Text LBL_LIMIT;

    private int packIndex = 10;

    public override void WalkIn()
    {
        base.WalkIn();
        var timeDifferent = TimeUtility.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime;
        // Two days in seconds is 2 * 24 * 3600 = 172800, and the coroutine repeats this value.
        var timelimitInSeconds = 2 * 24 * 3600;

        if (timeDifferent.TotalSeconds >= timelimitInSeconds)
        {
            DialogManager.Hide();
            LBL_LIMIT.gameObject.SetActive(false);
        }
        else
        {
            LBL_LIMIT.gameObject.SetActive(true);
            StartCoroutine(LimitTimeDisplayCoroutine());
        }
    }
    
    IEnumerator LimitTimeDisplayCoroutine()
    {
        var timelimitInSeconds = 2 * 24 * 3600;

        double limit = 0;

        while (true)
        {
            var timeDifferent = TimeUtility.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime;
            // The remaining time is recomputed from the clock on each tick rather than counted
            // down, so the text stays right even when a wait runs long. For example, 30 hours
            // elapsed gives 172800 - 108000 = 64800, shown as 18:00:00.
            limit = timelimitInSeconds - timeDifferent.TotalSeconds;
            LBL_LIMIT.text = "Limit time: " + ToStringTime((int)limit);

            // When the time runs out, this dialog only hides its label and stays open.
            if (limit < 0)
            {
                LBL_LIMIT.gameObject.SetActive(false);
                break;
            }
            yield return new WaitForSeconds(1f);
        }

    }

    string ToStringTime(int second)
    {
        // Hours are not wrapped at 24, so 90061 seconds gives 25:01:01.
        var s = second % 60;
        var m = (second / 60) % 60;
        var h = (second / 3600);
        return string.Format("{0:D2}:{1:D2}:{2:D2}", h, m, s);
    }

    public override void Setup(DialogParams dialogParams)
    {

    }

    public void OnBuyIAPPack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
        SingletonMono<ShopManager>.I.BuyAGamePack(packIndex);
    }

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

}
