/*
 * Plays a repeating shine on a child named UIFlashFX. On enable it finds that child and caches its
 * Image and starting anchored position, and a coroutine then fades it in and out, sweeps it across
 * and pulses this object's scale.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections;

public class UIFlashFX : MonoBehaviour
{
    public float Duration;
    public float Interval;

    private Image _flashFXSprite;
    private Vector2 _originAnchoredPos;

    private void OnEnable()
    {
        if (this._flashFXSprite == null)
        {
            // The child is looked up only while nothing is cached; without it, no coroutine
            // starts.
            var flashFXTrans = this.transform.Find("UIFlashFX");

            if (flashFXTrans != null)
            {
                this._flashFXSprite = flashFXTrans.GetComponent<Image>();
                this._originAnchoredPos = (flashFXTrans as RectTransform).anchoredPosition;
            }
        }

        if (this._flashFXSprite != null)
        {
            this.StartCoroutine(this.IFlashFX());
        }
    }

    private IEnumerator IFlashFX()
    {
        // A random delay of 0 to 1 second offsets instances that are enabled together.
        yield return new WaitForSeconds(Random.Range(0f, 1f));

        while (true)
        {
            _flashFXSprite.DOKill();
            _flashFXSprite.color = new Color(1f, 1f, 1f, 0f);
            // Each half of the yoyo takes Duration/2, e.g. Duration 1 fades up to alpha 0.8 in 0.5
            // s and back down in 0.5 s.
            _flashFXSprite.DOFade(0.8f, Duration / 2f).SetLoops(2, LoopType.Yoyo);
            _flashFXSprite.rectTransform.DOKill();
            _flashFXSprite.rectTransform.anchoredPosition = _originAnchoredPos;
            // The sweep runs from the origin to its negation, e.g. (-100, 0) to (100, 0).
            _flashFXSprite.rectTransform.DOAnchorPos(-_originAnchoredPos, Duration);
            this.transform.DOKill();
            this.transform.DOScale(1.1f, Duration / 2f).SetEase(Ease.OutCubic).SetLoops(2, LoopType.Yoyo);
            // Interval counts from each flash start; if it is shorter than Duration, the next
            // pass's DOKill cuts the running tweens.
            yield return new WaitForSeconds(Interval);
        }
    }
}
