using UnityEngine;
using UnityEngine.UI;
using AFramework;
using System.Collections;

/// <summary>
/// Gift dialog gated by NoelGiftManager's remaining time. While time remains it shows OK and a
/// cooldown label, checking once a second until the time is up, then swaps in the Claim button.
/// Claim unlocks the gift fighter through DataManager, with currency ADS and a cost of 0, then
/// closes the dialog.
/// </summary>
public class NoelGiftDialog : BaseDialog
{
    public Button OKButton;
    public Button ClaimButton;
    public Text CooldownText;

    public override void Setup(DialogParams dialogParams)
    {
        // The remaining time is truncated to whole seconds, so 0.9 counts as 0 and the claim is
        // offered at once.
        var remain = (int)Singleton<NoelGiftManager>.I.GetRemainTime();
        if (remain > 0)
        {
            OKButton.gameObject.SetActive(true);
            ClaimButton.gameObject.SetActive(false);
            CooldownText.gameObject.SetActive(true);
            // The coroutine waits before its first update, so the label text is first written one
            // second after Setup.
            StartCoroutine(IECoolDown());
        }
        else
        {
            OKButton.gameObject.SetActive(false);
            ClaimButton.gameObject.SetActive(true);
            CooldownText.gameObject.SetActive(false);
        }
    }

    IEnumerator IECoolDown()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            var remain = (int)Singleton<NoelGiftManager>.I.GetRemainTime();
            if (remain <= 0)
            {
                OKButton.gameObject.SetActive(false);
                ClaimButton.gameObject.SetActive(true);
                CooldownText.gameObject.SetActive(false);
                break;
            }
            else
            {
                CooldownText.text = "Cooldown: " + ToStringTime(remain);
            }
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

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    public void OnClaim()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<DataManager>.I.UnlockNewCharacter(CurrencyType.ADS, 0, NoelGiftManager.sNoelGiftFighter);
        DialogManager.Hide();
    }
}
