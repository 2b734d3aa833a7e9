/*
 * Shows a loading overlay that fades in and then loads a scene by build index. A progress bar and
 * text update each frame. After loading, a banner ad is shown unless the target is the battle
 * scene. HideBackground fades the overlay out and deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class LoadMainMenu : MonoBehaviour
{
    public CanvasGroup canv;
    public Text progressTx;
    public Image ProgressImage, LoadingImage;
    public void ShowBackground(int _sceneIndex)
    {
        gameObject.SetActive(true);
        LoadingImage.DOFade(1, 0.3f);
        // The load starts only after the fade-in completes, so the overlay covers the screen
        // first.
        canv.DOFade(1, 0.3f).OnComplete(() => { StartCoroutine(LoadScene(_sceneIndex)); });
    }

    public void HideBackground()
    {
        LoadingImage.DOFade(0, 0.3f);
        canv.DOFade(0, 0.3f).OnComplete(InvisibleIt);
    }
    private IEnumerator LoadScene(int _index)
    {
        int _progress = 0;
        AsyncOperation op = SceneManager.LoadSceneAsync(_index);
        // Truncation means a progress of 0.899 displays as 89%. The loop waits for the full 100.
        while (_progress < 100)
        {
            _progress = (int)(op.progress * 100);
            ProgressImage.fillAmount = _progress / 100f;
            progressTx.text = string.Format("Loading... {0}%", _progress);
            yield return null;
        }
        // The battle scene gets no banner; every other target scene shows one once loading is done.
        if (_index != SceneIndex.Battle)
        {
            AdsManager.I.ShowBanner();
        }
    }

    private void OnEnable()
    {
        // This reset keeps a reused overlay from showing the previous load's final percentage.
        progressTx.text = "Loading... 0%";
        ProgressImage.fillAmount = 0;
    }
    
    private void InvisibleIt()
    {
        gameObject.SetActive(false);
    }
}
