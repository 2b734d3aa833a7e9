/*
 * Runs the in-match overlay: per-player combo counters that pop in and fade out, timed
 * ready/fight/KO/win/lose banners, pause, and the end-of-fight sequence that pans the camera
 * before routing to a menu or scene. Each hit handler kills the running tweens on its combo text,
 * bumps or restarts the counter, rescales the text, then chains a fade-in, a delayed fade-out and
 * a reset that hides the text's parent. A new hit inside that delay kills the chain, so the count
 * keeps growing. Banners and end sequences run as coroutines started by the public Excute/Act
 * methods.
 */
using System.Collections;
using System.Collections.Generic;
using AFramework.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class InGameGUI : AFramework.SingletonMono<InGameGUI>
{
    public Hub p1Hub, p2Hub;
    public Transform readyImg, fightImg, koImg, winImg, loseImg;
    public GameObject menuBtn, pushBtn;
    public Text ComboTextP1, ComboTextP2;

    /// <summary>
    /// Counts hits taken by P2 and is shown in ComboTextP1, so OnP2GetHit updates it.
    /// </summary>
    private int comboCounterP1;
    private int comboCounterP2;

    public void OnP2GetHit()
    {
        // Kills the scale tween on the transform and the fade tweens on the Text, including a
        // pending delayed fade-out, so an earlier reset cannot hide the counter in the middle of a
        // combo.
        DOTween.Kill(ComboTextP1.transform);
        DOTween.Kill(ComboTextP1);

        // An active parent means the previous reset has not run yet, so the combo continues;
        // otherwise counting restarts at 1.
        if (ComboTextP1.transform.parent.gameObject.activeSelf)
        {
            comboCounterP1++;

        }
        else
        {
            ComboTextP1.transform.parent.gameObject.SetActive(true);
            comboCounterP1 = 1;
        }

        var size = 1f;
        // Hits 1 to 4 scale linearly (1 gives 1.0, 2 gives about 1.17, 4 gives 1.5), 5 and 6 give
        // 1.5, 7 to 10 give 1.6, and above 10 gives 1.8.
        if (comboCounterP1 > 10)
        {
            size = 1.8f;
        }
        else if (comboCounterP1 > 6)
        {
            size = 1.6f;
        }
        else if (comboCounterP1 > 4)
        {
            size = 1.5f;
        }
        else
        {
            size = 1 + (comboCounterP1 - 1) / 3f * 0.5f;
        }

        ComboTextP1.text = string.Format("{0}", comboCounterP1);

        // Starts at 80% of the target size so the OutBack ease overshoots and settles, giving a
        // pop on each hit.
        ComboTextP1.transform.localScale = Vector3.one * size * 0.8f;
        ComboTextP1.transform.DOScale(size, 0.3f).SetEase(Ease.OutBack);

        // After the 0.1s fade-in, ResetComboHealthP1 queues the fade-out, which then calls
        // ResetComboP1.
        ComboTextP1.DOFade(1, 0.1f).OnComplete(ResetComboHealthP1);
    }

    /// <summary>
    /// Shared by both players: the combo stays visible 1.5s after the last hit, fades out over
    /// 0.1s, then resets.
    /// </summary>
    private static float timeToFade = 1.5f;
    private void ResetComboHealthP1()
    {
        ComboTextP1.DOFade(0, 0.1f).SetDelay(timeToFade).OnComplete(ResetComboP1);
    }

    private void ResetComboHealthP2()
    {
        ComboTextP2.DOFade(0, 0.1f).SetDelay(timeToFade).OnComplete(ResetComboP2);
    }

    public void ExcuteReadyFX()
    {
        StartCoroutine(ShowReadyFX());
    }

    private IEnumerator ShowReadyFX()
    {
        AFramework.SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.READY);
        // Does not activate readyImg or zero its scale first, so it relies on the scene's starting
        // state; the whole sequence takes about 1.7s.
        readyImg.DOScale(1f, 0.2f);
        yield return new WaitForSeconds(1f);
        readyImg.DOScale(0f, 0.2f);
        yield return new WaitForSeconds(0.5f);
        readyImg.gameObject.SetActive(false);
    }

    public void ExcuteFightFX()
    {
        StartCoroutine(ShowFightFX());
    }

    private IEnumerator ShowFightFX()
    {
        AFramework.SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.FIGHT);
        fightImg.gameObject.SetActive(true);
        // Zeroing the scale makes every call grow the banner from nothing, even if an earlier run
        // left it at 1.
        fightImg.transform.localScale = Vector3.zero;
        fightImg.DOScale(1f, 0.2f);
        yield return new WaitForSeconds(1f);
        fightImg.gameObject.SetActive(false);
    }

    public void ExcuteWinFX()
    {
        StartCoroutine(ShowWinFX());
    }

    private IEnumerator ShowWinFX()
    {
        // KO appears at once, but its sound and scale-up wait 1s; after 2s more it is swapped for
        // the win banner, which stays until HideAll.
        koImg.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        AFramework.SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.KO);
        koImg.DOScale(1f, 0.2f);
        yield return new WaitForSeconds(2f);
        koImg.gameObject.SetActive(false);
        winImg.gameObject.SetActive(true);
        AFramework.SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.YOU_WIN);
    }

    public void ExcuteLoseFX()
    {
        StartCoroutine(ShowLoseFX());
    }

    private IEnumerator ShowLoseFX()
    {
        koImg.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        AFramework.SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.KO);
        koImg.DOScale(1f, 0.2f);
        yield return new WaitForSeconds(2f);
        koImg.gameObject.SetActive(false);
        loseImg.gameObject.SetActive(true);
        AFramework.SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.YOU_LOSE);
    }

    public void OnPause()
    {
        CanvasManager.Push("PauseMenu");
    }

    /// <summary>
    /// Mirror of OnP2GetHit that drives P2's counter and text, using the same size tiers and fade
    /// chain.
    /// </summary>
    public void OnP1GetHit()
    {
        DOTween.Kill(ComboTextP2.transform);
        DOTween.Kill(ComboTextP2);

        if (ComboTextP2.transform.parent.gameObject.activeSelf)
        {
            comboCounterP2++;

        }
        else
        {
            ComboTextP2.transform.parent.gameObject.SetActive(true);
            comboCounterP2 = 1;
        }

        var size = 1f;
        if (comboCounterP2 > 10)
        {
            size = 1.8f;
        }
        else if (comboCounterP2 > 6)
        {
            size = 1.6f;
        }
        else if (comboCounterP2 > 4)
        {
            size = 1.5f;
        }
        else
        {
            size = 1 + (comboCounterP2 - 1) / 3f * 0.5f;
        }

        ComboTextP2.text = string.Format("{0}", comboCounterP2);
        ComboTextP2.transform.localScale = Vector3.one * size * 0.8f;
        ComboTextP2.transform.DOScale(size, 0.3f).SetEase(Ease.OutBack);

        ComboTextP2.DOFade(1, 0.1f).OnComplete(ResetComboHealthP2);
    }

    /// <summary>
    /// End of the fade chain: zeroing the counter and hiding the parent makes the next hit take the
    /// restart branch.
    /// </summary>
    void ResetComboP1()
    {
        comboCounterP1 = 0;
        ComboTextP1.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the end banners are cleared here; the win and lose coroutines never hide their own
    /// result image.
    /// </summary>
    public void HideAll()
    {
        koImg.gameObject.SetActive(false);
        loseImg.gameObject.SetActive(false);
        winImg.gameObject.SetActive(false);
    }

    IEnumerator AfterPlayerWon()
    {
        // Shows each fighter for 3s before routing, so the following menu or scene change comes
        // about 6s after the fight ends.
        AFramework.SingletonMono<CameraFxHandle>.I.ShowP2();
        yield return new WaitForSeconds(3);
        AFramework.SingletonMono<CameraFxHandle>.I.ShowP1();
        yield return new WaitForSeconds(3);

        if (AFramework.SingletonMono<GameManager>.I.IsTutorialMatch)
        {
            // Cleared before leaving so the next match is not treated as a tutorial.
            AFramework.SingletonMono<GameManager>.I.IsTutorialMatch = false;
            AFramework.Singleton<GameDataManager>.I.TrackingStep(1);
            AFramework.SingletonMono<GameManager>.I.ClearToMainMenu();
            AFramework.SingletonMono<InGameManager>.I.ChangeScene();
        }
        else
        {
            // Tournament wins show an interstitial, flag a rating prompt, report the result and
            // return to the tournament scene; other modes push RewardMenu.
            if (AFramework.SingletonMono<GameManager>.I.gameMode == GameMode.TOURNAMENT)
            {
                AFramework.SingletonMono<TrackingManager>.I.TrackEvent("INTERSTITIAL", "Inter_Where", "Win_Tour");
                AFramework.SingletonMono<AdsManager>.I.ShowInterstitial();
                AFramework.SingletonMono<GameManager>.I.NeedShowRating = true;
                AFramework.Singleton<TournamentManager>.I.PlayerEndGame(AFramework.SingletonMono<GameManager>.I.isWin);
                AFramework.SingletonMono<GameManager>.I.ClearToTournament(); 
                AFramework.SingletonMono<InGameManager>.I.ChangeScene();
            }
            else
            {
                CanvasManager.Push("RewardMenu");
            }
        }




    }
    public void ActEndFight(bool isPlayerWin)
    {
        // Hides the menu button so pause cannot be opened during the end sequence.
        startShowDeadOne = false;
        menuBtn.SetActive(false);
        if (isPlayerWin)
        {
            StartCoroutine(AfterPlayerWon());
        }
        else
        {
            StartCoroutine(AfterPlayeLose());
        }
    }

    void ResetComboP2()
    {
        comboCounterP2 = 0;
        ComboTextP2.transform.parent.gameObject.SetActive(false);
    }

    IEnumerator AfterPlayeLose()
    {
        AFramework.SingletonMono<CameraFxHandle>.I.ShowP1();
        yield return new WaitForSeconds(3);
        AFramework.SingletonMono<CameraFxHandle>.I.ShowP2();
        yield return new WaitForSeconds(3);

        // Unlike the win path, a tournament loss pushes TournamentRewardMenu and does not report a
        // result or show an ad.
        if (AFramework.SingletonMono<GameManager>.I.gameMode == GameMode.TOURNAMENT)
        {
            CanvasManager.Push("TournamentRewardMenu");
        }
        else 
        {
            CanvasManager.Push("RewardMenu");        
        }


    }

    /// <summary>
    /// Polled every frame by ShowNewEnemyEnum; the code here only clears it, so something outside
    /// this class must set it true.
    /// </summary>
    public bool startShowDeadOne;
    public void ActShowNewEnemy()
    {
        startShowDeadOne = false;
        StartCoroutine(ShowNewEnemyEnum());
    }
    IEnumerator ShowNewEnemyEnum()
    {
        AFramework.SingletonMono<CameraFxHandle>.I.ShowP2();
        // Yields one frame at a time until the flag is set, then spawns the next enemy 1s later.
        while (!startShowDeadOne)
        {
            yield return null;
        }
        yield return new WaitForSeconds(1);
        AFramework.SingletonMono<InGameManager>.I.CreateNewNpcEnemy();
    }

}
