/*
 * Shows a loading overlay and loads the battle scene. The overlay fades in first, then the load
 * coroutine runs. For players without the ad-removal pack, an interstitial may play before loading
 * starts, and progress updates each frame.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadBattle : MonoBehaviour
{
    public CanvasGroup canv;
    public Text progressTx;
    public Image ProgressImage, LoadingImage;
    public void EnterBattle(System.Action _callback)
    {
        AdsManager.I.HideBanner();
        gameObject.SetActive(true);
        LoadingImage.DOFade(1, 0.3f);
        // The callback runs right after the coroutine starts, without waiting for the load.
        canv.DOFade(1, 0.3f).OnComplete((() =>
        {
            StartCoroutine(LoadScene());
            _callback();
        }));
    }
    
    private void InvisibleIt()
    {
        gameObject.SetActive(false);
    }
    
    private void OnEnable()
    {
        progressTx.text = "Loading... 0%";
        ProgressImage.fillAmount = 0;
    }

    public void HideLoadBattle()
    {
        LoadingImage.DOFade(0, 0.3f);
        // OnEnable resets the progress text and bar when the overlay is shown again.
        canv.DOFade(0, 0.3f).OnComplete((InvisibleIt));
    }

    private IEnumerator LoadScene()
    {
        int _progress = 0;
        if (!GameDataManager.I.IsBoughtIAPPack("com.dragon.removeads"))
        {
            // A value from 0 to 99 below 50 gives a 50% chance of an ad.
            int random = UnityEngine.Random.Range(0, 100);
            if (random < 50)
            {
                TrackingManager.I.TrackEvent("INTERSTITIAL", "Inter_Where", "Start_Battle");
                AdsManager.I.ShowInterstitial();
            }
        }
        // Scene loading starts only once the ads manager reports no interstitial showing.
        yield return new WaitUntil(() => !AdsManager.I.IsShowInterstitial());
        AsyncOperation op = SceneManager.LoadSceneAsync(SceneIndex.Battle);
        // Truncating the progress means 0.899 shows as 89%. The loop ends only when progress
        // reaches 1.
        while (_progress < 100)
        {
            _progress = (int)(op.progress * 100);
            ProgressImage.fillAmount = _progress / 100f;
            progressTx.text = string.Format("Loading... {0}%", _progress);
            yield return null;
        }
    }
}
