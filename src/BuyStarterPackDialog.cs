/*
 * Starter-pack offer that reads the same saved starterPackTime as the combo pack dialog but uses a
 * one-day window. On walk-in it closes the dialog once the window has passed. Otherwise, if the
 * object is active, it starts a coroutine that rewrites LBL_LIMIT every second and closes the
 * dialog itself when time runs out. Buying closes the dialog and requests pack 6.
 */
using UnityEngine;
using UnityEngine.UI;
using AFramework;
using System.Collections;

public partial class BuyStarterPackDialog : BaseDialog
{
    public Text LBL_LIMIT;

    private int packIndex = 6;

    public override void WalkIn()
    {
        base.WalkIn();
        var timeDifferent = TimeUtility.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime;
        var timelimitInSeconds = 1 * 24 * 3600;

        if (timeDifferent.TotalSeconds >= timelimitInSeconds)
        {
            DialogManager.Hide();
        }
        else if (gameObject.activeSelf == true)
        {
            LBL_LIMIT.gameObject.SetActive(true);
            StartCoroutine(LimitTimeDisplayCoroutine());
        }

        LBL_LIMIT.gameObject.SetActive(false);
    }

    IEnumerator LimitTimeDisplayCoroutine()
    {

        double limit = 0;

        while (true)
        {
            var timelimitInSeconds = 1 * 24 * 3600;

            var timeDifferent = TimeUtility.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime;
            // One day is 1 * 24 * 3600 = 86400 seconds. With 20 hours elapsed, 86400 - 72000 =
            // 14400, shown as 04:00:00.
            limit = timelimitInSeconds - timeDifferent.TotalSeconds;
            LBL_LIMIT.text = "Limit times: " + ToStringTime((int)limit);

            // On expiry this dialog closes itself, not just its label.
            if (limit < 0)
            {
                DialogManager.Hide();
                break;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    public override void Setup(DialogParams dialogParams)
    {

    }

    string ToStringTime(int second)
    {
        var s = second % 60;
        var m = (second / 60) % 60;
        var h = (second / 3600);
        return string.Format("{0:D2}:{1:D2}:{2:D2}", h, m, s);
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
