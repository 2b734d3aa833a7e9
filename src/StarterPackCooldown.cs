/*
 * Shows a countdown for a 24-hour starter-pack offer that starts at the saved starterPackTime, and
 * hides itself once the pack is bought or the window has passed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using AFramework;

public partial class StarterPackCooldown : MonoBehaviour {
    public Text CooldownText;

    bool started;

    /// <summary>
    /// Example: 3725 seconds gives 01:02:05; hours are not wrapped at 24.
    /// </summary>
    string GetCooldownString(int numSeconds){
        int s = numSeconds % 60;
        int m = (numSeconds / 60) % 60;
        int h = (numSeconds / 60 / 60);
        return string.Format ("{0:D2}:{1:D2}:{2:D2}", h, m, s);
    }

    void CheckAndShow(){
        if (Singleton<GameDataManager>.I.IsBoughtIAPPack ("com.dragon.starterpack")) {
            gameObject.SetActive (false);
            return;
        }

        if ((TimeUtility.GetTimeNow () - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds >= 86400) {
            gameObject.SetActive (false);
            return;
        }

        StartCoroutine (TimerCountDown ());
    }
    /// <summary>
    /// OnEnable fires before Start on first activation, so the flag leaves that first check to
    /// Start and runs the check on each later re-enable.
    /// </summary>
    void OnEnable ()
    {
        if (!started) {
            return;
        }

        CheckAndShow ();
    }

    void Start ()
    {
        started = true;

        CheckAndShow ();
    }

    IEnumerator TimerCountDown ()
    {
        double sec = 0;
        while (true) {
            // Recomputed every second from the clock rather than counted down, so time that passes
            // while the object is inactive is reflected.
            sec = (86400 - (TimeUtility.GetTimeNow () - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds);
            if (CooldownText != null) {
                CooldownText.text = GetCooldownString ((int)sec);
            }
            yield return new WaitForSeconds (1);
        }
    }
}
