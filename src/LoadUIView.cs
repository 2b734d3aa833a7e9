/*
 * Fades a full-screen canvas group in or out over 0.3 seconds, with optional completion callbacks.
 */
using DG.Tweening;
using UnityEngine;

public class LoadUIView : MonoBehaviour
{
    public CanvasGroup canv;

    public void StartLoadView(System.Action _callback = null)
    {
        gameObject.SetActive(true);
        canv.DOFade(1, 0.3f).OnComplete(() =>
        {
            if (_callback != null) _callback();
        });
    }

    public void EndLoadView(System.Action _callback = null)
    {
        canv.DOFade(0, 0.3f).OnComplete(() =>
        {
            // The callback runs before the object is deactivated.
            if (_callback != null) _callback();
            gameObject.SetActive(false);
        });
    }
}
